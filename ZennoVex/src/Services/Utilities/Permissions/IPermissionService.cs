/*
 * Declares the permission checks the app consults to decide what features a user may reach.
 * ParseToken takes a token string and ResetPermissions takes no input. Every other member returns
 * bool. The checks are grouped by region for settings, task management, distributed task creation,
 * store visit viewing, tickets and use-by, and further checks sit outside any region. Most checks
 * are parameterless, but HasUserTypePermission takes a raw long and
 * HasSubtaskChangeStatusPermission takes a Role.
 */
using ZennoVex.Services.App.Models.Common;

namespace ZennoVex.Services.Utilities.Permissions
{
    public interface IPermissionService
    {
        /// <summary>
        /// The only member that takes a token. Every check below takes no token, so each answers
        /// from whatever this call or ResetPermissions left in place.
        /// </summary>
        void ParseToken(string token);

        void ResetPermissions();

        bool HasRulesBuilderPermission();

        #region PermissionsForSettings

        /// <summary>
        /// Settings checks are named by the codes as they stand, such as UT100 and P701, so callers
        /// match them by exact method name.
        /// </summary>
        bool HasUT100Permission();

        bool HasUT200Permission();

        bool HasUT300Permission();

        bool HasUT400Permission();

        bool HasUT500Permission();

        bool HasUT550Permission();

        bool HasUT700Permission();

        bool HasUT750Permission();

        bool HasP701Permission();

        bool HasUT800Permission();

        bool HasUT810Permission();

        bool HasP813Permission();

        bool HasP814Permission();

        bool HasP816Permission();

        bool HasP818Permission();

        /// <summary>
        /// A descriptive name among the code-named settings checks.
        /// </summary>
        bool HasRecurringTaskCreatorPermissions();

        bool HasUT825Permission();

        bool HasUT850Permission();

        bool HasUT900Permission();

        bool HasUT910Permission();

        bool HasUT930Permission();

        bool HasUT931Permission();

        bool HasUT1300Permission();

        bool HasUT1810Permission();

        bool HasUT1800Permission();

        bool HasUT1900Permission();

        bool HasUT2050Permission();

        bool HasP101Permission();

        bool HasP125Permission();

        bool HasP401Permission();

        bool HasP402Permission();

        bool HasP403Permission();

        bool Has510Permission();

        bool HasP1301Permission();

        bool HasP1302Permission();

        bool HasP1303Permission();

        bool HasP1304Permission();

        /// <summary>
        /// A role-style test placed inside the settings region and phrased differently from the Has
        /// checks.
        /// </summary>
        bool IsUserDepartmentManager();

        bool HasP801Permission();

        bool HasP802Permission();

        bool HasP803Permission();

        bool HasP804Permission();

        bool HasP805Permission();

        bool HasP811Permission();

        bool HasP812Permission();

        #endregion

        #region PermissionsForManageTasks

        /// <summary>
        /// The task management checks are named by feature, covering tickets, location, reporting
        /// and due-today lists, store visits, quick tasks, quick walks and corporate task
        /// reopening.
        /// </summary>
        bool HasTicketsOpenAndUnassignedPermissions();

        bool HasTicketsAccessPermissions();

        bool HasLocationTasksPermissions();

        bool HasReportingTasksPermissions();

        bool HasDueTodayTasksPermissions();

        bool HasFieldManagerPermissions();

        bool HasConductorPermissionsOfStoreVisits();

        bool HasPermissionsForDeleteQuickTask();

        bool HasQuickTaskCreatorPermissions();

        bool HasQuickTaskReceiverPermissions();

        bool HasPermissionForDeleteQuickWalk();

        bool HasPermissionsForCreateQuickWalk();

        bool HasPermissionsToReopenCorporateTask();

        bool HasPermissionsForCreateStoreVisits();

        /// <summary>
        /// Closes the task management region as a single bool across task management.
        /// </summary>
        bool HasAnyTaskManagementPermission();

        #endregion

        #region PermissionsForCreatingDistributedTask

        /// <summary>
        /// Distributed task checks cover creating, deleting, full creation, viewing, viewing for
        /// location tasks, created tasks and comments.
        /// </summary>
        bool HasDistributedTaskCreatorPermissions();

        bool HasDistributedTaskDeletePermissions();

        bool HasFullDistributedTaskCreatorPermissions();

        bool HasDistributedTaskViewerPermissions();

        bool HasDistributedTaskViewerPermissionsForLocationTasks();

        bool HasPermissionsForCreatedTask();

        bool HasDistributedTaskCommentsViewer();

        #endregion

        #region PermissionsForViewingStoreVisits

        /// <summary>
        /// Two levels of permission to open a corporate task, named full and specific.
        /// </summary>
        bool HasFullPermissionsForOpenCorporateTask();

        bool HasSpecificPermissionsForOpenCorporateTask();

        #endregion

        bool HasKBaseViewerPermissions();

        #region PermissionsForTickets

        /// <summary>
        /// The ticket checks cover viewing, creation, group-scoped views, and each kind of ticket
        /// change, such as location, assignee, priority, merge, spam, delete and followers.
        /// </summary>
        bool HasTicketViewingPermission();

        bool HasTicketResolutionViewingDatePermission();

        bool HasTicketCreatingPermission();

        bool HasTicketViewMySupportGroupPermission();

        bool HasTicketViewMyRequestedGroupPermission();

        bool HasTicketViewMyLocationGroupPermission();

        bool HasTicketViewAllSupportGroupPermission();

        bool HasTicketLocationChangePermission();

        bool HasTicketTimeLogPermission();

        bool HasTicketChangeAssigneePermission();

        bool HasTicketChangeRequestorPermission();

        bool HasTicketChangeGroupPermission();

        bool HasTicketChangePriorityPermission();

        bool HasTicketWaitingPermission();

        bool HasTicketMergePermission();

        bool HasTicketSpamPermission();

        bool HasTicketDeletePermission();

        bool HasTicketAddFollowersPermission();

        bool HasTicketFollowingPermission();

        bool HasTicketResolvingPermission();

        #endregion

        #region PermissionForUseBy

        bool HasUseByViewingPermission();

        #endregion

        bool HasKBArticleComment();

        bool HasPermissionForPrimaryLocationNotification();

        bool HasAdvancedTaskCreationAndDistributionPermissions();

        bool HasAdvancedTaskCreationPermissions();

        bool HasRequirementsAndDistrOptionsChangePermission();

        bool HasDistrOptionsChangePermission();

        bool HasRoleAssignmentPermission();

        bool HasCustomFormCreatorPermission();

        bool HasStoreVisitConductorOrReceiverPermission();

        bool HasQuickTaskReopenPermission();

        bool HasChangeUserSettingsPermission();

        bool HasChangeUserPhotoPermission();

        bool HasImpersonationPermission();

        bool HasNewsViewingPermission();

        bool HasNewsCommentingPermission();

        /// <summary>
        /// Unlike the fixed checks, this one takes the permission as a long, so a caller can test a
        /// value no named method covers.
        /// </summary>
        bool HasUserTypePermission(long permission);

        /// <summary>
        /// Takes a Role from ZennoVex.Services.App.Models.Common, the only namespace imported here.
        /// </summary>
        bool HasSubtaskChangeStatusPermission(Role subtaskRole);

        bool CanAssignTaskToRole();

        bool CanAssignTaskToUser();

        /// <summary>
        /// The first letter of this name is a Cyrillic С, so callers must use the name exactly as
        /// declared, and a Latin C will not bind.
        /// </summary>
        bool СanCreateAllTasks();

        bool HasAdvancedTaskReopenPermissions();
    }
}
