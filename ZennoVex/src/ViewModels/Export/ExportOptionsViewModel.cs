/*
 * Builds the export screen for one record: an ExportData object arrives through Initialize, and
 * nearly every property derives its value from that object's Module and ids, deciding which export
 * options are shown and what the heading reads. Choosing an option runs a command. The command
 * asks IExportModule for a PDF guid and hands it to OpenPreviewScreen, which opens the PDF preview
 * with an ExportFileInfo from GetFileInfo. A null or empty guid opens nothing. Attachments and
 * uploaded files are previewed directly through AttachmentHelper or in a read-only file upload
 * modal, and Initialize first sets their Source so that those previews can open.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Splat;
using ZennoVex.Helpers;
using ZennoVex.Models.Common;
using ZennoVex.Models.Tasks.Subtasks;
using ZennoVex.Modules.ExportModule;
using ZennoVex.Modules.ExportModule.Models;
using ZennoVex.Resources;
using ZennoVex.Services.App.Services.TaskViews;
using ZennoVex.ViewModels.BaseViewModels;
using ZennoVex.ViewModels.FileUpload;
using ZennoVex.ViewModels.Preview.PdfPreview;

namespace ZennoVex.ViewModels.Export
{
    public class ExportOptionsViewModel: BaseViewModel
    {
        #region -- Private helpers --

        /// <summary>
        /// Starts as an empty ExportData so that bindings read before Initialize get default values
        /// instead of dereferencing null; the ExportData setter replaces it.
        /// </summary>
        private ExportData _exportData = new ExportData();
        private bool _isAttachmentsViewTitleVisible = true;

        #endregion

        #region -- Private properties --

        /// <summary>
        /// Resolved from the Splat locator on every access rather than stored in a field.
        /// </summary>
        private IExportModule ExportModule => Locator.Current.GetService<IExportModule>();

        private ITaskViewService TaskViewService => Locator.Current.GetService<ITaskViewService>();

        #endregion

        #region -- Public properties --

        /// <summary>
        /// The setter raises a change for all properties because the title and every visibility
        /// flag below are computed from this one object.
        /// </summary>
        public ExportData ExportData
        {
            get => _exportData;
            set
            {
                _exportData = value;
                OnAllPropertiesChanged();
            }
        }

        /// <summary>
        /// Quick, team, distributed, corporate and recurring tasks all share the task-data heading.
        /// Null data or a module not listed here falls back to the generic Export text.
        /// </summary>
        public string Title
        {
            get
            {
                if (_exportData == null)
                {
                    return AppStrings.Export;
                }

                switch (_exportData.Module)
                {
                    case ModuleEnum.QuickTaskModule:
                        return AppStrings.ExportTaskData;

                    case ModuleEnum.TeamTaskModule:
                        return AppStrings.ExportTaskData;

                    case ModuleEnum.DistributedTaskModule:
                        return AppStrings.ExportTaskData;

                    case ModuleEnum.CorporateTaskModule:
                        return AppStrings.ExportTaskData;

                    case ModuleEnum.ValidationTaskModule:
                        return AppStrings.ExportResult;

                    case ModuleEnum.KnowledgeBaseModule:
                        return AppStrings.ExportKnowledgeBase;

                    case ModuleEnum.RecurringTasksModule:
                        return AppStrings.ExportTaskData;

                    case ModuleEnum.StoreVisitModule:
                        return AppStrings.ExportStoreVisitResults;

                    default:
                        return AppStrings.Export;
                }
            }
        }

        /// <summary>
        /// True for the five task modules whose details export through
        /// GetDetailsPdfGuidForCurrentTask; validation and knowledge base have their own flags.
        /// </summary>
        public bool IsTaskDetail => _exportData.Module == ModuleEnum.QuickTaskModule ||
                                    _exportData.Module == ModuleEnum.TeamTaskModule ||
                                    _exportData.Module == ModuleEnum.DistributedTaskModule ||
                                    _exportData.Module == ModuleEnum.CorporateTaskModule ||
                                    _exportData.Module == ModuleEnum.RecurringTasksModule;

        public bool IsKnowledgeBase => _exportData.Module == ModuleEnum.KnowledgeBaseModule;

        public bool IsValidationTask => _exportData.Module == ModuleEnum.ValidationTaskModule;

        /// <summary>
        /// The survey option depends on a form id being set, while the results option below depends
        /// on a non-empty response guid.
        /// </summary>
        public bool IsValidationSurveyVisible => _exportData.Module == ModuleEnum.ValidationTaskModule && _exportData.CustomFormId != null;

        public bool IsValidationSurveyResultsVisible => _exportData.Module == ModuleEnum.ValidationTaskModule && !string.IsNullOrEmpty(_exportData.CustomFormResponseGuid);

        public bool IsStoreVisitResults => _exportData.Module == ModuleEnum.StoreVisitModule;

        /// <summary>
        /// Both store visit options need the module to match and their own key: a response guid for
        /// survey results, a StoreVisitId for the full report.
        /// </summary>
        public bool IsStoreVisitSurveyResultsVisible => IsStoreVisitResults && !string.IsNullOrEmpty(_exportData.CustomFormResponseGuid);

        public bool IsStoreVisitFullReportVisible => IsStoreVisitResults && !string.IsNullOrEmpty(_exportData.StoreVisitId);

        public bool IsDistributedTask => _exportData.Module == ModuleEnum.DistributedTaskModule;

        /// <summary>
        /// For a completed distributed task with a response guid, the results are combined into the
        /// task-detail PDF (see the flag passed at 495) rather than offered separately.
        /// </summary>
        public bool IsDistributedTaskCompleted => IsDistributedTask && _exportData.IsTaskCompleted;

        public bool IsDistributedTaskResultsCombined => IsDistributedTaskCompleted && !string.IsNullOrEmpty(_exportData.CustomFormResponseGuid);

        /// <summary>
        /// These two flags do not check the module, so for any task that is not a completed
        /// distributed one they depend only on their guid. Example: an open distributed task with
        /// both guids shows both options, and IsDistributedTaskResultsCombined is false.
        /// </summary>
        public bool IsDistributedSurveyVisible => !IsDistributedTaskCompleted && !string.IsNullOrEmpty(_exportData.CustomFormGuid);

        public bool IsDistributedSurveyResultsVisible => !IsDistributedTaskCompleted && !string.IsNullOrEmpty(_exportData.CustomFormResponseGuid);

        /// <summary>
        /// Label is the form name followed by the lowercased resource string in parentheses; a null
        /// form name leaves only the parenthesised part.
        /// </summary>
        public string DistributedSurveyQuestions => _exportData.CustomFormName + " (" + AppStrings.QuestionsOnly.ToLower() + ")";

        public string DistributedSurveyResults => _exportData.CustomFormName + " (" + AppStrings.Results.ToLower() + ")";

        /// <summary>
        /// A null list makes the lifted comparison false, so the option is hidden for both null and
        /// empty lists.
        /// </summary>
        public bool IsDistributedAttachmentVisible => _exportData.Module == ModuleEnum.DistributedTaskModule && _exportData.FileUploadList?.Count > 0;

        public bool IsDistributedSubtasksVisible => _exportData.Module == ModuleEnum.DistributedTaskModule && ExportData?.Subtasks?.Count > 0;

        /// <summary>
        /// Seven modules can show attachments; store visits are excluded whatever their Attachments
        /// hold.
        /// </summary>
        public bool IsAttachmentsVisible => (_exportData.Module == ModuleEnum.QuickTaskModule ||
                                             _exportData.Module == ModuleEnum.TeamTaskModule ||
                                             _exportData.Module == ModuleEnum.DistributedTaskModule ||
                                             _exportData.Module == ModuleEnum.CorporateTaskModule ||
                                             _exportData.Module == ModuleEnum.RecurringTasksModule ||
                                             _exportData.Module == ModuleEnum.ValidationTaskModule ||
                                             _exportData.Module == ModuleEnum.KnowledgeBaseModule) && ExportData?.Attachments?.Count > 0;

        /// <summary>
        /// Knowledge base articles get their own caption; every other module, including unlisted
        /// ones, uses the task caption.
        /// </summary>
        public string AttachmentsViewTitle
        {
            get
            {
                if (_exportData == null)
                {
                    return AppStrings.Attachments;
                }

                if (_exportData.Module == ModuleEnum.KnowledgeBaseModule)
                {
                    return AppStrings.ArticleAttachments;
                }

                return AppStrings.TaskAttachments;
            }
        }

        /// <summary>
        /// Defaults to true and is changed only through this setter; nothing in this class sets it.
        /// </summary>
        public bool IsAttachmentsViewTitleVisible
        {
            get => _isAttachmentsViewTitleVisible;
            set
            {
                _isAttachmentsViewTitleVisible = value;
                OnPropertyChanged(nameof(IsAttachmentsViewTitleVisible));
            }
        }

        private bool _isEmptyData;
        /// <summary>
        /// Raises its own change notification only; this class never assigns it.
        /// </summary>
        public bool IsEmptyData
        {
            get => _isEmptyData;
            set
            {
                _isEmptyData = value;
                OnPropertyChanged(nameof(IsEmptyData));
            }
        }

        #endregion

        #region -- Commands --

        /// <summary>
        /// Each command wraps one of the private methods below and is bound by the view; the getter
        /// constructs a new command object on each read.
        /// </summary>
        public ICommand GetTaskDetailContentCommand => new LockedCommand(GetTaskDetailContent);

        public ICommand GetArticleContentCommand => new LockedCommand(GetArticleContent);

        public ICommand GetValidationSurveyResultsContentCommand => new LockedCommand(GetValidationSurveyResultsContent);

        public ICommand GetStoreVisitSurveyResultsContentCommand => new LockedCommand(GetStoreVisitSurveyResultsContent);

        public ICommand GetStoreVisitFullReportContentCommand => new LockedCommand(GetStoreVisitFullReportContent);

        public ICommand GetDistributedSurveyQuestionsContentCommand => new LockedCommand(GetDistributedSurveyQuestionsContent);

        public ICommand GetDistributedSurveyResultsContentCommand => new LockedCommand(GetDistributedSurveyResultsContent);

        public ICommand GetSubtaskContentCommand => new LockedCommand(GetSubtaskContent);

        public ICommand GetAttachmentCommand => new LockedCommand(GetAttachment);

        public ICommand GetFileUploadCommand => new LockedCommand(GetFileUpload);

        #endregion

        #region -- Constructors --

        public ExportOptionsViewModel()
        {
            // Nothing is saved here: each option opens its own preview.
            IsSaveBtnVisible = false;
        }

        #endregion

        #region -- Overrides --

        /// <summary>
        /// The base initialization runs first, then the data is taken from the navigation
        /// parameter; an object of any other type becomes null through the as cast.
        /// </summary>
        public override void Initialize(object navigationData = null)
        {
            base.Initialize(navigationData);

            ExportData = navigationData as ExportData;
            UpdateAttachment();
        }

        #endregion

        #region -- Private methods --

        /// <summary>
        /// Non-image items get a gray icon for their extension as Source, while images keep the
        /// Source they arrived with. GetAttachment and GetFileUpload skip items whose Source is
        /// null, so this step lets non-image files be opened.
        /// </summary>
        private void UpdateAttachment()
        {
            if (ExportData?.Attachments?.Count > 0)
            {
                foreach (var attachment in ExportData.Attachments)
                {
                    if (!attachment.IsImage)
                    {
                        attachment.Source = AttachmentHelper.GetIconGrayForExt(attachment.FileExtension);
                    }
                }
            }

            // Only a null check is needed here; an empty list simply runs the loop zero times.
            if (ExportData?.FileUploadList != null)
            {
                foreach (var fileItem in ExportData.FileUploadList)
                {
                    if (!fileItem.IsImage)
                    {
                        fileItem.Source = AttachmentHelper.GetIconGrayForExt(fileItem.FileExtension);
                    }
                }
            }
        }

        /// <summary>
        /// IsBusy is cleared in finally, so the busy state ends on success and on failure alike. An
        /// exception is written to the console as its stack trace and otherwise swallowed, so no
        /// preview opens and the caller sees no error.
        /// </summary>
        private async Task GetTaskDetailContent()
        {
            try
            {
                IsBusy = true;

                var guid = await GetDetailsPdfGuidForCurrentTask();
                await OpenPreviewScreen(guid);

                return;
            }
            catch (Exception e)
            {
                Console.WriteLine(e.StackTrace);
                return;
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Uses the same module switch as task details, so for a knowledge base record this reaches
        /// GetKnowledgeBasePdfGuid.
        /// </summary>
        private async Task GetArticleContent()
        {
            try
            {
                IsBusy = true;

                var guid = await GetDetailsPdfGuidForCurrentTask();
                await OpenPreviewScreen(guid);

                return;
            }
            catch (Exception e)
            {
                Console.WriteLine(e.StackTrace);
                return;
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// The full report is keyed by StoreVisitId, the same value that
        /// IsStoreVisitFullReportVisible requires.
        /// </summary>
        private async Task GetStoreVisitFullReportContent()
        {
            try
            {
                IsBusy = true;

                var guid = await ExportModule.GetStoreVisitPdfGuid(ExportData.StoreVisitId);
                await OpenPreviewScreen(guid);

                return;
            }
            catch (Exception e)
            {
                Console.WriteLine(e.StackTrace);
                return;
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Store visit, validation and distributed survey results all request the same response PDF
        /// by CustomFormResponseGuid and differ only in which visibility flag exposes them.
        /// </summary>
        private async Task GetStoreVisitSurveyResultsContent()
        {
            try
            {
                IsBusy = true;

                var guid = await ExportModule.GetCustomFormResponsePdfGuid(ExportData.CustomFormResponseGuid);
                await OpenPreviewScreen(guid);

                return;
            }
            catch (Exception e)
            {
                Console.WriteLine(e.StackTrace);
                return;
            }
            finally
            {
                IsBusy = false;
            }
        }

        private async Task GetValidationSurveyResultsContent()
        {
            try
            {
                IsBusy = true;

                var guid = await ExportModule.GetCustomFormResponsePdfGuid(ExportData.CustomFormResponseGuid);
                await OpenPreviewScreen(guid);

                return;
            }
            catch (Exception e)
            {
                Console.WriteLine(e.StackTrace);
                return;
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Questions are exported by the form guid, not the response guid, so they are available
        /// before any response exists.
        /// </summary>
        private async Task GetDistributedSurveyQuestionsContent()
        {
            try
            {
                IsBusy = true;

                var guid = await ExportModule.GetCustomFormQuestionsPdfGuid(ExportData.CustomFormGuid);
                await OpenPreviewScreen(guid);

                return;
            }
            catch (Exception e)
            {
                Console.WriteLine(e.StackTrace);
                return;
            }
            finally
            {
                IsBusy = false;
            }
        }

        private async Task GetDistributedSurveyResultsContent()
        {
            try
            {
                IsBusy = true;

                var guid = await ExportModule.GetCustomFormResponsePdfGuid(ExportData.CustomFormResponseGuid);
                await OpenPreviewScreen(guid);

                return;
            }
            catch (Exception e)
            {
                Console.WriteLine(e.StackTrace);
                return;
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Exactly one file opens straight in the preview, unless it has no Source. Any other case
        /// goes to the read-only list modal, including a null list, where null == 1 is false.
        /// Example: two files open the modal with owner cleared, editing off and the add button
        /// disabled.
        /// </summary>
        private async Task GetFileUpload()
        {
            if (ExportData.FileUploadList?.Count == 1)
            {
                var file = ExportData.FileUploadList.FirstOrDefault();
                if (file?.Source == null)
                {
                    return;
                }

                await AttachmentHelper.OpenPreview(file);
            }
            else
            {
                // The list is passed as navigation data, and the callback locks the modal against
                // changes before it is shown.
                await NavigationService.OpenModalAsync<FileUploadViewModel>(ExportData.FileUploadList, initVm =>
                {
                    initVm.Owner = null;
                    initVm.IsEditable = false;
                    initVm.AddButtonEnabled = false;
                });
            }
        }

        /// <summary>
        /// The parameter comes from the command binding; anything other than a SubtaskVm is
        /// ignored. The PDF is keyed by both the parent task Id and the subtask Id.
        /// </summary>
        private async Task GetSubtaskContent(object param)
        {
            if (!(param is SubtaskVm subtask))
            {
                return;
            }

            try
            {
                IsBusy = true;

                var guid = await ExportModule.GetSubtaskInDistributedTaskPdfGuid(ExportData.Id, subtask.Id);
                await OpenPreviewScreen(guid);

                return;
            }
            catch (Exception e)
            {
                Console.WriteLine(e.StackTrace);
                return;
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Same Source rule as in GetFileUpload: an attachment without a Source is not opened.
        /// </summary>
        private async Task GetAttachment(object param)
        {
            if (!(param is AttachmentVm attachment) || attachment.Source == null)
            {
                return;
            }

            await AttachmentHelper.OpenPreview(attachment);
        }

        /// <summary>
        /// Null name or url become empty strings; the callers here pass only the guid.
        /// </summary>
        private ExportFileInfo GetFileInfo(string guid, string fileName = null, string fileUrl = null)
        {
            return new ExportFileInfo
            {
                Guid = guid,
                FileName = fileName ?? string.Empty,
                FileUrl = fileUrl ?? string.Empty
            };
        }

        /// <summary>
        /// Picks the detail export call for the module. It returns an empty string for null data,
        /// null when the call fails or returns nothing, and otherwise the guid. OpenPreviewScreen
        /// treats null and empty alike.
        /// </summary>
        private async Task<string> GetDetailsPdfGuidForCurrentTask()
        {
            try
            {
                if (_exportData == null)
                {
                    return string.Empty;
                }

                string guid = string.Empty;
                switch (_exportData.Module)
                {
                    case ModuleEnum.QuickTaskModule:
                        guid = await ExportModule.GetQuickTaskDetailPdfGuid(ExportData.Id);
                        break;

                    case ModuleEnum.TeamTaskModule:
                        guid = await ExportModule.GetQuickTeamTaskDetilPdfGuid(ExportData.Id);
                        break;

                    case ModuleEnum.DistributedTaskModule:
                        // The combined flag makes the distributed task PDF include survey results
                        // when the task is completed and has a response.
                        guid = await ExportModule.GetDistributdTaskDetailsPdfGuid(ExportData.Id, IsDistributedTaskResultsCombined);
                        break;

                    case ModuleEnum.CorporateTaskModule:
                        guid = await ExportModule.GetCorporateTaskDetailsPdfGuid(ExportData.Id);
                        break;

                    case ModuleEnum.RecurringTasksModule:
                        guid = await ExportModule.GetRecurrentTaskDetailsPdfGuid(ExportData.Id);
                        break;

                    // Validation and knowledge base records share the same export call, keyed by
                    // ExportData.Id.
                    case ModuleEnum.ValidationTaskModule:
                    case ModuleEnum.KnowledgeBaseModule:
                        guid = await ExportModule.GetKnowledgeBasePdfGuid(ExportData.Id);
                        break;

                    default:
                        return AppStrings.Export;
                }

                // An empty result from the module is turned into null, matching the null returned
                // on exceptions.
                if (string.IsNullOrEmpty(guid))
                {
                    return null;
                }

                return guid;
            }
            catch (Exception e)
            {
                Console.WriteLine(e.StackTrace);
                return null;
            }
        }

        /// <summary>
        /// Opens the preview only for a non-empty guid; the preview view model is configured with
        /// IsModalMode set to false before it is shown.
        /// </summary>
        private async Task OpenPreviewScreen(string guid)
        {
            if (!string.IsNullOrEmpty(guid))
            {
                await NavigationService.OpenModalAsync<PdfPreviewViewModel>(GetFileInfo(guid), vm =>
                {
                    vm.IsModalMode = false;
                });
            }
        }

        #endregion
    }
}
