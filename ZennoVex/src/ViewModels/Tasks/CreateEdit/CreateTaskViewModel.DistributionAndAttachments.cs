/*
 * Backs the distribution, notification, assignee and attachment parts of the task create/edit
 * screen. Most actions open a selector popup through NavigationService, and its close callback
 * writes the chosen value into CorporateTask and raises property changes for bound state such as
 * SaveBtnColor. Attachments live in Images as CarouselImageData: new files are uploaded at once
 * through PrepareAttachment, and removed or replaced ones are queued in _imagesToDelete until
 * AddAttachments sends the additions and deletions to AttachmentService. While the assignee popup
 * is open, a count subscription on UserService refreshes its list, and AddAssignees ends that
 * subscription.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using AutoMapper;
using Plugin.Permissions.Abstractions;
using Syncfusion.DataSource.Extensions;
using ZennoVex.Controls.PhotoCarouselView;
using ZennoVex.Extensions;
using ZennoVex.Helpers;
using ZennoVex.Models.Common;
using ZennoVex.Models.Tasks.CorporateTasks;
using ZennoVex.Providers;
using ZennoVex.Resources;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Services.App.Models.UserProfile;
using ZennoVex.Services.App.Services.Common;
using ZennoVex.Services.App.Subscriptions;
using ZennoVex.Services.Data.DataSet;
using ZennoVex.ViewModels.BaseViewModels;
using ZennoVex.ViewModels.ImageEditor;
using Xamarin.Essentials;
using Xamarin.Forms;
using ToastNotifier = ZennoVex.Providers.ToastNotifier;

namespace ZennoVex.ViewModels.Tasks.CreateEdit
{
    public partial class CreateTaskViewModel : CachingBaseViewModel
    {
        #region Distribution

        /// <summary>
        /// Runs when the department selector closes. It replaces the departments only if every
        /// selected item is a DistributionDepartmentVm with a non-empty Id, and then tries to
        /// assign the one role that all of them share at the task's level. An empty list passes
        /// All, gives an empty collection, finds no common role and clears AssignedRole. Any entry
        /// without an Id resets the list to the single _emptyDepartment placeholder.
        /// </summary>
        private void OnDistributionDepartmentSelected(object item)
        {
            if (item is List<Popups.Selectors.Models.INameDataVm> selectedDepartments)
            {
                if (selectedDepartments.All(x => !string.IsNullOrEmpty((x as DistributionDepartmentVm)?.Id)))
                {
                    CorporateTask.DistributionDepartments =
                        new ObservableCollection<DistributionDepartmentVm>(
                            selectedDepartments.OfType<DistributionDepartmentVm>());

                    // Each department gives one list of role ids for the task's level, sorted by
                    // role name. Distinct in FindCommonRole keeps first-seen order, so the chosen
                    // common role is the first by name in the first department. Example: A has
                    // Cashier(5) and Manager(3), B has Manager(3) and Clerk(7), giving lists [5,3]
                    // and [7,3], so role 3 is picked.
                    var roleLists = CorporateTask.DistributionDepartments.Select(x => x.Roles
                        .Where(r => r.LevelId == _corporateTask.Level.Id)
                        .OrderBy(r => r.Name).Select(r => r.Id).ToList()).ToList();

                    // FirstOrDefault returns 0 when there is no shared role, and 0 leads to the
                    // else branch that clears the assignment.
                    var commonRoleId = FindCommonRole(roleLists).FirstOrDefault();

                    if (commonRoleId > 0)
                    {
                        // The same role can appear in several departments, so the first RoleVm
                        // with the matching id is taken and then mapped to RoleLevelVm for
                        // OnRoleSelected.
                        var selectedRoleToAssign = CorporateTask.DistributionDepartments.SelectMany(x => x.Roles)
                            .FirstOrDefault(x => commonRoleId == x.Id);

                        OnRoleSelected(Mapper.Map<RoleVm, RoleLevelVm>(selectedRoleToAssign));
                    }
                    else
                    {
                        CorporateTask.AssignedRole = null;
                        OnPropertyChanged(nameof(SaveBtnColor));
                    }
                }
                else
                {
                    CorporateTask.DistributionDepartments =
                        new ObservableCollection<DistributionDepartmentVm> { _emptyDepartment };
                }
            }

            // Raised on every call, even when the item is not a list and nothing changed.
            OnPropertyChanged(nameof(IsDepartmentAddMoreEnabled));
        }

        /// <summary>
        /// Returns the items found in every list, in first-seen order. Example:
        /// [[1,2,3],[3,2],[2,3,9]] flattens to distinct [1,2,3,9], and only 2 and 3 are in all
        /// three lists, so the result is [2,3]. With no lists at all, the result is empty.
        /// </summary>
        private List<T> FindCommonRole<T>(IEnumerable<List<T>> Lists)
        {
            // The source is materialised once because the inner All enumerates it again for every
            // candidate item.
            var enumerable = Lists as List<T>[] ?? Lists.ToArray();
            return enumerable.SelectMany(x => x).Distinct().Where(item => enumerable.All(x => x.Contains(item)))
                .ToList();
        }

        private async Task SelectDepartment()
        {
            // With settings deactivated, a recurring task's department cannot be changed, and no
            // popup opens.
            if (IsSettingsDeactivated && IsRecurringTask)
            {
                return;
            }

            // Opens a single-choice selector whose items come from SynchronizeDepartments, with an
            // extra CorporateDepartmentVm named None passed to the provider. The chosen item goes
            // to OnDepartmentSelected.
            await NavigationService.OpenModalAsync<Popups.Selectors.CommonItemSelectorViewModel>(
                new Popups.Selectors.DataProvider.SimpleLocalSearchDataProvider(
                    new Popups.Selectors.DataProvider.LoadData(async args => { return await SynchronizeDepartments(); }
                    ), new CorporateDepartmentVm() { Name = AppStrings.None }),
                initVm =>
                {
                    initVm.AllowOfflineExecution = true;
                    initVm.BarTitle = AppStrings.ChooseDepartment;
                    initVm.OnCloseCallback = OnDepartmentSelected;
                    initVm.EmptyListPlaceholder = AppStrings.NoDepartments;
                    initVm.SubscribeSelector<CorporateDepartment, CorporateDepartmentVm>(CorporateDepartmentService);
                });
        }

        private async Task<IList<CorporateDepartmentVm>> SynchronizeDepartments()
        {
            // Synchronises all departments through the service, then maps the resulting entities
            // to view models for the selector.
            return Mapper.Map<IList<CorporateDepartment>, IList<CorporateDepartmentVm>>(
                await CorporateDepartmentService.SynchronizeAll(true));
        }
        #endregion

        #region Distribution BottomToTop
        /// <summary>
        /// Sets the scope and hides the distribute-to popup. For Individual, the current
        /// AssignedRole is also pushed down to subtasks. Both accessibility properties are raised
        /// so the two options re-read their state.
        /// </summary>
        private void SelectDistributionType(DistributionTypeVm type)
        {
            CorporateTask.DistributionScope = type;
            IsDistributeToPopupVisible = false;

            if (type == DistributionTypeVm.Individual)
            {
                SetSubTasksRole(CorporateTask.AssignedRole);
            }

            OnPropertyChanged(nameof(AccessibilityDistributeLocation));
            OnPropertyChanged(nameof(AccessibilityDistributeIndividual));
        }

        /// <summary>
        /// A param that is not an int leaves MainTaskWorkEffort unchanged, but UpdateTimeEffort
        /// still runs.
        /// </summary>
        private void OnEstimatedWorkEffortSelected(object param)
        {
            if (param is int selectedTime)
            {
                MainTaskWorkEffort = selectedTime;
            }

            UpdateTimeEffort();
        }

        private void OnTaskCategorySelected(object item)
        {
            // Each of these selection handlers ignores a null or mistyped item and keeps the
            // previous value.
            if (item is TaskCategoryVm category)
            {
                CorporateTask.Type = category;
            }
        }

        private void OnOwnerSelected(object item)
        {
            if (item is UserVm owner)
            {
                CorporateTask.Owner = owner;
            }
        }

        private void OnCreatedOnLocationSelected(object item)
        {
            if (item is LocationVm location)
            {
                CorporateTask.Location = location;
            }
        }

        private void OnDepartmentSelected(object item)
        {
            // The None entry offered by SelectDepartment is itself a CorporateDepartmentVm, so
            // picking it is stored like any real department.
            if (item is CorporateDepartmentVm department)
            {
                CorporateTask.CorporateDepartment = department;
            }
        }
        #endregion

        #region NotifyExpanded

        private void ToggleNudgeDaysDialog()
        {
            IsNudgePickerShouldBeVisible = !IsNudgePickerShouldBeVisible;
        }

        /// <summary>
        /// Rebuilds the notification list. When settings are active, it loads the profile's
        /// quick-task or distributed-task defaults, sorted by GetOrder; otherwise the task's
        /// existing notifications are kept. Recurring tasks then lose the overdue and auto-nudge
        /// entries. After that, the distribution and auto-nudge items are cached, and the
        /// deactivated flag is copied onto every entry.
        /// </summary>
        public void SetupNotifications()
        {
            IsNotifyExpanded = false;

            if (!IsSettingsDeactivated)
            {
                IList<UserNotification> notifications = IsTaskToUser
                    ? UserProfileService.Settings.GetQuickTaskNotifications()
                    : UserProfileService.Settings.GetDistributedTaskNotifications();

                ObservableCollection<UserNotificationVm> set =
                    new ObservableCollection<UserNotificationVm>(
                        Mapper.Map<IList<UserNotification>, IList<UserNotificationVm>>(notifications)
                            .OrderBy(x => x.NotificationType.GetOrder())
                            .ToList());

                CorporateTask.Notifications = set;
            }

            if (IsRecurringTask)
            {
                // Overdue and auto-nudge notifications are removed for recurring tasks. Because of
                // this, AutoNudgeNotificationVm below is always null for such tasks.
                var taskOverdueNotifyItem =
                    CorporateTask.Notifications.FirstOrDefault(x =>
                        x.NotificationType == NotificationTypeVm.NotifyTaskIsOverdue);
                if (taskOverdueNotifyItem != null)
                {
                    CorporateTask.Notifications.Remove(taskOverdueNotifyItem);
                }

                var autoNudgeNotifyItem =
                    CorporateTask.Notifications.FirstOrDefault(
                        x => x.NotificationType == NotificationTypeVm.AutoNudge);
                if (autoNudgeNotifyItem != null)
                {
                    CorporateTask.Notifications.Remove(autoNudgeNotifyItem);
                }
            }

            _notifyOwnerOnDistributionVm = CorporateTask.Notifications.FirstOrDefault(x =>
                x.NotificationType == NotificationTypeVm.NotifyAssigneeOnTaskDistribution);

            // The as cast also gives null when the AutoNudge entry is present but is not an
            // AutoNudgeNotificationVm.
            AutoNudgeNotificationVm = CorporateTask.Notifications.FirstOrDefault(x =>
                x.NotificationType == NotificationTypeVm.AutoNudge) as AutoNudgeNotificationVm;

            if (AutoNudgeNotificationVm != null)
            {
                // The nudge item gets the view model's command, so its picker toggles
                // IsNudgePickerShouldBeVisible here.
                AutoNudgeNotificationVm.OpenNudgePickerCommand = OpenNudgePickerCommand;
            }

            CorporateTask.Notifications.ForEach(x => { x.IsSettingsDeactivated = IsSettingsDeactivated; });

            OnPropertyChanged(nameof(IsAdvancedTaskNotificationsEnabled));

            CanSeeQuickTaskNotifications();
        }
        #endregion

        #region AssignPriority
        private void ShowPriorityPopup()
        {
            IsPriorityPopupVisible = true;
        }
        #endregion

        #region DistributeToTags
        private void ShowDistributeToPopup()
        {
            // When user tags are deactivated, the popup stays hidden.
            if (IsUserTagDeactivated)
            {
                return;
            }
            IsDistributeToPopupVisible = true;
        }
        #endregion

        #region Attachments
        private async Task SynchronizeAttachments()
        {
            // The attachment type follows IsRecurringTask, and the owner is the task's UniqueGuid.
            // PrepareAttachment uses the same pair.
            await AttachmentService.SynchronizeAllAsync(
                IsRecurringTask
                    ? AttachmentType.RecurringTask
                    : AttachmentType.CorporateTask,
                CorporateTask.UniqueGuid
            );
        }

        /// <summary>
        /// Wraps each loaded attachment in a carousel item with export turned off. For non-images,
        /// Source is overwritten with the icon for the file extension. The new Images collection is
        /// assigned on the main thread.
        /// </summary>
        private void OnAttachmentsLoaded(IList<AttachmentVm> attachments)
        {
            List<CarouselImageData> loadedAttachments = new List<CarouselImageData>();

            foreach (var attachment in attachments)
            {
                attachment.IsExportAvailible = false;
                var data = new CarouselImageData
                {
                    Key = attachment.Key,
                    Attachment = attachment,
                    OnTapped = CarouselImageOnTapped
                };

                if (!attachment.IsImage)
                {
                    data.Attachment.Source = AttachmentHelper.GetIconForExt(attachment.FileExtension);
                }

                loadedAttachments.Add(data);
            }

            Device.BeginInvokeOnMainThread(
                () => { Images = new ObservableCollection<CarouselImageData>(loadedAttachments); });

            // While editing, only the first load is kept as _oldAttachments; later loads leave it
            // unchanged.
            if (IsTaskEditing && _oldAttachments == null)
            {
                _oldAttachments = loadedAttachments;
            }
        }

        private async Task AddAttachment()
        {
            // New attachments are refused while the view model is loading.
            if (IsLoading)
            {
                return;
            }

            await MediaHelper.CreateAttachment(OnAttachmentCallback);
        }

        /// <summary>
        /// Adds a placeholder with IsLoading set first, so the carousel shows progress during the
        /// upload. On success the same placeholder is filled in place; on failure it is removed and
        /// a toast is shown. Null data returns with nothing added.
        /// </summary>
        private async void OnAttachmentCallback(byte[] imageData)
        {
            if (imageData == null)
            {
                return;
            }

            var imageForView = new CarouselImageData() { IsLoading = true };
            Images.Add(imageForView);

            // The file is named after the placeholder's ImageId with a .jpg extension.
            var attachmentVm =
                await PrepareAttachment($"{imageForView.ImageId.ToString()}.jpg", imageData);

            if (attachmentVm != null)
            {
                attachmentVm.IsExportAvailible = false;
                imageForView.Key = attachmentVm.Key;
                imageForView.IsLoading = false;
                imageForView.Attachment = attachmentVm;
                imageForView.OnTapped = CarouselImageOnTapped;
            }
            else
            {
                Images.Remove(imageForView);
                AppStrings.PhotoUploadFailed.ToToast(ToastNotifier.ToastType.Error);
            }
        }

        /// <summary>
        /// Taps on items that are still uploading are ignored. An image opens in the editor, using
        /// its Url when one is set and otherwise the local file in Source. Any other file type
        /// opens in a preview.
        /// </summary>
        private async void CarouselImageOnTapped(CarouselImageData carouselImageData)
        {
            if (carouselImageData.IsLoading)
            {
                return;
            }

            if (carouselImageData.Attachment.IsImage)
            {
                var source = string.IsNullOrEmpty(carouselImageData.Attachment.Url)
                    ? ImageSource.FromFile(carouselImageData.Attachment.Source)
                    : carouselImageData.Attachment.Url;

                var imageEditorVm = await NavigationService.OpenModalAsync<ImageEditorViewModel>(source);

                imageEditorVm.OnCloseCallback = async param =>
                {
                    // Any close result that is not a byte array, such as an edit that was not
                    // saved, leaves the attachment untouched.
                    if (!(param is byte[] data))
                    {
                        return;
                    }

                    carouselImageData.IsLoading = true;

                    // A copy of the old attachment is taken before AttachmentReplace overwrites the
                    // same instance's properties, and is queued for deletion once the replacement
                    // succeeds; adding the instance itself would queue the new data instead.
                    var oldAttachment = carouselImageData.Attachment.Copy();

                    if (!await AttachmentReplace(carouselImageData.Attachment, data))
                    {
                        carouselImageData.IsLoading = false;
                        AppStrings.PhotoUploadFailed.ToToast(ToastNotifier.ToastType.Error);
                        return;
                    }

                    // The old copy is queued only after a successful replacement. After a failure
                    // the original stays in place and nothing is queued.
                    _imagesToDelete.Add(oldAttachment);
                    // The attachment was changed in place rather than swapped for a new object, so
                    // these notifications are raised explicitly to make bindings reload it.
                    carouselImageData.OnAllPropertiesChanged();
                    carouselImageData.OnPropertyChanged(nameof(carouselImageData.Attachment));
                    carouselImageData.Attachment.OnPropertyChanged(nameof(AttachmentVm.Source));

                    carouselImageData.Key = carouselImageData.Attachment.Key;
                    carouselImageData.IsLoading = false;
                };
            }
            else
            {
                await AttachmentHelper.OpenPreview(carouselImageData.Attachment);
            }
        }

        /// <summary>
        /// Sends every attachment in Images, when there are any, and then the queued deletions for
        /// the given owner. DeleteAttachments is called even when _imagesToDelete is empty.
        /// </summary>
        private async Task AddAttachments(AttachmentType type, IAttachmentsOwner owner)
        {
            if (Images.Count > 0)
            {
                await AttachmentService.AddAttachments(
                    type,
                    owner,
                    Mapper.Map<IEnumerable<AttachmentVm>, Attachment[]>(Images.Select(image => image.Attachment)),
                    replace: false);
            }

            await AttachmentService.DeleteAttachments(
                type,
                owner,
                Mapper.Map<IEnumerable<AttachmentVm>, Attachment[]>(_imagesToDelete),
                replace: false);
        }

        private async Task ImageDelete(object param)
        {
            Guid imgId;
            try
            {
                // A null param throws inside the try, and like any text that is not a Guid, it
                // returns silently.
                imgId = Guid.Parse(param.ToString());
            }
            catch
            {
                return;
            }

            var confirm = await UserDialogs.Instance.ConfirmAsync(AppStrings.ByPressingYesYouWillRemovePhoto,
                AppStrings.AreYouSure, AppStrings.OK, AppStrings.Cancel);

            if (confirm)
            {
                // SingleOrDefault expects ImageIds to be unique and throws if two carousel items
                // share one.
                var data = Images.SingleOrDefault(x => x.ImageId == imgId);
                if (data == null)
                {
                    return;
                }

                Images.Remove(data);

                // Removal from the carousel only queues the attachment. It is deleted when
                // AddAttachments runs.
                _imagesToDelete.Add(data.Attachment);
            }
        }

        /// <summary>
        /// Uploads the bytes under the task's type and UniqueGuid, then maps the returned
        /// Attachment to a view model.
        /// </summary>
        private async Task<AttachmentVm> PrepareAttachment(string imageName, byte[] imageData)
        {
            var uniqueGuid = CorporateTask.UniqueGuid;
            var attachmentDto = await AttachmentService.PrepareAttachment(
                IsRecurringTask ? AttachmentType.RecurringTask : AttachmentType.CorporateTask, imageName, imageData,
                uniqueGuid);

            return Mapper.Map<Attachment, AttachmentVm>(attachmentDto);
        }

        private async Task<bool> AttachmentReplace(AttachmentVm attachment, byte[] imageData)
        {
            // The FFImageLoading cache entry for the old Source is invalidated, so the edited
            // image is not served from a stale cache.
            await FFImageLoading.ImageService.Instance.InvalidateCacheEntryAsync(
                attachment.Source, FFImageLoading.Cache.CacheType.All);

            // A fresh Guid name is used so the replacement does not share the old file's name.
            var newAttachment = await PrepareAttachment($"{Guid.NewGuid().ToString()}.jpg", imageData);

            // Properties are copied onto the existing instance, so the carousel item keeps its
            // reference. The return value reports whether preparation produced an attachment.
            attachment.CopyPropertiesFrom(newAttachment);
            return newAttachment != null;
        }
        #endregion

        #region UserTag
        private void SetupAssignedUser()
        {
            // When no user is assigned and the current user may receive quick tasks, the current
            // profile becomes the default assignee.
            if (CorporateTask.AssignedUser == null && PermissionService.HasQuickTaskReceiverPermissions())
            {
                CorporateTask.AssignedUser = Mapper.Map<User, UserVm>(UserProfileService.Profile);
            }
        }

        private async Task AssignUserTag(object param)
        {
            // Single-user tasks reopen the selector to swap the assignee; multi-user tasks show
            // the remove popup.
            if (IsSingleUserTask)
            {
                await AssignedUserOpenPopup();
            }
            else
            {
                IsRemoveUserPopupVisible = true;
            }
        }

        private async Task AssignUserRemove()
        {
            // Removing the last assignee reopens the selector right away.
            CorporateTask.AssignedUsers.Remove(SelectedAssignedUser);
            if (CorporateTask.AssignedUsers.Count <= 0)
            {
                await AssignedUserOpenPopup();
            }

            OnPropertyChanged(nameof(SaveBtnColor));
        }

        private void DepartmentRemove()
        {
            // An emptied department list falls back to the _emptyDepartment placeholder, as the
            // invalid-selection branch does.
            CorporateTask.DistributionDepartments.Remove(SelectedDepartment);
            if (CorporateTask.DistributionDepartments.Count <= 0)
            {
                CorporateTask.DistributionDepartments =
                    new ObservableCollection<DistributionDepartmentVm> { _emptyDepartment };
            }

            OnPropertyChanged(nameof(IsDepartmentAddMoreEnabled));
            OnPropertyChanged(nameof(SaveBtnColor));
        }

        private async Task AssignedUserOpenPopup()
        {
            CloseKeyboard();

            // Multi-user tasks get a multi-select popup preloaded with the current AssignedUsers;
            // single-user tasks get a single-choice popup. Both load and search through the
            // methods below.
            if (!IsSingleUserTask)
            {
                await NavigationService.OpenModalAsync<Popups.Selectors.MultipleItemsSelectorViewModel>(
                    new Popups.Selectors.DataProvider.SimpleCustomLocalSearchMultiDataProvider(
                        new Popups.Selectors.DataProvider.LoadData(SynchronizeUsers),
                        new Popups.Selectors.DataProvider.SearchItems(SearchUsers), null,
                        CorporateTask.AssignedUsers), InitUserSelector);
            }
            else
            {
                await NavigationService.OpenModalAsync<Popups.Selectors.CommonItemSelectorViewModel>(
                    new Popups.Selectors.DataProvider.SimpleCustomLocalSearchDataProvider(
                        new Popups.Selectors.DataProvider.LoadData(SynchronizeUsers),
                        new Popups.Selectors.DataProvider.SearchItems(SearchUsers), null), InitUserSelector);
            }
        }

        /// <summary>
        /// The order matters here. Any earlier users subscription is closed before the new popup is
        /// stored and a fresh count listener is attached, so only one listener is active at a time.
        /// It stays active until AddAssignees calls FinalizeUsersListening.
        /// </summary>
        private void InitUserSelector<T>(T initVm)
            where T : Popups.Selectors.CommonItemSelectorViewModel
        {
            initVm.AllowOfflineExecution = true;
            initVm.BarTitle = AppStrings.AssignToTitle;
            initVm.OnCloseCallback = AddAssignees;
            initVm.AlwaysNotifyClose = true;
            initVm.ErrorMessage = AppStrings.AssigneeRequired;
            initVm.EmptyListPlaceholder = AppStrings.NoUsersFound;
            initVm.Subscribed = true;

            FinalizeUsersListening();
            _usersPopupVm = initVm;
            _usersListener = SubscribeOnCount(UserService, OnUsersChanged);
            OnPropertyChanged(nameof(SaveBtnColor));
        }

        private async void OnUsersChanged(int count)
        {
            // Refetches the unfiltered user list and pushes it to the open popup. The
            // null-conditional call covers a popup reference that was never set.
            var users = await FetchUsers();
            _usersPopupVm?.OnDataChanged(users);
        }

        private async Task<IEnumerable<Popups.Selectors.Models.INameDataVm>> SearchUsers(string filter,
            List<Popups.Selectors.Models.INameDataVm> allItems)
        {
            // allItems is not used; filtering is done by passing the filter to UserService through
            // FetchUsers.
            return await FetchUsers(filter);
        }

        private async Task<IEnumerable<Popups.Selectors.Models.INameDataVm>> SynchronizeUsers(params object[] apiCallParams)
        {
            var users = await FetchUsers();
            // _usersPopupVm is used without a null check, so InitUserSelector must have stored the
            // popup before this load runs.
            _usersPopupVm.OnDataChanged(users);
            return users;
        }

        private async Task<IList<UserVm>> FetchUsers(string searchFilter = null)
        {
            // The list is limited to the assignees the user manages, the predefined location (a
            // null id becomes null) and MaxUsers.
            return Mapper.Map<IList<User>, IList<UserVm>>(
                await UserService.GetAllManagedAssignees(PredefinedLocationId?.ToString(), searchFilter,
                    maxUsers: MaxUsers));
        }

        private void FinalizeUsersListening()
        {
            // Can be called more than once; later calls find no listener and do nothing.
            if (_usersListener != null)
            {
                Unsubscribe(UserService, _usersListener);
                _usersListener = null;
            }
        }

        /// <summary>
        /// A collection result replaces all assignees. A single UserVm takes the place of
        /// SelectedAssignedUser at its index. Example: with [A,B,C] and B selected, picking D gives
        /// [A,D,C]. If the selection is not in the list, IndexOf returns -1 and D is inserted
        /// first: [D,A,B,C]. An empty list gets D appended, and a null list stays null.
        /// </summary>
        public void AddAssignees(object param)
        {
            if (param is IEnumerable<Popups.Selectors.Models.INameDataVm> items)
            {
                CorporateTask.AssignedUsers = new ObservableCollection<UserVm>(items.OfType<UserVm>());
            }
            else if (param is UserVm item)
            {
                if (CorporateTask.AssignedUsers?.Count > 0)
                {
                    var index = CorporateTask.AssignedUsers.IndexOf(SelectedAssignedUser);
                    CorporateTask.AssignedUsers.Remove(SelectedAssignedUser);
                    CorporateTask.AssignedUsers.Insert(index >= 0 ? index : 0, item);
                }
                else
                {
                    CorporateTask.AssignedUsers?.Add(item);
                }
            }

            if (IsSingleUserTask)
            {
                SelectedAssignedUser = null;
            }

            OnPropertyChanged(nameof(SaveBtnColor));

            // The user count listener is released on every close, whatever the result was.
            FinalizeUsersListening();
        }
        #endregion

        private void CloseKeyboard()
        {
            // Does nothing when no handler is attached to OnHideKeyboard.
            OnHideKeyboard?.Invoke();
        }
    }
}
