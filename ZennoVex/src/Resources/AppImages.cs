/*
 * Maps parts of the user interface to image file names, as public string constants grouped by
 * screen area: dashboard, selection controls, knowledge base, statuses, task types, attachments,
 * action bar, store visits, quick tasks, tickets, connectivity and error warnings, and titles. The
 * class holds no state or logic, so callers only read the fields. Because the fields are const,
 * their values are compiled into any code that reads them, so changing a file name here means
 * rebuilding that code too. Several constants in different groups hold the same file name, so one
 * image stands for several statuses.
 */
using System;

namespace ZennoVex.Resources
{
    public class AppImages
    {
        #region Dashboard

        /// <summary>
        /// Each dashboard button has two constants: the Activate one names a file with an _active
        /// suffix, and the plain one names the same file without it, giving a selected and an
        /// unselected image for each button.
        /// </summary>
        public const string DashboardToolBtnActivate = "dashboard_btn_orgtools_active.png";

        public const string DashboardToolBtn = "dashboard_btn_orgtools.png";

        public const string DashboardKbBtnActivate = "dashboard_btn_kb_active.png";

        public const string DashboardKbBtn = "dashboard_btn_kb.png";

        public const string DashboardTaskBtnActivate = "dashboard_btn_tasks_active.png";

        public const string DashboardTaskBtn = "dashboard_btn_tasks.png";

        public const string DashboardLocationTaskBtnActivate = "dashboard_btn_location_active.png";

        public const string DashboardLocationTaskBtn = "dashboard_btn_location.png";

        public const string DashboardReportingTaskBtnActivate = "dashboard_btn_reporting_active.png";

        public const string DashboardReportingTaskBtn = "dashboard_btn_reporting.png";

        public const string DashboardDepartmentTaskBtnActivate = "dashboard_btn_departments_active.png";

        public const string DashboardDepartmentTaskBtn = "dashboard_btn_departments.png";
        #endregion

        #region Checkboxes
        /// <summary>
        /// The single-select checked and unchecked file names form a pair, as do the
        /// multiple-select ones below.
        /// </summary>
        public const string SelectSingleChecked = "select_single_checked.png";

        public const string UnselectSingleChecked = "select_unchecked.png";

        /// <summary>
        /// The arrow comes in a gray and a white variant of the same circle image.
        /// </summary>
        public const string ArrowGrayRight = "arrow_circle_gray_right.png";

        public const string ArrowWhiteRight = "arrow_circle_white_right.png";

        public const string SelectMultipleChecked = "select_multiple_checked.png";

        public const string SelectMultipleUnchecked = "select_multiple_unchecked.png";
        #endregion

        #region Knowledge Base
        public const string DeleteCross = "delete_image.png";

        /// <summary>
        /// Each knowledge base category has its own image, and KbTypeCustom covers a custom
        /// category.
        /// </summary>
        public const string KbTypeClientSupport = "kb_client_support.png";

        public const string KbTypeCorporateStrategies = "kb_corp_strategies.png";

        public const string KbTypeFacilities = "kb_facilities.png";

        public const string KbTypeFinance = "kb_finance.png";

        public const string KbTypeHumanResources = "kb_human_resources.png";

        public const string KbTypeInfrastructure = "kb_infrastructure.png";

        public const string KbTypeMarketing = "kb_marketing.png";

        public const string KbTypeMerchandise = "kb_merchandise.png";

        public const string KbTypeOperations = "kb_operations.png";

        public const string KbTypeProcurement = "kb_procurement.png";

        public const string KbTypeProducts = "kb_products.png";

        public const string KbTypeSales = "kb_sales.png";

        public const string KbTypeCompany = "kb_company.png";

        public const string KbTypeCustom = "kb_custom.png";

        public const string NoKnowledgeBase = "no_knowledge_base.png";
        #endregion

        #region Statuses
        /// <summary>
        /// StatusOpenIcon, StatusCompletedIcon, StatusReopenedIcon, StatusClosedIcon and
        /// StatusScheduled share their file names with the store visit, quick task and ticket
        /// constants further down.
        /// </summary>
        public const string StatusEventIcon = "status_event.png";

        public const string StatusStoreVisitIcon = "status_store_visit.png";

        /// <summary>
        /// "status_open.png" is also the value of SvStatusInProgress, QwStatusSubmitted and
        /// TicketStatusOpen, so replacing this one file changes all four images.
        /// </summary>
        public const string StatusOpenIcon = "status_open.png";

        public const string StatusReopenedIcon = "status_reopened.png";

        /// <summary>
        /// "status_completed.png" is also used for SvStatusCompleted, QwStatusClosed and
        /// TicketStatusResolved, so completed, closed and resolved states in those areas share one
        /// image.
        /// </summary>
        public const string StatusCompletedIcon = "status_completed.png";

        public const string StatusOverdueIcon = "status_overdue.png";

        public const string StatusScheduled = "status_scheduled.png";

        public const string StatusClosedIcon = "status_closed.png";

        public const string StatusNaIcon = "status_na.png";
        #endregion

        #region Task Types
        public const string TaskTypeListLocation = "list_icon_location_task.png";

        public const string TaskTypeListIndividual = "list_icon_indivdual_task.png";

        public const string TaskTypeListQuick = "list_icon_quick_task.png";

        public const string TaskTypeListValidation = "list_icon_validation_task.png";

        public const string TaskTypeListCommunication = "list_icon_communication_task.png";

        public const string TaskTypeListStoreVisit = "list_icon_store_visit_task.png";

        public const string TaskTypeListAdvanced = "list_icon_advanced_task.png";

        public const string NewTaskAssignUserOff = "new_task_assign_user_off.png";

        public const string NoTask = "no_tasks.png";
        #endregion

        #region Attachments
        /// <summary>
        /// Survey results have a completed and a not-completed image, but file upload attachments
        /// have only the not-completed one.
        /// </summary>
        public const string GallerySurveyResults_Completed = "gallery_survey.png";

        public const string GallerySurveyResults_NotCompleted = "gallery_no_survey.png";

        public const string GalleryFileUploadAttachment_NotCompleted = "gallery_no_attachment.png";
        #endregion

        #region Action Bar
        public const string BarIconExport = "bar_icon_export.png";

        public const string BarIconMenu = "bar_icon_menu.png";

        public const string BarIconUser = "bar_icon_user.png";

        /// <summary>
        /// Activity has a separate image for the new state and one for the plain state.
        /// </summary>
        public const string BarIconActivityNew = "bar_icon_activity_new.png";

        public const string BarIconActivity = "bar_icon_activity.png";

        public const string BarIconPencil = "bar_icon_pencil.png";

        public const string BarIconSort = "bar_icon_sort.png";

        /// <summary>
        /// BarIconFilter and BarFilter name two different files.
        /// </summary>
        public const string BarIconFilter = "bar_icon_filter.png";

        public const string BarFilter = "bar_filter.png";

        public const string BarIconCancel = "bar_icon_cancel.png";

        public const string BarIconTime = "bar_icon_time.png";

        public const string BarIconSearch = "bar_icon_magnifying_glass.png";

        public const string BarIconAdd = "bar_icon_add.png";

        public const string BarLocationAdd = "bar_location.png";
        #endregion

        #region StoreVisit
        /// <summary>
        /// Store visit statuses have no files of their own: scheduled, in progress and completed
        /// reuse the scheduled, open and completed status images.
        /// </summary>
        public const string SvStatusScheduled = "status_scheduled.png";

        public const string SvStatusInProgress = "status_open.png";

        public const string SvStatusCompleted = "status_completed.png";

        public const string NoStoreVisit = "no_store_visits";
        #endregion

        #region Quick Task
        /// <summary>
        /// Of the quick task statuses, only the draft one has its own file; submitted and closed
        /// reuse the open and completed images.
        /// </summary>
        public const string QwStatusDraft = "status_draft.png";

        public const string QwStatusSubmitted = "status_open.png";

        public const string QwStatusClosed = "status_completed.png";

        public const string NoQuickWalk = "quickwalk_none.png";
        #endregion

        #region Tickets

        /// <summary>
        /// TicketStatusNew and TicketStatusWaiting are the only ticket statuses whose files no
        /// other constant here uses.
        /// </summary>
        public const string TicketStatusNew = "status_new.png";

        public const string TicketStatusOpen = "status_open.png";

        public const string TicketStatusReopened = "status_reopened.png";

        public const string TicketStatusResolved = "status_completed.png";

        public const string TicketStatusClosed = "status_closed.png";

        public const string TicketStatusWaiting = "status_waiting.png";

        public const string TicketResolveIcon = "gray_resolve.png";

        public const string TicketRespondIcon = "label_respond.png";

        public const string NoTicket = "no_tickets.png";
        #endregion

        #region Warning Connectivity
        /// <summary>
        /// Each connectivity warning comes in two variants: a file with a _gray suffix and a file
        /// with a _white suffix.
        /// </summary>
        public const string WarningNoConnection = "connection_none_gray.png";

        public const string WarningNoConnectionWhite = "connection_none_white.png";

        public const string WarningLowConnection = "connection_low_gray.png";

        public const string WarningLowConnectionWhite = "connection_low_white.png";

        public const string WarningLowConnectionTitle = "title_connection.png";
        #endregion

        #region Warning Error
        /// <summary>
        /// The error warning pairs a plain file name with a _white variant.
        /// </summary>
        public const string WarningError = "warning_error.png";

        public const string WarningErrorWhite = "warning_error_white.png";
        #endregion

        #region Warning Connection info
        /// <summary>
        /// In this pair the gray constant's file carries _gray and the white constant's file has no
        /// colour suffix, unlike the connectivity pairs above.
        /// </summary>
        public const string WarningConnectionInfo = "connection_warning_more_gray.png";

        public const string WarningConnectionInfoWhite = "connection_warning_more.png";
        #endregion

        #region Titles
        /// <summary>
        /// Title images for section headings.
        /// </summary>
        public const string TitlePreviousAnswers = "title_previous_answers.png";

        public const string TitleAttachments = "title_attachments.png";

        public const string TitleFileUploads = "title_file_uploads.png";

        public const string TitleTasks = "title_tasks.png";
        #endregion
    }
}
