/*
 * Shows the summary of a validation task: its sub-tasks, its attachments and links to more detail.
 * Initialize stores the task id string, and the caller must also fill the public TaskData field.
 * LoadData then fetches the validation distribution, copies sub-task titles from TaskData and
 * publishes SubTasks on the main thread. It then subscribes once to the attachment list keyed by
 * the task's UniqueGuid and synchronizes the attachments. OnAttachmentsChanged prepares the
 * incoming attachments and merges them into AttachmentList. The commands open an attachment
 * preview, the full task details or a read-only subtask view.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Splat;
using ZennoVex.Extensions;
using ZennoVex.Helpers;
using ZennoVex.Models.Common;
using ZennoVex.Models.Tasks.ValidationTasks;
using ZennoVex.Resources;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Services.App.Services.Common;
using ZennoVex.Services.App.Services.Tasks;
using ZennoVex.ViewModels.BaseViewModels;
using ZennoVex.ViewModels.Tasks.DistributedTasks.SubtaskDetail;
using ZennoVex.ViewModels.Tasks.ValidationTask.ValidationTaskFullDetails;
using ZennoVex.Models.Tasks.CorporateTasks;
using Xamarin.Forms;

namespace ZennoVex.ViewModels.Tasks.ValidationTask.ValidationTaskMore
{
    public partial class ValidationTaskMoreViewModel : CachingBaseViewModel
    {
        /// <summary>
        /// Both services are resolved from the Splat locator on every access instead of being
        /// stored.
        /// </summary>
        private IValidationTaskService ValidationTaskService => Locator.Current.GetService<IValidationTaskService>();
        private IAttachmentService _attachmentService => Locator.Current.GetService<IAttachmentService>();

        ObservableCollection<ValidationSubTaskVm> _subTasks = new ObservableCollection<ValidationSubTaskVm>();
        public ObservableCollection<ValidationSubTaskVm> SubTasks
        {
            get => _subTasks;
            set
            {
                _subTasks = value;
                // Visibility follows only the assigned collection, where null or empty hides the
                // section. Adding items to the existing collection does not go through this
                // setter.
                IsSubTasksVisible = _subTasks?.Count > 0;
                OnPropertyChanged(nameof(SubTasks));
            }
        }

        CorporateTaskData _taskDetail;
        public CorporateTaskData TaskDetail
        {
            get => _taskDetail;
            set { _taskDetail = value; OnPropertyChanged(nameof(TaskDetail)); }
        }

        bool _isSubTasksVisible;
        public bool IsSubTasksVisible
        {
            get => _isSubTasksVisible;
            set { _isSubTasksVisible = value; OnPropertyChanged(nameof(IsSubTasksVisible)); }
        }

        ObservableCollection<AttachmentVm> _attachmentList = new ObservableCollection<AttachmentVm>();
        public ObservableCollection<AttachmentVm> AttachmentList
        {
            get => _attachmentList;
            set
            {
                _attachmentList = value;
                OnPropertyChanged(nameof(AttachmentList));
            }
        }

        bool _isAttachmentPanelVisible;
        public bool IsAttachmentPanelVisible
        {
            get => _isAttachmentPanelVisible;
            set
            {
                _isAttachmentPanelVisible = value;
                OnPropertyChanged(nameof(IsAttachmentPanelVisible));
            }
        }

        /// <summary>
        /// The caller must fill this public field before LoadData runs, because LoadData treats a
        /// null value as an error and closes the page.
        /// </summary>
        public Services.App.Models.Tasks.ValidationTask TaskData;

        /// <summary>
        /// Each get builds a new LockedCommand, so a binding keeps whichever instance it read.
        /// </summary>
        public ICommand OpenFullTaskDetailsCommand => new LockedCommand(OpenFullTaskDetailsPage);
        public ICommand OpenAttachmentCommand => new LockedCommand(OpenAttachment);
        public ICommand OpenSubtaskCommand => new LockedCommand(OpenSubtask);

        bool _isAttachmentsSubscribed;
        string _taskId;
        public ValidationTaskMoreViewModel() => BackPageTitle = AppStrings.Summary;

        public override void Initialize(object navigationData = null)
        {
            base.Initialize(navigationData);

            // This is reset on every Initialize so that the next LoadData subscribes again.
            // Navigation data that is not a string leaves _taskId as it was.
            _isAttachmentsSubscribed = false;
            IsDataAvailable = true;
            if (navigationData is string taskId)
            {
                _taskId = taskId;
            }
        }

        public override async Task LoadData()
        {
            await base.LoadData();

            try
            {
                IsLoading = true;

                // The distribution is fetched before TaskData is checked, so a missing TaskData
                // still costs one service call.
                var taskResponse = await ValidationTaskService.GetValidationDistribution(_taskId);

                // The early return still passes through finally, which clears IsLoading.
                if (taskResponse == null || TaskData == null)
                {
                    StringHelper.ToToast(AppStrings.Error);
                    await NavigationService.CloseAsync(this);
                    return;
                }

                var validationDistribution = Mapper.Map<Services.App.Models.Tasks.ValidationDistribution, ValidationDistributionVm>(taskResponse);

                TaskDetail = new CorporateTaskData(TaskData);

                // Distribution sub-tasks take their titles from TaskData.SubTasks, matched by Id.
                // Items with no match keep the title they were mapped with.
                if (validationDistribution.SubTasksItems?.Count > 0)
                {
                    if (TaskData.SubTasks?.Count > 0)
                    {
                        foreach (var subtaskItem in validationDistribution.SubTasksItems)
                        {
                            var subtask = TaskData.SubTasks.FirstOrDefault(x => x.Id == subtaskItem.Id);
                            if (subtask != null)
                            {
                                subtaskItem.Title = subtask.Title;
                            }
                        }
                    }
                }

                // SubTasks is replaced on the main thread and only when items exist, so an empty
                // result leaves the previous collection in place.
                Device.BeginInvokeOnMainThread(() =>
                {
                    if (validationDistribution.SubTasksItems?.Count > 0)
                    {
                        SubTasks = new ObservableCollection<ValidationSubTaskVm>(validationDistribution.SubTasksItems);
                    }
                });

                // The subscription is made at most once per Initialize, and only when the task has
                // a UniqueGuid. That guid selects attachments by owning entity, and
                // OnAttachmentsChanged is the callback for the subscribed list.
                if (!_isAttachmentsSubscribed)
                {
                    if (!string.IsNullOrWhiteSpace(TaskData?.UniqueGuid))
                    {
                        SubscribeOnList<Services.App.Models.Common.Attachment, AttachmentVm>(
                            _attachmentService,
                            OnAttachmentsChanged,
                            TaskData.UniqueGuid,
                            _attachmentService.AttachmentsByOwningEntityId
                        );
                        _isAttachmentsSubscribed = true;
                    }
                }

                if (!string.IsNullOrWhiteSpace(TaskData?.UniqueGuid))
                {
                    // The sync runs on every LoadData, whether or not a subscription was just
                    // made.
                    await _attachmentService.SynchronizeAllAsync(AttachmentType.CorporateTask, TaskData.UniqueGuid);
                }

            }
            catch (Exception e)
            {
                // Any failure is tracked and then swallowed, so the page stays open with whatever
                // was already set.
                e.TrackError();
            }
            finally
            {
                IsLoading = false;
            }
        }
        /// <summary>
        /// Non-image attachments get a white icon chosen by file extension, and the list is sorted
        /// by DisplayName. It is then merged into AttachmentList on the main thread, and panel
        /// visibility follows the merged count. An empty list skips the loop and the sort but is
        /// still merged.
        /// </summary>
        void OnAttachmentsChanged(IList<AttachmentVm> attachments)
        {
            if (attachments.Count > 0)
            {
                foreach (AttachmentVm attachment in attachments)
                {
                    if (!attachment.IsImage)
                    {
                        attachment.Source = AttachmentHelper.GetIconWhiteForExt(attachment.FileExtension);
                    }
                }

                attachments = attachments.OrderBy(x => x.DisplayName).ToList();
            }

            Device.BeginInvokeOnMainThread(() =>
            {
                AttachmentList = AttachmentList.Merge(attachments);
                IsAttachmentPanelVisible = AttachmentList.Count > 0;
            });
        }

        /// <summary>
        /// Parameters that are not an AttachmentVm are ignored.
        /// </summary>
        async Task OpenAttachment(object param)
        {
            if (param is AttachmentVm attachment)
            {
                await AttachmentHelper.OpenPreview(attachment);
            }
        }

        /// <summary>
        /// TaskData is passed as the navigation data, and
        /// ValidationTaskFullDetailsViewModel.Initialize casts it back to a ValidationTask.
        /// </summary>
        async Task OpenFullTaskDetailsPage()
        {
            if (null == TaskData)
                return;

            await NavigationService.OpenModalAsync<ValidationTaskFullDetailsViewModel>(TaskData);
        }

        /// <summary>
        /// Opens the subtask detail as read-only and corporate, identified by the parent task Id
        /// and the subtask Id. Nothing happens without a ValidationSubTaskVm parameter or TaskData.
        /// </summary>
        async Task OpenSubtask(object param)
        {
            if (!(param is ValidationSubTaskVm subtask) || null == TaskData)
                return;

            await NavigationService.OpenModalAsync<SubtaskDetailViewModel>(new SubtaskIntentBundle
            {
                TaskId = TaskData.Id,
                SubtaskId = subtask.Id,
                IsCorporate = true,
                IsReadOnly = true
            });
        }

    }
}
