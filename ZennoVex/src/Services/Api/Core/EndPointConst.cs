/*
 * Collects relative URL templates for the backend REST API as const strings, grouped by feature
 * and holding no runtime logic. Tokens such as {0} are composite-format indexes: a caller fills
 * them with string.Format and must pass one argument per distinct index, while literal query
 * values such as take=50 stay fixed. The paths sit under several prefixes, including api/,
 * searchapi/, tasks-api/api/v1/, core/services/media/, /useby/v1/ and OrganizationApi/v2/. Some
 * paths begin with a slash and others do not, so how each joins the host address depends on the
 * calling code. Name prefixes such as Get_, Post_ and Put_ suggest a verb, but nothing in the
 * strings enforces one.
 */
namespace ZennoVex.Services.Api.Core
{
    /// <summary>
    /// Because these are const, each value is copied into every referencing assembly at compile
    /// time, so a changed path only takes effect where callers are rebuilt.
    /// </summary>
    public static class EndPointConst
    {
        // Authentification
        public const string Post_Authentification_Token = "/api/token?deviceId={0}&onetime_token={1}";
        /// <summary>
        /// {0} is a path segment under api/users/, and this string has no leading slash, unlike the
        /// token path above it.
        /// </summary>
        public const string Post_User_OneTimeLogin = "api/users/{0}/onetimelogintoken";
        /// <summary>
        /// Two path slots: string.Format with 12 and 34 yields "api/users/12/endimpersonation/34".
        /// </summary>
        public const string Post_EndImpersonation = "api/users/{0}/endimpersonation/{1}";
        public const string Post_Authentification_RefreshToken_Bind = "api/users/binddevice";
        /// <summary>
        /// Sits under /Account rather than api/ and begins with a slash.
        /// </summary>
        public const string Post_Account_ForgotPassword = "/Account/ForgotPassword";
        // Multilingual
        public const string Get_Multilingual_Dictionary = "/api/resources/staticmobile?locale={0}";
        // Client Support
        public const string Get_Client_Support = "api/client/support?clientVersionNumber={0}&type=1&subType={1}";
        // Activity Feed
        public const string Get_ActivityFeed_CheckNotification = "api/notifications/mobile/count";
        public const string Get_ActivityFeed_Items = "api/notifications/mobile/all";
        /// <summary>
        /// {0} selects one notification, while the mark-all path on the next line takes no
        /// argument.
        /// </summary>
        public const string Put_ActivityFeed_MarkAsRead = "api/notifications/mobile/{0}/isread";
        public const string Put_ActivityFeed_MarkAllRead = "api/notifications/mobile/isreadall";
        // Calendar
        public const string Get_Calendar_Event_Attachments = "api/events/{0}/attachments";
        public const string Get_Possible_Event_Roles = "api/events/roles";
        /// <summary>
        /// Lives under api/calendar rather than api/events like its neighbours.
        /// </summary>
        public const string Get_Possible_Event_Departments = "api/calendar/filter/departments";
        public const string Post_New_Event = "api/events";
        public const string Get_Calendar_Event = "api/calendar/event/{0}";
        /// <summary>
        /// Has the same text as Get_Calendar_Event_Attachments; they are separate constants, so
        /// editing one does not change the other.
        /// </summary>
        public const string Post_Event_Attachments = "api/events/{0}/attachments";
        /// <summary>
        /// Uses the searchapi/ prefix, which many listing and search paths below share.
        /// </summary>
        public const string Post_Calendar = "searchapi/calendar";
        // Server Name
        public const string Get_Server_Name = "servername.aspx";
        // Settings
        [System.Obsolete]
        public const string Get_Temporary_OrgSettings = "searchapi/organization";
        public const string Get_Defaults = "api/defaults";
        public const string Get_Defaults_Priorities = "api/defaults/priorities/{0}";
        /// <summary>
        /// Four slots plus a fixed categoryId=0. Formatting with true, "", 0 and 20 gives
        /// "...isactive=True&amp;searchkeyword=&amp;skip=0&amp;take=20&amp;categoryId=0", because a
        /// bool formats as True. The keyword is inserted verbatim, so the caller must escape
        /// characters like &amp; or spaces first.
        /// </summary>
        public const string Get_MobileDashboard_List_Tools = "api/orgtools/filteredlist?isactive={0}&searchkeyword={1}&skip={2}&take={3}&categoryId=0";
        public const string Get_MobileDashboard_List_ToolCategories = "api/orgtools/categories/list";
        public const string Get_MobileDashboard_Boards = "api/mobiledashboard/list/activedashboards";
        // Notifications
        public const string Post_LocationNotifications_Add = "api/pushnotification/locregistration/add";
        public const string Post_LocationNotifications_Change = "api/pushnotification/locregistration/change";
        /// <summary>
        /// Named Put although the add and change paths above are Post; the verb is picked by the
        /// caller, not by this string.
        /// </summary>
        public const string Put_LocationNotifications_Delete = "api/pushnotification/locregistration/delete";
        public const string Post_Notifications_Registration = "api/pushnotification/registration";
        public const string Put_Notifications_RegistrationDelete = "api/pushnotification/registration/delete";
        // Task Lists
        public const string Get_TaskViews_ByShow = "api/taskviews/byshow?viewShow={0}";
        public const string Post_TaskViews_Items = "api/taskviews/items";
        /// <summary>
        /// Three query slots, in the order itemType, parentId, taskId; arguments passed in another
        /// order fill the wrong keys with no error.
        /// </summary>
        public const string Post_TaskViews_Item = "api/taskviews/item?itemType={0}&parentId={1}&taskId={2}";
        public const string Get_TaskList_ExportPdf_Guid = "api/taskviews/exporttopdf/{0}";
        public const string Post_TaskViews_TaskChangeFlag = "api/taskviews/changeflag";
        /// <summary>
        /// Five slots: {0} and {1} are path segments after options/dynamic/, {2} and {3} fill
        /// archiveYear and archiveMonth, and {4} fills ismobile, where a bool renders as True or
        /// False.
        /// </summary>
        public const string Get_TaskViews_DefaultOptions = "api/taskviews/options/dynamic/{0}/{1}?archiveYear={2}&archiveMonth={3}&ismobile={4}";
        /// <summary>
        /// Base search path; the facets and mobiledashboard paths below extend it with extra
        /// segments.
        /// </summary>
        public const string Post_TaskViews = "searchapi/taskviews";
        public const string Post_TaskViews_Facets = "searchapi/taskviews/facets";
        public const string Post_TaskViews_MobileDashboard = "searchapi/taskviews/mobiledashboard";
        public const string Post_TaskViews_MobileDashboard_Options = "searchapi/taskviews/mobiledashboard/facets";
        public const string Post_TaskViews_MobileDashboard_Departments = "searchapi/taskviews/mobiledashboard/departments";
        // Task
        public const string Get_QuickTask_ExportPdf_Guid = "api/teamtasks/{0}/exporttopdf/{1}";
        /// <summary>
        /// Corporate form of the quick-task PDF path above, with an extra corporate/ segment and
        /// the same two slots.
        /// </summary>
        public const string Get_QuickTeamTask_ExportPdf_Guid = "api/teamtasks/corporate/{0}/exporttopdf/{1}";
        // Quick Task
        public const string Get_QuickTask_Details = "api/teamtasks/{0}";
        /// <summary>
        /// Creation path with no id; the details, complete and reopen paths put the task id in {0}.
        /// </summary>
        public const string Post_QuickTask = "api/teamtasks";
        public const string Put_QuickTask_Complete = "api/teamtasks/{0}/complete";
        public const string Put_QuickTask_Reopen = "api/teamtasks/{0}/reopen";
        // Quick Team Task
        public const string Get_TeamTask_Details = "api/teamtasks/corporate/{0}";
        public const string Post_TeamTask = "api/teamtasks/corporate";
        /// <summary>
        /// Deletion is addressed as a /delete segment under the corporate task.
        /// </summary>
        public const string Put_Delete_TeamTask = "api/teamtasks/corporate/{0}/delete";
        public const string Put_QuickTeamTask_ForceClose = "api/teamtasks/corporate/{0}/forceclose";
        /// <summary>
        /// Unlike the quick-task reopen, this path takes a second segment {1} after reopen/.
        /// </summary>
        public const string Put_QuickTeamTask_Reopen = "api/teamtasks/corporate/{0}/reopen/{1}";
        // Quick Walk
        public const string Put_QuickWalk_ForceClose = "tasks-api/api/v1/quickwalks/{0}/forceclose";
        public const string Put_QuickWalk_Synchronization = "tasks-api/api/v1/quickwalks/mobilelist";
        public const string Put_QuickWalk_Synchronization_Ids = "tasks-api/api/v1/quickwalks/mobilelist/ids"; 
        /// <summary>
        /// Ends with a trailing slash; the update and get paths below put the quick walk id in that
        /// position.
        /// </summary>
        public const string Post_Create_QuickWalk = "tasks-api/api/v1/quickwalks/";
        public const string Put_Update_QuickWalk = "tasks-api/api/v1/quickwalks/{0}";
        public const string Get_QuickWalk = "tasks-api/api/v1/quickwalks/{0}";
        /// <summary>
        /// Uses api/quickwalks with a locationId query instead of the tasks-api root shared by the
        /// surrounding quick walk paths.
        /// </summary>
        public const string Get_Statistics = "api/quickwalks/statistics?locationId={0}";
        /// <summary>
        /// One ids={0} slot carries every id, so several ids must already be joined into one string
        /// in whatever form the server accepts.
        /// </summary>
        public const string Put_QuickWalk_Delete = "tasks-api/api/v1/quickwalks/delete?ids={0}";
        public const string Put_QuickWalk_Submit = "tasks-api/api/v1/quickwalks/{0}/submit";
        /// <summary>
        /// {0} is a path segment and {1} is the search text, which is inserted unescaped.
        /// </summary>
        public const string Get_Conductors = "api/storevisits/conductors/{0}?search={1}";
        // Corporate Tasks
        public const string Get_CorporateTask_ExportPdf_Guid = "api/predistributedtasks/{0}/exporttopdf/{1}";
        public const string Get_RecurrentTask_ExportPdf_Guid = "api/recurrenttasks/{0}/exporttopdf/{1}";
        /// <summary>
        /// Creation and editing go through PreDistrTaskEditor under tasks-api/api/v1, while reads
        /// such as subtasks stay on api/predistributedtasks.
        /// </summary>
        public const string Post_CorporateTask = "tasks-api/api/v1/PreDistrTaskEditor/AddTask";
        public const string Put_EditCorporateTask = "tasks-api/api/v1/PreDistrTaskEditor/UpdateTask/{0}";
        public const string Get_CorporateTask_Subtasks = "api/predistributedtasks/{0}/subtasks";
        /// <summary>
        /// Starts with /api/v1/PreDistrTaskEditor, without the tasks-api prefix that the other
        /// PreDistrTaskEditor paths in this group carry.
        /// </summary>
        public const string Put_CorporateTask_Distribution = "/api/v1/PreDistrTaskEditor/Distribute/{0}";
        /// <summary>
        /// Already contains ?translate=true, so any extra query value must be added with &amp;
        /// rather than ?.
        /// </summary>
        public const string Put_CorporateTask_Details = "api/predistributedtasks/{0}?translate=true";
        public const string Get_CorporateTask_Distribution = "api/predistributedtasks/{0}/distribution";
        public const string Get_Predistributed_DistributionInfo =
            "api/predistributedtasks/{0}/distributioninfo/{1}";
        public const string Get_Predistributed_AllRoles = "api/predistributedtasks/roles";
        public const string Get_Predistributed_TaskTypes = "api/predistributedtasks/tasktypes";
        public const string Get_Predistributed_Departments = "api/predistributedtasks/departments";
        public const string Get_Task_CustomForms = "api/customforms/tasks?filter={0}";
        public const string Get_Predistributed_ValidationDistribution =
            "api/predistributedtasks/{0}/validation/distribution";
        public const string Get_PreDistributedTask_Attachments = "api/predistributedtasks/{0}/attachments";
        /// <summary>
        /// Single-item form of the attachments path above: same root with a leading slash and the
        /// attachment in {1}.
        /// </summary>
        public const string Get_PreDistributedTask_Attachment =
            "/api/predistributedtasks/{0}/attachments/{1}";
        /// <summary>
        /// These editor actions begin with /tasks-api, a leading slash that the editor paths higher
        /// up lack.
        /// </summary>
        public const string Post_CorporateTask_ForceClose = "/tasks-api/api/v1/PreDistrTaskEditor/ForceClose/{0}";
        /// <summary>
        /// Reopen takes a second segment {1}, unlike force close, recall and delete.
        /// </summary>
        public const string Post_CorporateTask_Reopen = "/tasks-api/api/v1/PreDistrTaskEditor/Reopen/{0}/{1}";
        public const string Post_CorporateTask_Recall = "/tasks-api/api/v1/PreDistrTaskEditor/Recall/{0}";
        public const string Delete_CorporateTask = "/tasks-api/api/v1/PreDistrTaskEditor/Delete/{0}";
        /// <summary>
        /// string.Format renders a DateTime with the current culture unless a provider is passed,
        /// so the caller should pre-format lastUpdateDate into the form the server expects.
        /// </summary>
        public const string Get_All_DistributionDepartments = "/api/distrdepartments/mobilelist?lastUpdateDate={0}";
        public const string Post_NudgeReceivers = "/api/predistributedtasks/{0}/nudgereceivers";
        // Recurring Task
        public const string Post_RecurringTask = "/api/recurringtasks/add";
        public const string Grt_RecurringTask_Details = "api/recurringtasks/{0}?translate=true";
        public const string Put_RecurringTask_Activate = "/api/recurringtasks/{0}/activate";
        /// <summary>
        /// The 0 is written where an id would go and there is no placeholder, so formatting leaves
        /// this string unchanged.
        /// </summary>
        public const string Put_RecurringTask_ScheduledToDistribution = "/api/recurringtasks/0/scheduledtodistribution";
        /// <summary>
        /// Filed under Recurring Task but points at api/predistributedtasks with one id slot, as
        /// does the gallery path after it.
        /// </summary>
        public const string Put_Requirements_SurveyResults_Gallery =
            "api/predistributedtasks/{0}/requirementsurveyresults";
        public const string Get_Requirements_Attachments_Gallery = "api/predistributedtasks/{0}/taskrequirements";
        // Distributed Tasks
        public const string Get_DistributedTask_Subtasks = "api/distributedtasks/{0}/subtasks";
        public const string Get_DistributedTask_Requirements =
            "api/distributedtasks/{0}/requirements";
        public const string Get_DistributedTask_Details = "api/distributedtasks/{0}";
        /// <summary>
        /// Three slots: formatting with 7, 8 and x gives
        /// "api/distributedtasks/7/subtask/8/exporttopdf/x".
        /// </summary>
        public const string Get_Subtask_InDistributedTaskPdf_Guid =
            "api/distributedtasks/{0}/subtask/{1}/exporttopdf/{2}";
        public const string Get_DistributedTask_ExportPdf_Guid = "api/distributedtasks/{0}/exporttopdf/{1}/{2}";
        /// <summary>
        /// Reopen, Complete and MarkNa use the DistrTask controller under tasks-api, while the
        /// subtask actions below stay on api/distributedtasks.
        /// </summary>
        public const string Put_DistributedTask_Reopen = "tasks-api/api/v1/DistrTask/Reopen/{0}";
        public const string Put_DistributedTask_Complete = "tasks-api/api/v1/DistrTask/Complete/{0}";
        public const string Put_DistributedTask_Markna = "tasks-api/api/v1/DistrTask/MarkNa/{0}";
        /// <summary>
        /// The path names only the parent through {0}; nothing in the URL selects a subtask.
        /// </summary>
        public const string Put_DistributedTask_Subtask_Complete = "api/distributedtasks/{0}/completesubtask";
        public const string Put_DistributedTask_Subtask_Reopen = "api/distributedtasks/{0}/reopensubtask";
        public const string Put_DistributedTask_Subtask_Makna = "api/distributedtasks/{0}/marknasubtask";
        public const string Post_DistributedTask_Complete_Requirement = "api/distributedtasks/{0}/completerequirement";
        public const string Put_DistributedTask_Add_Time = "api/distributedtasks/{0}/addtime";
        public const string Put_DistributedTask_Rate = "api/distributedtasks/{0}/rate";
        /// <summary>
        /// Has no slots, so the URL does not identify which file is meant.
        /// </summary>
        public const string Put_DistributedTask_DeleteRequirementFile = "api/distributedtasks/deleteRequiremetFile";
        /// <summary>
        /// Ends with a fixed /1 after the attachment slot {1}.
        /// </summary>
        public const string Get_DistributedTaskComment_Attachment =
            "/api/distributedtasks/{0}/attachments/{1}/1";
        public const string Put_DistributedTask_AssignTo = "tasks-api/api/v1/DistrTask/Assign/{0}";
        public const string Put_DistributedTask_Validate = "api/distributedtasks/{0}/validate";
        public const string Put_DistributedTask_UndoValidate = "api/distributedtasks/{0}/undovalidation";
        public const string Get_CorporateTask = "tasks-api/api/v1/PreDistrTaskEditor/GetTask/{0}";
        public const string Get_DistributedTasks =
            "tasks-api/api/v1/PreDistrTaskEditor/GetTaskDistribution/{0}";
        public const string Get_DistributedTask = "tasks-api/api/v1/DistrTask/GetTask/{0}";
        public const string Delete_DistributedTask = "tasks-api/api/v1/DistrTask/Delete/{0}";
        public const string DistributedTask_RequestHelp = "api/distributedtasks/{0}/requesthelp";
        /// <summary>
        /// Includes ?translate=true, so further query values need &amp;.
        /// </summary>
        public const string GetValidationTask = "api/predistributedtasks/{0}/validation?translate=true";
        public const string GetValidationDistributions = "api/predistributedtasks/{0}/validationdistr";
        /// <summary>
        /// Has the same text as Post_QuickTask_Comments further down; they are separate constants,
        /// so a change to one is not seen through the other.
        /// </summary>
        public const string Get_Task_Comments = "api/teamtasks/{0}/comments";
        // Follow Up Tasks
        public const string Put_FollowUpTasks_Synchronization = "tasks-api/api/v1/MobileSync/GetUpdatedFollowUpTasks";
        public const string Put_FollowUpTasks_SynchronizationIds = "tasks-api/api/v1/MobileSync/GetAvailableFollowUpTaskIds";
        // Custom Forms
        public const string Get_CustomForm_Questions_ExportPdf_Guid = "api/customforms/{0}/exporttopdf/{1}";
        /// <summary>
        /// Response form of the PDF path above, with response/ before the two slots.
        /// </summary>
        public const string Get_CustomForm_Response_ExportPdf_Guid = "api/customforms/response/{0}/exporttopdf/{1}";
        public const string Get_CustomForm_Tasks = "api/customforms/tasks";
        public const string Post_CustomForm_Save = "api/customforms/save";
        public const string Get_StoreVisit_CustomForm_Response = "api/customforms/response/storevisit/{0}";
        public const string Get_CustomForm_Response = "api/customforms/response/{0}";
        /// <summary>
        /// v2 form of the response path above; both take one slot and differ only in the api/v2
        /// prefix.
        /// </summary>
        public const string Get_CustomForm_Response_V2 = "api/v2/customforms/response/{0}";
        public const string Get_CustomForm = "api/customforms/{0}";
        public const string Get_CustomForm_ForSupportGroup = "api/supportgroups/{0}/customform";
        public const string Get_CustomForm_ForSupportGroupCategory = "api/supportgroups/category/{0}/customform";
        /// <summary>
        /// Three slots in path order: formatting with 1, 2 and 3 gives
        /// "api/distributedtasks/1/parentId/2/requirements/3/customform".
        /// </summary>
        public const string Post_CustomForm_ForTask = "api/distributedtasks/{0}/parentId/{1}/requirements/{2}/customform";
        public const string Post_CustomForm_ConductField_V2 = "api/v2/storevisits/{0}/conduct/fieldvalues";
        // Knowledge Base
        public const string Get_KnowledgeBasePdf_Guid = "api/kbase/{0}/exporttopdf/{1}";
        public const string Get_KnowledgeBase_Home = "searchapi/search/kbhome";
        /// <summary>
        /// The knowledge base searches share searchapi/search?type=kbarticle, and q is inserted
        /// unescaped, so the caller must URL-encode spaces, &amp; or # in the query text.
        /// </summary>
        public const string Get_KnowledgeBase_Articles = "searchapi/search?type=kbarticle&q={0}";
        public const string Get_KnowledgeBase_KbArticles = "searchapi/search?type=kbarticle&kbaseid={0}&q={1}";
        /// <summary>
        /// Adds topicfacets=1 to the kbaseid search; the kbasetopicid path below does the same.
        /// </summary>
        public const string Get_KnowledgeBase_KbTopics = "searchapi/search?type=kbarticle&kbaseid={0}&topicfacets=1&q={1}";
    
        public const string Get_KnowledgeBase_KbTopic = "searchapi/search?type=kbarticle&kbasetopicid={0}&topicfacets=1&q={1}";
        public const string Get_KnowledgeBase_KbTopicsArticle = "searchapi/search?type=kbarticle&kbasetopicid={0}&q={1}";
        public const string Get_KnowledgeBase_DashboardKbs = "searchapi/kb/mobile";
        public const string Get_KnowledgeBase_DashboardArticles = "searchapi/kb/mobile/unreadandupdated?kbaseid={0}&q={1}";
        /// <summary>
        /// translate=true&amp;manage=false are fixed; only the article id varies.
        /// </summary>
        public const string Get_KnowledgeBase_ArticleDetail = "api/articles/{0}?translate=true&manage=false";
        public const string Get_KnowledgeBase_DocumentDetail = "api/documents/{0}?translate=true&manage=false";
        /// <summary>
        /// The id goes into the query as id={0} rather than into the path.
        /// </summary>
        public const string Put_KnowledgeBase_ArticleRead = "api/articles/setreadstatus?id={0}";
        public const string Get_KnowledgeBase_ArticleComments = "api/articles/{0}/comments";
        public const string Post_KnowledgeBase_ArticleAttachment = "api/articles/{0}/attachments";
        /// <summary>
        /// Sits under /Storage at the host root rather than under api/.
        /// </summary>
        public const string Get_KnowledgeBase_KbIcon = "/Storage/GetOrgLogo?id={0}";
        // Locations
        public const string Get_Locations_UserReporting = "api/locations/userreporting?forEdit={0}&allowManageAlllocations={1}&displayAllReportingLocationsOption={2}";
        /// <summary>
        /// Like the other date slots, updatedSinceDateTime follows the current culture unless the
        /// caller pre-formats it.
        /// </summary>
        public const string Get_AllLocations = "api/locations/managedlocations?updatedSinceDateTime={0}";
        public const string Get_OrganizationLocations_Children = "searchapi/organization/locations/{0}/children";
        // Login
        public const string Get_MobileData_CheckOrganization = "OrganizationApi/v2/MobileData/checkorganization";
        /// <summary>
        /// domain and userLogin are written into the query verbatim and need encoding if they can
        /// hold reserved characters.
        /// </summary>
        public const string Get_MobileData_LoginInfo = "api/mobiledata/logininfo?domain={0}&userLogin={1}";
        public const string Get_MobileData_Settings = "api/mobiledata/settings";
        public const string Get_ExportData_Progress = "api/mobiledata/exportprogress/{0}";
        /// <summary>
        /// Named Get although the path cancels an export; it takes the same {0} as the progress
        /// path above.
        /// </summary>
        public const string Get_ExportData_Cancel = "api/mobiledata/cancelexport/{0}";
        public const string Put_MobileData_WriteLog = "api/mobiledata/writelog";
        // News
        public const string Post_News = "searchapi/kb/search";
        public const string Get_News_Detail = "api/newsarticles/{0}?translate=true&manage=false";
        public const string Get_News_Comments = "api/newsarticles/{0}/comments";
        public const string Post_News_Attachment = "api/newsarticles/{0}/attachments";
        public const string Post_News_Views = "api/newsarticles/{0}/views";
        // Store Visit
        public const string Get_StoreVisit_Types = "api/storevisits/visittypes?applySecuritySettings=true";
        /// <summary>
        /// Same visittypes path as the previous line, with showAllVersions=true in place of
        /// applySecuritySettings=true.
        /// </summary>
        public const string Get_StoreVisit_Types_Filter = "api/storevisits/visittypes?showAllVersions=true";
        /// <summary>
        /// Three slots plus a fixed loadTasks=false; {2} is a date and follows the current culture
        /// unless pre-formatted.
        /// </summary>
        public const string Get_StoreVisit_MobileList = "api/storevisits/mobilelist?doCalculations={0}&excludePastCompleted={1}&lastUpdateDate={2}&loadTasks=false";
        public const string Get_StoreVisit_MobileDetails = "api/storevisits/mobiledetailslist?ids={0}";
        public const string Get_StoreVisit_Detail = "api/storevisits/{0}?fullDetails=true";
        public const string Get_StoreVisit_ExportPdf_Guid = "api/storevisits/{0}/exporttopdf/{1}/{2}";
        public const string Post_StoreVisit_StartConduct = "api/v2/storevisits/{0}/startconduct";
        public const string Delete_StoreVisit = "api/storevisits/{0}";
        /// <summary>
        /// {1} fills conductedOn, so a DateTime argument should be pre-formatted to avoid
        /// culture-dependent output.
        /// </summary>
        public const string Complete_StoreVisit = "api/storevisits/{0}/complete?conductedOn={1}";
        public const string Reopen_StoreVisit = "api/storevisits/{0}/reopen";
        public const string Get_Role_Conductors = "api/roles/getRolesForConductingLocation/{0}";
        public const string Get_Role_Receivers = "api/roles/getRolesForReceivingLocation/{0}";
        /// <summary>
        /// A slash sits between mobilelist and the query string, unlike the v1 mobilelist path
        /// above.
        /// </summary>
        public const string Get_StoreVisit_Sync = "api/v2/storevisits/mobilelist/?lastUpdateDate={0}";
        public const string Get_StoreVisit_List = "api/storevisits/list?doCalculations={0}&excludePastCompleted={1}&skip={2}&take={3}";
        /// <summary>
        /// Twelve slots, {0} to {11}; string.Format throws FormatException if fewer than twelve
        /// arguments are passed. For example, {3} fills locationId, {7} fills visitTypeGuid and
        /// {10} fills conductorId.
        /// </summary>
        public const string Get_StoreVisitAll_List = "api/storevisits/allstorevisitslist?includeNonCompleteVisits={0}&includeReportingLocations={1}&includeSelfVisits={2}&locationId={3}&scheduledDateRange={4}&skip={5}&take={6}&visitTypeGuid={7}&orderBy={8}&isDesc={9}&conductorId={10}&conductorRoleId={11}";
        public const string Get_StoreVisit_Conductors_UserRole = "api/storevisits/conductorUsersAndRoles/{0}?search={1}";
        /// <summary>
        /// Same path as Get_Locations_UserReporting, but without a query string.
        /// </summary>
        public const string Get_StoreVisit_Location = "api/locations/userreporting";
        public const string Get_StoreVisit_PreviousAnswers = "api/v2/storevisits/{0}/previousanswers/{1}";
        public const string Get_StoreVisit_Comments = "api/storevisits/{0}/comments";
        /// <summary>
        /// Comment paths for several entities are gathered here, and each starts with the entity id
        /// in {0}.
        /// </summary>
        public const string Post_KnowledgeBase_Comments = "api/articles/{0}/comments";
        public const string Post_QuickTask_Comments = "api/teamtasks/{0}/comments";
        public const string Post_DistributedTask_Comments = "api/distributedtasks/{0}/comments";
        public const string Post_Tickets_Comments = "api/tickets/{0}/comments";
        /// <summary>
        /// Takes two slots, both placed before questioncomments.
        /// </summary>
        public const string Post_CustomForm_Question_Comments = "api/storevisits/{0}/{1}/questioncomments";
        public const string Post_NewsArticles_Comments = "api/newsarticles/{0}/comments";
        public const string Delete_StoreVisit_Comments = "api/storevisits/{0}/comments/{1}";
        //Store Visit Task
        public const string Get_StoreVisitTask = "api/storevisitdistributedtasks/{0}";
        public const string Get_StoreVisitTask_LinkSV_List = "api/storevisitdistributedtasks/{0}/storevisits";
        /// <summary>
        /// {0} is the task; the link path on the next line adds the visit as {1}.
        /// </summary>
        public const string POST_StoreVisitTask_ConductStoreVisit = "api/storevisitdistributedtasks/{0}/createstorevisit";
        public const string POST_StoreVisitTask_LinkSV_ToTask = "api/storevisitdistributedtasks/{0}/linkstorevisit/{1}";
        // Media Asset
        public const string Post_MediaAsset_Copy_All = "core/services/media/asset/copyAll";
        public const string Get_MediaAsset_List = "core/services/media/asset/list?EntityId={0}&EntityType={1}";
        /// <summary>
        /// Named Get but has no slots and starts with a slash, so the ids are not part of this URL.
        /// </summary>
        public const string Get_MediaAsset_List_By_MultipleIds = "/core/services/media/asset/ListAssetsOneEntityTypeMultipleEntityIds";
        public const string Get_MediaAsset_Gallery_List = "/core/services/media/asset/list?EntityType={0}";
        public const string Post_MediaAsset_Upload = "core/services/media/asset/upload";
        /// <summary>
        /// The asset Key goes into the query unescaped.
        /// </summary>
        public const string Post_MediaAsset_Delete = "core/services/media/asset/delete?Key={0}";
        public const string Post_MediaAsset_DeleteAll = "core/services/media/asset/deleteall";
        // Url for file
        public const string Url_For_Loading_ExportFile = "{0}{1}/api/mobiledata/downloadzippedfile?filename={2}&displayname={3}";
        // User Profiles
        public const string Get_RolesByLevel = "api/teamtasks/roles?levelId={0}";
        public const string Get_AllRoles = "api/roles/bymanagedlocations?updatedSinceDateTime={0}";
        /// <summary>
        /// Six slots, with sortBy=DueByOrder, sortOrder=desc, startDate=0, endDate=0 and empty
        /// searchTerm and ids fixed. {2} and {3} page through skip and take, and {4} fills
        /// supportGroupId.
        /// </summary>
        public const string Get_Tickets = "api/tickets/{0}/{1}?searchTerm=&skip={2}&take={3}&sortBy=DueByOrder&supportGroupId={4}&ids=&sortOrder=desc&startDate=0&endDate=0&selectedLocation={5}&includeReportingLocations={6}";
        public const string Get_Ticket = "api/tickets/{0}";
        public const string Get_Ticket_Full = "api/tickets/{0}/full";
        public const string Put_Ticket_Time_Log = "api/tickets/{0}/timeentries";
        public const string Get_Ticket_History = "api/tickets/{0}/history";
        public const string Get_Ticket_Comments = "api/tickets/{0}/comments";
        /// <summary>
        /// Has the same text as Put_Ticket_Change_Requestor, so both names resolve to one path.
        /// </summary>
        public const string Get_Ticket_Requestors_By_ID = "api/tickets/{0}/requestors";
        public const string Put_Ticket_Change_Requestor = "api/tickets/{0}/requestors";
        public const string Get_Ticket_Followers = "api/tickets/{0}/followers";
        /// <summary>
        /// searchTerm is left empty in the string, and no slot fills it.
        /// </summary>
        public const string Get_Ticket_Agents = "api/tickets/{0}/agents/{1}?searchTerm=";
        public const string Get_Ticket_Possible_Followers = "api/tickets/{0}/searchfollowers?searchTerm=";
        public const string Post_Ticket_Add_Follower = "api/tickets/{0}/followers";
        public const string Delete_Ticket_Follower = "api/tickets/{0}/followers/{1}";
        public const string Put_Ticket_Resolve = "api/tickets/{0}/resolve";
        public const string Put_Ticket_Reopen = "api/tickets/{0}/reopen";
        public const string Put_Ticket_Change_Agent = "api/tickets/{0}/agents";
        public const string Put_Ticket_Change_Priority = "api/tickets/{0}/priority";
        public const string Put_Ticket_Change_SupportGroup = "api/tickets/{0}/supportgroups";
        public const string Post_Tickets_Attachments = "api/tickets/{0}/attachments";
        public const string Put_Ticket_Resume = "api/tickets/{0}/resume";
        public const string Put_Ticket_Wait = "api/tickets/{0}/wait";
        public const string Get_SupportGroups_For_Ticket = "api/supportgroups/{0}/location?searchTerm=&locationId={1}&agentId=";
        /// <summary>
        /// Indexes are out of written order: formatting with g, l and abc gives
        /// "api/supportgroups/g/location?searchTerm=abc&amp;locationId=l&amp;agentId=", so
        /// arguments follow the index, not the position in the string.
        /// </summary>
        public const string Get_SupportGroups_For_Ticket_Filter = "api/supportgroups/{0}/location?searchTerm={2}&locationId={1}&agentId=";
        public const string Post_New_Ticket = "api/tickets";
        public const string Get_New_Ticket_Support_Data = "api/tickets/new/ticketdata";
        public const string Get_New_Ticket_Requestors_By_Location_Id =
            "api/tickets/new/requestors?locationId={0}&searchTerm={1}";
        public const string Get_Categories_For_Support_Group = "api/supportgroups/{0}/categories";
        public const string Get_SupportGroups_For_Level = "api/supportgroups/bylevel/{0}";
        public const string Put_User_New_Password = "api/users/changepassword";
        public const string Post_Check_OldPassword = "api/users/checkoldpassword";
        /// <summary>
        /// Every user path from here to the timezone path begins with a slash.
        /// </summary>
        public const string Get_UserPhoto = "/api/users/{0}/photo";
        public const string Get_CurrentUser = "/api/users/current";
        public const string Get_User_Locations = "/api/users/current/locations";
        public const string Get_User_Languages = "/api/users/languages";
        public const string Get_User_Timezones = "/api/users/timezones";
        /// <summary>
        /// The location id is passed as the query value id={0}, and the language path on the next
        /// line does the same.
        /// </summary>
        public const string Post_User_Location = "/api/users/loginlocation?id={0}";
        public const string Post_User_Language = "/api/users/changelanguage?id={0}";
        public const string Put_User_Timezone = "/api/users/timezone";
        public const string Get_TeamTask_Users = "/api/teamtasks/users?take=0";
        /// <summary>
        /// skip, take and filter fill in that order, and filter is inserted verbatim.
        /// </summary>
        public const string Get_TaskOwners = "api/predistributedtasks/taskowners?skip={0}&take={1}&filter={2}";
        public const string Get_User_SupportGroups = "api/users/supportgroups?usergroupsonly={0}";
        /// <summary>
        /// width, height and makeCenter fill in that order; a bool for makeCenter renders as True
        /// or False.
        /// </summary>
        public const string Post_User_UploadPhoto = "api/users/uploadphoto?width={0}&height={1}&makeCenter={2}";
        public const string Get_Impersanation_Users = "/api/users?skip={0}&take={1}&searchText={2}";
        public const string Get_AllUsers = "api/users/managedusers?updatedSinceDateTime={0}";
        // Advance Task List
        public const string Get_Quick_Tasks = "/tasks-api/api/v1/TaskList/GetQuickTaskList";
        /// <summary>
        /// Has the same text as Get_Quick_Task_List_Statuses further down.
        /// </summary>
        public const string Get_Quick_Tasks_Statistics = "/tasks-api/api/v1/TaskList/GetQuickTaskStatusesStatistic/{0}/{1}";
        public const string Get_Advanced_Tasks = "/tasks-api/api/v1/TaskList/GetAdvancedTaskList";
        /// <summary>
        /// Eight slots: {0} is a path segment and {1} to {7} fill the query keys in written order.
        /// </summary>
        public const string Get_Recurring_Tasks = "/api/recurringtasks/taskslist/{0}?categoryId={1}&isDesc={2}&locationId={3}&orderBy={4}&searchTerm={5}&skip={6}&take={7}";
        public const string Get_Tasks_Statistic = "/tasks-api/api/v1/TaskList/GetTabsCounters/{0}/{1}/{2}";
        /// <summary>
        /// Same endpoint as Get_Quick_Tasks_Statistics, with -1 and 0 written in and no slots.
        /// </summary>
        public const string Get_Quick_Tasks_Status_Statistic = "/tasks-api/api/v1/TaskList/GetQuickTaskStatusesStatistic/-1/0";
        /// <summary>
        /// Seven path slots followed by a trailing slash.
        /// </summary>
        public const string Get_Advanced_Tasks_Status_Statistic = "/tasks-api/api/v1/TaskList/GetAdvancedTaskStatusesStatistic/{0}/{1}/{2}/{3}/{4}/{5}/{6}/";
        public const string Get_Recurring_Tasks_Status_Statistic = "/api/recurringtasks/statistics?locationId={0}";
        /// <summary>
        /// Seven path slots plus term as {7}, so eight arguments in all; the three paths after it
        /// have the same shape.
        /// </summary>
        public const string Get_Advanced_Task_List_Assign_To = "/tasks-api/api/v1/TaskList/GetAdvancedTaskListAssignedToItems/{0}/{1}/{2}/{3}/{4}/{5}/{6}?term={7}";
        public const string Get_Advanced_Task_List_DistributionDepartments = "/tasks-api/api/v1/TaskList/GetAdvancedTaskDepartments/{0}/{1}/{2}/{3}/{4}/{5}/{6}?term={7}";
        public const string Get_Advanced_Task_List_CorporateDepartments = "/tasks-api/api/v1/TaskList/GetAdvancedTaskCorporateDepartments/{0}/{1}/{2}/{3}/{4}/{5}/{6}?term={7}";
        public const string Get_Advanced_Task_List_TaskCategories = "/tasks-api/api/v1/TaskList/GetAdvancedTaskCategories/{0}/{1}/{2}/{3}/{4}/{5}/{6}?term={7}";
        public const string Get_Quick_Task_List_AssignTo = "/tasks-api/api/v1/TaskList/GetQuickTaskListAssignedToItems/{0}/{1}?term={2}";
        public const string Get_Quick_Task_List_Types = "/tasks-api/api/v1/TaskList/GetQuickTaskTypesStatistic/{0}/{1}";
        public const string Get_Recurring_Task_List_Categories = "/api/recurringtasks/categories?locationId={0}&status={1}";
        /// <summary>
        /// Same seven path slots as the assign-to path, but without a term query.
        /// </summary>
        public const string Get_Advanced_Task_List_Types = "/tasks-api/api/v1/TaskList/GetAdvancedTaskTypesStatistic/{0}/{1}/{2}/{3}/{4}/{5}/{6}";
        public const string Get_Quick_Task_List_Statuses = "/tasks-api/api/v1/TaskList/GetQuickTaskStatusesStatistic/{0}/{1}";
        public const string Get_Advanced_Task_List_Owners = "/tasks-api/api/v1/TaskList/GetAdvancedTaskOwners/{0}/{1}/{2}/{3}/{4}/{5}/{6}?term={7}";
        /// <summary>
        /// Same path as Get_Locations_UserReporting with its flags fixed (forEdit=false, the other
        /// two true), take=50, and search as the only slot.
        /// </summary>
        public const string Get_Advanced_Task_List_Locations = "/api/locations/userreporting?forEdit=false&allowManageAlllocations=true&displayAllReportingLocationsOption=true&search={0}&take=50";

        // Advanced remove Recurring Task
        public const string PostRemoveRecurring = "api/predistributedtasks/bulkaction/Delete";

        // UseBy Inspection
        public const string Put_UseBy_Inspection = "/useby/v1/Inspections";
        /// <summary>
        /// {0} is the inspection; the two action paths after it add a product or category id as
        /// {1}.
        /// </summary>
        public const string Post_UseBy_InspectionSubmit = "/useby/v1/Inspections/{0}/submit";
        public const string Put_UseBy_ProductAction = "/useby/v1/Inspections/{0}/products/{1}";
        public const string Put_UseBy_InspectedCategoryAction = "/useby/v1/Inspections/{0}/inspectedcategories/{1}";

        // UseBy ProductSearch
        public const string Post_UseBy_ProductSearch = "/useby/v1/Products/productssearch";

        public const string Post_UseBy_Inspection_AddProduct =
            "/useby/v1/Inspections/{0}/searchedproducts/{1}";

        /// <summary>
        /// Uses the same searchedproducts root as the add path but carries only the inspection id,
        /// so the product is not in the URL.
        /// </summary>
        public const string Delete_UseBy_Inspection_RemoveProduct =
            "/useby/v1/Inspections/{0}/searchedproducts";

        // UseBy Settings
        public const string Get_UseBy_Settings = "/useby/v1/Settings";


        // Custom Colors
        public const string Get_CustomColoringConfig = "api/admin/settings/storevisit/customcoloring";
        // Notifications
        public const string Get_Notifications_List = "api/notifications/list";
        // Task Workflow
        public const string Get_Workflow_Task_Status = "tasks-api/api/v1/task-workflow/get-status-for-task/{0}/{1}";
    }
}
