/*
 * Holds the view values behind the task list screens: sort orders, status filters and type filters
 * for the advanced, quick and recurring lists, plus the task kinds shown in rows. A Description on
 * a member holds the string key of its label, while TaskTypeVm instead carries a TaskType
 * attribute with an image key and a string key. The member named by each DefaultValue attribute is
 * often not the 0 member, so it can differ from default(T); here it is DueDate = 7, while default
 * gives Id.
 */
using System.ComponentModel;
using ZennoVex.Resources;

namespace ZennoVex.Models.Tasks.TaskLists
{
    /// <summary>
    /// The view side of AdvancedTaskListSortingType, with the same values.
    /// </summary>
    [DefaultValue(AdvancedTaskListSortingTypeVm.DueDate)]
    public enum AdvancedTaskListSortingTypeVm
    {
        [Description(AppStringKeys.MobileId)]
        Id = 0,

        [Description(AppStringKeys.MobileTitle)]
        Title = 1,

        [Description(AppStringKeys.MobileOwner)]
        Owner = 2,

        [Description(AppStringKeys.MobileWorkEffort)]
        WorkEffort = 3,

        [Description(AppStringKeys.MobileSubtasks)]
        Subtasks = 4,

        [Description(AppStringKeys.MobilePriority)]
        Priority = 5,

        [Description(AppStringKeys.MobileRoleAssignee)]
        Assignee = 6,

        /// <summary>
        /// Sort values are numbered separately in each list. DueDate is 7 here and 4 in
        /// QuickTaskListSortingTypeVm, and Priority is 5 here, 3 there and 4 in
        /// RecurringTaskListSortingTypeVm. Casting between sort enums therefore gives another
        /// member, or none: 7 names nothing in the quick list.
        /// </summary>
        [Description(AppStringKeys.MobileDueDate)]
        DueDate = 7,

        [Description(AppStringKeys.MobileUpdated)]
        Updated = 8,

        [Description(AppStringKeys.MobileDistributionDate)]
        DistributionDate = 9
    }

    /// <summary>
    /// The view side of AdvancedTaskStatus, with the same values.
    /// </summary>
    [DefaultValue(AdvancedTaskStatusVm.Draft)]
    public enum AdvancedTaskStatusVm
    {
        /// <summary>
        /// AllMobile (-100) and ScheduledTasks (-1) sit outside the bit values 0x1 to 0x80 of the
        /// other members. The value -1 matches CorporateTaskStatusVm.ScheduledToDistribute.
        /// </summary>
        [Description(AppStringKeys.MobileAll)]
        AllMobile = -100,

        [Description(AppStringKeys.MobileScheduled)]
        ScheduledTasks = -1,

        /// <summary>
        /// Draft through 0x20 match CorporateTaskStatusVm's Draft, ReadyToDistribute, Distributed,
        /// Closed, Reopened and AwaaitingReview by value. 0x40 is Template here but Completed
        /// there. No member is 0, so default(T) names none.
        /// </summary>
        [Description(AppStringKeys.MobileDrafts)]
        Draft = 0x1,

        /// <summary>
        /// ReadyToDistribute, AwaitingReview and Template have no Description, so they carry no
        /// label key.
        /// </summary>
        ReadyToDistribute = 0x2,

        [Description(AppStringKeys.MobileDistributed)]
        Distributed = 0x4,

        [Description(AppStringKeys.MobileClosed)]
        Closed = 0x8,

        [Description(AppStringKeys.MobileReopened)]
        Reopened = 0x10,

        AwaitingReview = 0x20,

        Template = 0x40,

        /// <summary>
        /// Closed30 (0x80) shares the MobileClosed key with Closed (0x8), so the two read alike by
        /// label and differ only in value.
        /// </summary>
        [Description(AppStringKeys.MobileClosed)]
        Closed30 = 0x80
    }

    /// <summary>
    /// The view side of AdvancedTaskType, with the same values.
    /// </summary>
    [DefaultValue(AdvancedTaskTypeVm.All)]
    public enum AdvancedTaskTypeVm
    {
        /// <summary>
        /// All is -1, so default(AdvancedTaskTypeVm) is 0, which is Roles, not the All that the
        /// DefaultValue attribute names.
        /// </summary>
        [Description(AppStringKeys.MobileAll)]
        All = -1,

        [Description(AppStringKeys.MobileRoleTask)]
        Roles = 0,

        [Description(AppStringKeys.MobileUserTask)]
        Users = 1,

        [Description(AppStringKeys.MobileStoreVisitTask)]
        StoreVisits = 2
    }

    /// <summary>
    /// The view side of QuickTaskListSortingType, with the same values.
    /// </summary>
    [DefaultValue(QuickTaskListSortingTypeVm.DueDate)]
    public enum QuickTaskListSortingTypeVm
    {
        [Description(AppStringKeys.MobileId)]
        Id = 0,

        [Description(AppStringKeys.MobileTitle)]
        Title = 1,

        [Description(AppStringKeys.MobileRoleAssignee)]
        Assignee = 2,

        [Description(AppStringKeys.MobilePriority)]
        Priority = 3,

        [Description(AppStringKeys.MobileDueDate)]
        DueDate = 4,

        [Description(AppStringKeys.MobileDistributionDate)]
        DistributionDate = 5
    }

    /// <summary>
    /// The view side of QuickTaskListStatus, with the same values.
    /// </summary>
    [DefaultValue(QuickTaskListStatusVm.Distributed)]
    public enum QuickTaskListStatusVm
    {
        /// <summary>
        /// The DefaultValue member, Distributed, is also 0 here, so default(T) and the attribute
        /// agree.
        /// </summary>
        [Description(AppStringKeys.MobileDistributed)]
        Distributed = 0,

        [Description(AppStringKeys.MobileCompleted)]
        CompletedInLast30Days = 1,

        [Description(AppStringKeys.MobileClosed)]
        Closed = 2
    }

    /// <summary>
    /// The view side of QuickTaskType, with the same values.
    /// </summary>
    [DefaultValue(QuickTaskTypeVm.All)]
    public enum QuickTaskTypeVm
    {
        /// <summary>
        /// Uses the same values and keys as AdvancedTaskTypeVm for -1, 0 and 1. Value 2 differs: it
        /// is StoreVisits there but VisitFollowUp here.
        /// </summary>
        [Description(AppStringKeys.MobileAll)]
        All = -1,

        [Description(AppStringKeys.MobileRoleTask)]
        Role = 0,

        [Description(AppStringKeys.MobileUserTask)]
        User = 1,

        [Description(AppStringKeys.MobileVisitFollowUpTask)]
        VisitFollowUp = 0x2,

        [Description(AppStringKeys.MobileQuickWalkTask)]
        QuickWalk = 3
    }

    /// <summary>
    /// The view side of RecurringTaskListSortingType, with the same values.
    /// </summary>
    [DefaultValue(RecurringTaskListSortingTypeVm.Id)]
    public enum RecurringTaskListSortingTypeVm
    {
        [Description(AppStringKeys.MobileId)]
        Id = 0,

        [Description(AppStringKeys.MobileTitle)]
        Title = 1,

        [Description(AppStringKeys.MobileOwner)]
        Owner = 2,

        [Description(AppStringKeys.MobileWorkEffort)]
        WorkEffort = 3,

        [Description(AppStringKeys.MobilePriority)]
        Priority = 4,

        [Description(AppStringKeys.MobileRole)]
        Role = 5,

        [Description(AppStringKeys.MobileFrequency)]
        Frequency = 6,

        [Description(AppStringKeys.MobileNextDistribution)]
        NextDist = 7
    }

    /// <summary>
    /// The view side of RecurringTaskListStatus, with the same values.
    /// </summary>
    [DefaultValue(RecurringTaskListStatusVm.Draft)]
    public enum RecurringTaskListStatusVm
    {
        /// <summary>
        /// Powers of two from 1 to 8. Draft and Active keep the values 1 and 2 they have in
        /// RecurringTaskStatusVm, while OnHold and Complete exist only here. No member is 0.
        /// </summary>
        [Description(AppStringKeys.MobileDrafts)]
        Draft = 1,

        [Description(AppStringKeys.MobileActive)]
        Active = 2,

        [Description(AppStringKeys.MobileOnHold)]
        OnHold = 4,

        [Description(AppStringKeys.MobileComplete)]
        Complete = 8
    }

    /// <summary>
    /// The kind of a task in the task lists, as TaskListItemVm.TaskType works it out.
    /// </summary>
    public enum TaskTypeVm
    {
        /// <summary>
        /// None has no TaskType attribute, so it has no image key and no label key.
        /// </summary>
        None = 0,

        /// <summary>
        /// Each of the first four kinds has an image of its own.
        /// </summary>
        [TaskType(AppImages.TaskTypeListLocation, AppStringKeys.MobileLocationTask)]
        Location = 1,

        [TaskType(AppImages.TaskTypeListIndividual, AppStringKeys.MobileIndividualTask)]
        Individual = 2,

        [TaskType(AppImages.TaskTypeListCommunication, AppStringKeys.MobileCommunication)]
        Communication = 3,

        [TaskType(AppImages.TaskTypeListStoreVisit, AppStringKeys.MobileStoreVisitTask)]
        StoreVisit = 4,

        /// <summary>
        /// The five kinds from TaskToUser to VisitFollowUpToRole all use the TaskTypeListQuick
        /// image. Each ToRole member repeats the label key of its partner, so QuickWalk and
        /// QuickWalkToRole, like the two follow-up kinds, carry identical image and label keys.
        /// </summary>
        [TaskType(AppImages.TaskTypeListQuick, AppStringKeys.MobileUserTask)]
        TaskToUser = 5,

        [TaskType(AppImages.TaskTypeListQuick, AppStringKeys.MobileQuickWalkTask)]
        QuickWalk = 6,

        [TaskType(AppImages.TaskTypeListQuick, AppStringKeys.MobileQuickWalkTask)]
        QuickWalkToRole = 7,

        [TaskType(AppImages.TaskTypeListQuick, AppStringKeys.MobileVisitFollowUpTask)]
        VisitFollowUp = 8,

        [TaskType(AppImages.TaskTypeListQuick, AppStringKeys.MobileVisitFollowUpTask)]
        VisitFollowUpToRole = 9
    }
}
