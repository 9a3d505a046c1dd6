/*
 * Backs the screen that builds a new calendar event. LoadData seeds an EventVm with defaults from
 * the user profile: an all-roles entry, the login location, no department and the default
 * priority. Modal selectors and date pickers then change those defaults; their close callbacks
 * replace the collections on EventVm rather than editing them in place. Save maps EventVm to an
 * Event and sends it to the event service. Photos follow one of two paths chosen by the
 * CalendarEventAttachmentType setting: uploaded at once and embedded in the event, or prepared
 * under this screen's UniqueGuid and attached after creation using the returned event Id.
 */
using AutoMapper;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using System.Collections.ObjectModel;
using Acr.UserDialogs;
using Splat;
using ZennoVex.Controls.PhotoCarouselView;
using ZennoVex.Helpers;
using ZennoVex.Models.Common;
using ZennoVex.Models.Events;
using ZennoVex.Models.Tasks;
using ZennoVex.Providers;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Services.App.Models.Events;
using ZennoVex.Services.App.Models.Tasks;
using ZennoVex.Services.App.Models.UserProfile;
using ZennoVex.Services.App.Services.App;
using ZennoVex.Services.App.Services.Common;
using ZennoVex.Services.App.Services.Events;
using ZennoVex.ViewModels.BaseViewModels;
using ZennoVex.ViewModels.Popups.DateSelector;
using ZennoVex.ViewModels.Popups.Selectors;
using ZennoVex.ViewModels.Popups.Selectors.DataProvider;
using ZennoVex.ViewModels.Popups.Selectors.Models;
using ZennoVex.Extensions;
using ZennoVex.Modules.LocationModule;
using ZennoVex.Providers.File;
using ZennoVex.Resources;
using ZennoVex.Services.Api.Models.UserProfiles;
using ZennoVex.ViewModels.ImageEditor;
using ToastNotifier = ZennoVex.Providers.ToastNotifier;

namespace ZennoVex.ViewModels.Calendar.EventCreate
{
    public class EventCreateViewModel : CachingBaseViewModel
    {
        /// <summary>
        /// Each read of these properties asks Splat's Locator again, so the view model keeps no
        /// reference to any service between calls.
        /// </summary>
        private IEventService EventService => Locator.Current.GetService<IEventService>();
        private IAttachmentService AttachmentService => Locator.Current.GetService<IAttachmentService>();
        private IAppService AppService => Locator.Current.GetService<IAppService>();
        private ILocationModule LocationModule => Locator.Current.GetService<ILocationModule>();

        #region Properties

        /// <summary>
        /// Holds the event being built. LoadData fills its defaults, the selector callbacks
        /// overwrite its fields and collections, and Save maps it to the Event sent to the server.
        /// </summary>
        private EventVm _eventVm = new EventVm();

        public EventVm EventVm
        {
            get => _eventVm;
            set
            {
                _eventVm = value;
                OnPropertyChanged(nameof(EventVm));
            }
        }

        /// <summary>
        /// The title is stored on EventVm rather than here. The setter also raises SaveBtnColor so
        /// that bindings on it are read again whenever the title changes.
        /// </summary>
        public string EventTitle
        {
            get => EventVm.Title;
            set
            {
                EventVm.Title = value;
                OnPropertyChanged(nameof(EventTitle));
                OnPropertyChanged(nameof(SaveBtnColor));
            }
        }

        /// <summary>
        /// Start and end both default to today. They stay on this view model and are copied onto
        /// EventVm only inside Save.
        /// </summary>
        private DateTime? _startDate = DateTime.Today;

        /// <summary>
        /// The StartDate setter raises this name too, so the formatted label follows every date
        /// change.
        /// </summary>
        public string StartDateString => StartDate.ToDateTimeFormatOrNoDate();

        public DateTime? StartDate
        {
            get => _startDate;
            set
            {
                _startDate = value;
                OnPropertyChanged(nameof(StartDate));
                OnPropertyChanged(nameof(StartDateString));
            }
        }

        private DateTime? _endDate = DateTime.Today;

        public string EndDateString => EndDate.ToDateTimeFormatOrNoDate();

        public DateTime? EndDate
        {
            get => _endDate;
            set
            {
                _endDate = value;
                OnPropertyChanged(nameof(EndDate));
                OnPropertyChanged(nameof(EndDateString));
            }
        }

        /// <summary>
        /// Holds one entry per added photo. An entry whose IsLoading is true is still being
        /// uploaded or replaced, and while any entry is in that state Save returns without doing
        /// anything.
        /// </summary>
        private ObservableCollection<CarouselImageData> _images = new ObservableCollection<CarouselImageData>();

        public ObservableCollection<CarouselImageData> Images
        {
            get => _images;
            set
            {
                _images = value;
                OnPropertyChanged(nameof(Images));
            }
        }

        private ObservableCollection<RoleVm> _eventRoles = new ObservableCollection<RoleVm>();

        public ObservableCollection<RoleVm> EventRoles
        {
            get => _eventRoles;
            set
            {
                _eventRoles = value;
                OnPropertyChanged(nameof(EventRoles));
            }
        }

        /// <summary>
        /// The role the user picked for removal. A non-null value is what makes the remove-role
        /// popup visible.
        /// </summary>
        private RoleVm _selectedRole;

        /// <summary>
        /// A pseudo-role with Id 0 that stands for every role. It seeds ChosenRoles and
        /// NotificationRoles and is the default item of the role selector. OnRolesSelected and
        /// NotifyRoleAdd treat a list holding only an Id 0 entry as "all roles".
        /// </summary>
        private RoleVm AllRoles = new RoleVm() {Name = AppStrings.AllRoles, Id = 0};

        public RoleVm SelectedRole
        {
            get => _selectedRole;
            set
            {
                _selectedRole = value;
                OnPropertyChanged(nameof(SelectedRole));
                OnPropertyChanged(nameof(IsRemoveRolePopupVisible));
                OnPropertyChanged(nameof(IsPopoverVisible));
            }
        }

        /// <summary>
        /// Visibility is derived from SelectedRole, not stored. Setting false clears the selection,
        /// while setting true changes nothing and only raises IsPopoverVisible again.
        /// </summary>
        public bool IsRemoveRolePopupVisible
        {
            get => SelectedRole != null;
            set
            {
                if (!value)
                {
                    SelectedRole = null;
                }

                OnPropertyChanged(nameof(IsPopoverVisible));
            }
        }

        private LocationVm _selectedLocation;

        /// <summary>
        /// The location picked for removal. A non-null value shows the remove-location popup, in
        /// the same way SelectedRole does for roles.
        /// </summary>
        public LocationVm SelectedLocation
        {
            get => _selectedLocation;
            set
            {
                _selectedLocation = value;
                OnPropertyChanged(nameof(SelectedLocation));
                OnPropertyChanged(nameof(IsRemoveLocationPopupVisible));
                OnPropertyChanged(nameof(IsPopoverVisible));
            }
        }

        /// <summary>
        /// Works like IsRemoveRolePopupVisible: false clears SelectedLocation, and true leaves it
        /// as it is.
        /// </summary>
        public bool IsRemoveLocationPopupVisible
        {
            get => SelectedLocation != null;
            set
            {
                if (!value)
                {
                    SelectedLocation = null;
                }

                OnPropertyChanged(nameof(IsPopoverVisible));
            }
        }


        /// <summary>
        /// The "None" entry. Its Name becomes EventVm.DepartmentStr in LoadData and it is the
        /// default item in SelectDepartment; its Id keeps the type's default value.
        /// </summary>
        private CorporateDepartmentVm _defaultCorporateDepartment = new CorporateDepartmentVm() { Name = AppStrings.None };

        /// <summary>
        /// Stays an empty LocationVm until LoadData replaces it with the mapped profile login
        /// location. It is the default item of both location selectors and is filtered out of
        /// GetReportingLocations.
        /// </summary>
        private LocationVm LoginLocation = new LocationVm();

        /// <summary>
        /// The enum form of the priority. EventVm.Priority keeps the same value as an int, and
        /// LoadData and OnPrioritySelected set both together.
        /// </summary>
        private PriorityVm _eventPriority = PriorityVm.Normal;

        public PriorityVm EventPriority
        {
            get => _eventPriority;
            set
            {
                _eventPriority = value;
                OnPropertyChanged(nameof(EventPriority));
            }
        }

        #endregion

        #region Notification system

        /// <summary>
        /// The notification role picked for removal. A non-null value shows its remove popup.
        /// </summary>
        private RoleVm _selectedNotifyForRole;

        public RoleVm SelectedNotifyForRole
        {
            get => _selectedNotifyForRole;
            set
            {
                _selectedNotifyForRole = value;
                OnPropertyChanged(nameof(SelectedNotifyForRole));

                OnPropertyChanged(nameof(IsRemoveNotifyForRolePopupVisible));
                OnPropertyChanged(nameof(IsPopoverVisible));
            }
        }

        /// <summary>
        /// Setting false clears SelectedNotifyForRole; setting true only raises IsPopoverVisible.
        /// </summary>
        public bool IsRemoveNotifyForRolePopupVisible
        {
            get => SelectedNotifyForRole != null;
            set
            {
                if (!value)
                {
                    SelectedNotifyForRole = null;
                }

                OnPropertyChanged(nameof(IsPopoverVisible));
            }
        }

        /// <summary>
        /// Set once by SetupNotifications from the user's notification settings. It starts as
        /// false.
        /// </summary>
        private bool _isNotificationStackVisible;

        public bool IsNotificationStackVisible
        {
            get => _isNotificationStackVisible;
            set
            {
                _isNotificationStackVisible = value;
                OnPropertyChanged(nameof(IsNotificationStackVisible));
            }
        }

        #endregion

        /// <summary>
        /// True while any of the three remove popups is shown. Each selection setter raises this
        /// name so the overlay follows them.
        /// </summary>
        public override bool IsPopoverVisible =>
            IsRemoveRolePopupVisible || IsRemoveLocationPopupVisible || IsRemoveNotifyForRolePopupVisible; 
        
        /// <summary>
        /// One value per screen instance. Save writes it to EventVm.UniqueGuid, and
        /// PrepareAttachment passes the same value to AttachmentService.PrepareAttachment for each
        /// photo.
        /// </summary>
        private readonly string UniqueGuid = Guid.NewGuid().ToString();

        #region Commands

        /// <summary>
        /// Each getter builds a new LockedCommand around its handler every time it is read.
        /// </summary>
        public ICommand StartDateCommand => new LockedCommand(StartDateOpenPage);
        public ICommand EndDateCommand => new LockedCommand(EndDateOpenPage);
        public ICommand MediaCommand => new LockedCommand(AddAttachment);
        public ICommand ImageDeleteCommand => new LockedCommand(ImageDelete);
        public ICommand AddNewRolesCommand => new LockedCommand(AddNewRoles);
        public ICommand RoleRemoveCommand => new LockedCommand(RoleRemove);
        public ICommand LocationAddCommand => new LockedCommand(SelectLocations);
        public ICommand LocationRemoveCommand => new LockedCommand(LocationRemove);
        public ICommand IncludingReportingLocationsCommand => new LockedCommand(IncludingReportingLocations); 
        public ICommand SelectCreatedByLocationCommand => new LockedCommand(SelectCreatedByLocation);
        public ICommand SelectDepartmentCommand => new LockedCommand(SelectDepartment);
        public ICommand SelectPriorityCommand => new LockedCommand(SelectPriority);
        public ICommand SelectSendNotificationToRolesCommand => new LockedCommand(SelectSendNotificationToRoles); 
        public ICommand NotifyRoleAddCommand => new LockedCommand(NotifyRoleAdd);
        public ICommand NotifyRoleRemoveCommand => new LockedCommand(NotifyRoleRemove);

        #endregion

        #region LifeCycle methods__________________________________________________________________

        /// <summary>
        /// Only the bar title is set here; every default value is filled in LoadData.
        /// </summary>
        public EventCreateViewModel()
        {
            BarTitle = AppStrings.NewEvent;
        }

        public override void Initialize(object navigationData = null)
        {
            base.Initialize(navigationData);
            // Marks data as available straight after base initialization, without any fetch of its
            // own.
            IsDataAvailable = true;
        }

        public override async Task LoadData()
        {
            await base.LoadData();

            // Maps the profile's login location and flags it with IsLocation. It then becomes both
            // the only event location and the created-by location.
            LoginLocation = Mapper.Map<Location, LocationVm>(UserProfileService.Profile.LoginLocation);
            LoginLocation.IsLocation = true;

            // Both role lists start with the same AllRoles instance, so by default the event is
            // for all roles and notifies all roles.
            EventVm.ChosenRoles = new ObservableCollection<RoleVm> { AllRoles };
            EventVm.Locations = new ObservableCollection<LocationVm> { LoginLocation };

            EventVm.CreatedByLocationName = LoginLocation.Name;
            EventVm.CreatedByLocationId = LoginLocation.Id.ToNullableLong();

            EventVm.DepartmentStr = _defaultCorporateDepartment.Name;

            // The settings value is cast to PriorityVm and kept in two forms: the enum for the
            // view and the int on EventVm.
            EventPriority = (PriorityVm)UserProfileService.Settings.DefaultPriority;
            EventVm.Priority = (int)EventPriority;

            EventVm.NotificationRoles = new ObservableCollection<RoleVm> { AllRoles };

            // Runs last and decides only whether the notification section is shown.
            SetupNotifications();
        }

        /// <summary>
        /// Returns the negation of the dialog result: answering Yes (leave) gives false and No
        /// gives true.
        /// </summary>
        public override async Task<bool> HandleClose()
        {
            return !await UserDialogs.Instance.ConfirmAsync(AppStrings.ByLeavingThisScreenTheEventWillNotBeCreated,
                AppStrings.AreYouSure, AppStrings.Yes, AppStrings.No);
        }

        #endregion

        #region Save note

        /// <summary>
        /// Save availability is the same check as IsEventCanBeSaved: a non-blank title, at least
        /// one role and at least one location.
        /// </summary>
        public override bool IsSaveBtnAvailable()
        {
            return IsEventCanBeSaved();
        }
        public override async Task Save()
        {
            // Returns silently while another operation runs or while any photo is still uploading,
            // so an attachment without a key is never sent.
            if (IsLoading || IsBusy || Images.Any(image => image.IsLoading))
            {
                return;
            }

            // Only the title is checked here. The role and location counts are checked only
            // through IsSaveBtnAvailable.
            if (string.IsNullOrWhiteSpace(EventVm.Title))
            {
                await ShowAlertMessageAboutRequiredFields();
                return;
            }

            try
            {
                IsLoading = true;

                EventVm.UniqueGuid = UniqueGuid;

                EventVm.PrepareViewModel();

                EventVm.StartDate = StartDate;
                EventVm.EndDate = EndDate;
                // With old storage, each photo was already uploaded in PrepareAttachment, so the
                // AttachmentVm objects are carried inside the event itself.
                if (Images.Count > 0 && UserProfileService.Settings.UserSettings.ApiUsage.CalendarEventAttachmentType ==
                    CalendarEventAttachmentType.ZennoVexOldStorage)
                {
                    EventVm.Attachments = Images.Select(image => image.Attachment).ToArray();
                }

                var saveEvent = Mapper.Map<EventVm, Event>(EventVm);
                // Line breaks in a non-blank Detail are turned into HTML; a blank or null Detail
                // is sent unchanged.
                if (!string.IsNullOrWhiteSpace(saveEvent.Detail))
                {
                    saveEvent.Detail = StringHelper.ConvertLineBreakToHtml(saveEvent.Detail);
                }

                // With the other storage, photos are linked only after creation, because
                // AddAttachments needs the new event's Id. This step is skipped when Create
                // returns null.
                var response = await EventService.Create(saveEvent);
                if (response != null && Images.Count > 0 &&
                    UserProfileService.Settings.UserSettings.ApiUsage.CalendarEventAttachmentType ==
                    CalendarEventAttachmentType.SELNERIOStorage)
                {
                    EventVm.Id = response.Id;
                    await AttachmentService.AddAttachments(AttachmentType.Event, EventVm,
                        Mapper.Map<IEnumerable<AttachmentVm>, Attachment[]>(Images.Select(image => image.Attachment)));
                }

                // The finally block clears IsLoading even when Create or AddAttachments throws;
                // the exception still leaves Save.
                await NavigationService.CloseAsync(this, true);
            }
            finally
            {
                IsLoading = false;
            }
        }

        /// <summary>
        /// For example, title "Meeting", roles {all roles} and locations {login location} give
        /// true. Removing the only location gives false until a new one is chosen.
        /// </summary>
        private bool IsEventCanBeSaved()
        {
            return !string.IsNullOrWhiteSpace(EventVm.Title) && EventVm.ChosenRoles.Count > 0 && EventVm.Locations.Count > 0;
        }

        private async Task ShowAlertMessageAboutRequiredFields()
        {
            await UserDialogs.Instance.AlertAsync(AppStrings.ThereAreStillRequiredFieldsNeedToBeFilledEvent,
                AppStrings.RequiredFields, AppStrings.OK);
        }

        #endregion

        #region Synchronizations

        /// <summary>
        /// Fetches the possible roles from the server and maps them to RoleVm. This serves both the
        /// role selector and NotifyRoleAdd.
        /// </summary>
        private async Task<IList<RoleVm>> SynchronizeEventRoles()
        {
            var response = await EventService.GetPossibleRoles();
            return Mapper.Map<IList<Role>, IList<RoleVm>>(response);
        }

        private async Task<IList<CorporateDepartmentVm>> SynchronizeDepartments()
        {
            var response = await EventService.GetDepartments();
            return Mapper.Map<IList<CorporateDepartment>, IList<CorporateDepartmentVm>>(response);
        }

        /// <summary>
        /// Reads priorities from the cached settings with no server call, keeping only the active
        /// ones.
        /// </summary>
        private PriorityDescription[] SynchronizePriorities()
        {
            return UserProfileService.Settings.Priorities.Where(x => x.IsActive).ToArray();
        }

        #endregion

        #region Popups and Datepickers

        /// <summary>
        /// MinDate is today, so the picker offers no past start. The close callback is attached
        /// only if the modal actually opened.
        /// </summary>
        private async Task StartDateOpenPage()
        {
            var popup = await NavigationService.OpenModalAsync<DateSelectorViewModel>(null,
                initVm =>
                {
                    initVm.InitSelectedDate(StartDate);
                    initVm.MinDate = DateTime.Today;

                    initVm.SelectDateButtonTitle = AppStrings.ChooseDate;
                    initVm.BarTitle = AppStrings.ChooseStartDate;
                    initVm.AllowOfflineExecution = true;
                });

            if (popup != null)
            {
                popup.OnCloseCallback = param =>
                {
                    if (param is DateTime date)
                    {
                        StartDate = date;
                        // Keeps the end from falling before the start. For example, an end of the
                        // 8th and a newly picked start of the 10th moves the end to the 10th. A
                        // null EndDate compares as false and stays null.
                        if (EndDate <= StartDate)
                        {
                            EndDate = date;
                        }
                    }
                };
            }
        }

        private async Task EndDateOpenPage()
        {
            var popup = await NavigationService.OpenModalAsync<DateSelectorViewModel>(null,
                initVm =>
                {
                    initVm.InitSelectedDate(EndDate);
                    // The end picker's lower bound is the chosen start, or today when no start is
                    // set.
                    initVm.MinDate = StartDate ?? DateTime.Today;
                    initVm.AllowOfflineExecution = true;
                });

            if (popup != null)
            {
                popup.OnCloseCallback = param =>
                {
                    if (param is DateTime date)
                    {
                        EndDate = date;
                    }
                };
            }
        }

        #endregion

        #region Attachments

        /// <summary>
        /// MediaHelper passes the picked bytes to OnAttachmentCallback. That callback is async
        /// void, so its upload is tracked by the image's own IsLoading rather than by this method's
        /// IsLoading.
        /// </summary>
        private async Task AddAttachment()
        {
            if (IsLoading)
            {
                return;
            }

            try
            {
                IsLoading = true;
                await MediaHelper.CreateAttachment(OnAttachmentCallback);
            }
            finally
            {
                IsLoading = false;
            }
        }

        private async void OnAttachmentCallback(byte[] imageData)
        {
            // Null means the capture or selection was canceled, and nothing is added.
            if (imageData == null) // capture/select photo canceled
            {
                return;
            }

            // A loading placeholder is added before the upload starts so the carousel shows
            // progress. The entry's ImageId also becomes the file name, for example "<id>.jpg".
            var imageForView = new CarouselImageData { IsLoading = true, };
            Images.Add(imageForView);


            string imageName = imageForView.ImageId.ToString() + ".jpg";
            var attachment = await PrepareAttachment(imageName, imageData);

            if (attachment != null)
            {
                // Key, Attachment and the tap handler are set only after a successful upload. An
                // entry that failed is removed and a toast is shown.
                attachment.IsExportAvailible = false;
                imageForView.Key = attachment.Key;
                imageForView.IsLoading = false;
                imageForView.Attachment = attachment;
                imageForView.OnTapped = CarouselImageOnTapped;
            }
            else
            {
                Images.Remove(imageForView);
                StringHelper.ToToast(AppStrings.PhotoUploadFailed, ToastNotifier.ToastType.Error);
            }
        }

        /// <summary>
        /// Picks the upload path by storage type. With old storage the bytes go to the server at
        /// once and are also saved locally. Otherwise AttachmentService prepares the attachment
        /// tagged with UniqueGuid, and Save links it after the event exists.
        /// </summary>
        private async Task<AttachmentVm> PrepareAttachment(string imageName, byte[] imageData)
        {
            if (UserProfileService.Settings.UserSettings.ApiUsage.CalendarEventAttachmentType == 
                CalendarEventAttachmentType.ZennoVexOldStorage)
            {
                // No event exists yet at this point, so the id sent with the upload is "0".
                string eventId = 0.ToString();
                var response = await AttachmentService.UploadEventAttachment(eventId, imageName, imageData);

                var attachmentVm = Mapper.Map<Attachment, AttachmentVm>(response);
                // Task.Run moves the local file write off the calling thread.
                var localFilePath = await Task.Run(
                    async () => await Locator.Current.GetService<IFileProvider>().SaveFile(imageName, imageData));
                // Source points to the local copy and Url is cleared. This makes
                // CarouselImageOnTapped load the image from the file instead of a URL.
                attachmentVm.Source = localFilePath;
                attachmentVm.Url = null;

                return attachmentVm;
            }

            var attachment =
                await AttachmentService.PrepareAttachment(AttachmentType.Event, imageName, imageData, UniqueGuid);
            return Mapper.Map<Attachment, AttachmentVm>(attachment);
        }

        /// <summary>
        /// Ignored while the entry is busy. Images open in the editor and other attachments open a
        /// preview. The source is the local file when Url is empty, otherwise the URL through
        /// ImageSource's implicit string conversion.
        /// </summary>
        private async void CarouselImageOnTapped(CarouselImageData carouselImageData)
        {
            if (carouselImageData.IsLoading)
            {
                return;
            }

            if (carouselImageData.Attachment.IsImage)
            {
                carouselImageData.IsLoading = true;

                var source = string.IsNullOrEmpty(carouselImageData.Attachment.Url)
                    ? ImageSource.FromFile(carouselImageData.Attachment.Source)
                    : (ImageSource)carouselImageData.Attachment.Url;

                var popup = await NavigationService.OpenModalAsync<ImageEditorViewModel>(source);
                if (popup != null)
                {
                    // Runs only if the editor returns bytes. The image is re-uploaded in place,
                    // the Attachment change is raised so bindings refresh, and the new Key is
                    // copied onto the entry.
                    popup.OnCloseCallback = async param =>
                    {
                        if (param is byte[] bytes)
                        {
                            carouselImageData.IsLoading = true;

                            await AttachmentReplace(carouselImageData.Attachment, bytes);
                            carouselImageData.OnPropertyChanged(nameof(carouselImageData.Attachment));
                            carouselImageData.Key = carouselImageData.Attachment.Key;

                            carouselImageData.IsLoading = false;
                        }
                    };
                }

                // Clears the busy flag as soon as the editor has opened. The close callback sets
                // it again for the time the replacement takes.
                carouselImageData.IsLoading = false;
            }
            else
            {
                await carouselImageData.Attachment.OpenPreview(true);
            }
        }

        /// <summary>
        /// Prepares the new bytes under the same file name and copies the result onto the existing
        /// AttachmentVm, so every holder of that object sees the new data. The FFImageLoading cache
        /// entry for Source is then dropped so views reload the picture instead of showing the
        /// cached one.
        /// </summary>
        private async Task AttachmentReplace(AttachmentVm attachment, byte[] imageData)
        {
            var attachmentVm = await PrepareAttachment(attachment.FileName, imageData);

            attachment.CopyPropertiesFrom(attachmentVm);
            await FFImageLoading.ImageService.Instance.InvalidateCacheEntryAsync(attachment.Source, FFImageLoading.Cache.CacheType.All);
        }

        /// <summary>
        /// The parameter must be text that parses as a Guid; any other value, null included, ends
        /// the method without asking the user.
        /// </summary>
        private async Task ImageDelete(object param)
        {
            Guid imgId;
            try
            {
                imgId = Guid.Parse(param.ToString());
            }
            catch
            {
                return;
            }

            if (await UserDialogs.Instance.ConfirmAsync(AppStrings.ByPressingYesYouWillRemovePhoto,
                AppStrings.AreYouSure, AppStrings.OK, AppStrings.Cancel))
            {
                // If no photo has that id, nothing is removed. Only the local list changes.
                var attachment = Images.SingleOrDefault(x => x.ImageId == imgId);
                if (attachment == null)
                {
                    return;
                }

                Images.Remove(attachment);
            }
        }

        #endregion

        #region Roles

        /// <summary>
        /// Offers the server roles, with AllRoles as the default item and the current ChosenRoles
        /// preselected. The result arrives in OnRolesSelected.
        /// </summary>
        private async Task AddNewRoles()
        {
            var popup = await NavigationService.OpenModalAsync<MultipleItemsSelectorViewModel>(
                new SimpleLocalSearchMultiDataProvider(async (args) => await SynchronizeEventRoles(), AllRoles)
                {
                    SelectedValues = EventVm.ChosenRoles
                },
                initVm =>
                {
                    initVm.ErrorMessage = AppStrings.Error;
                    initVm.BarTitle = AppStrings.RolesTitle;
                    initVm.OnCloseCallback = OnRolesSelected;
                    initVm.EmptyListPlaceholder = AppStrings.NoRoles;
                    initVm.ClearOnDefault = true;
                });
        }

        /// <summary>
        /// Replaces ChosenRoles with the RoleVm items from the result, and resets NotificationRoles
        /// to match. All-roles alone gives that same entry; otherwise the notification list is a
        /// copy of the chosen roles. For example, picking roles A and B makes both lists {A, B},
        /// dropping any earlier notification choice. A null or non-list result leaves everything as
        /// it was.
        /// </summary>
        private void OnRolesSelected(object item)
        {
            if (item != null)
            {
                if (item is IEnumerable<INameDataVm> roles)
                {
                    EventVm.ChosenRoles = new ObservableCollection<RoleVm>(roles.OfType<RoleVm>());

                    if (EventVm.ChosenRoles.Count == 1 && EventVm.ChosenRoles.First().Id == 0)
                    {
                        EventVm.NotificationRoles = new ObservableCollection<RoleVm>()
                        {
                            EventVm.ChosenRoles.First()
                        };
                    }
                    else
                    {
                        EventVm.NotificationRoles = new ObservableCollection<RoleVm>().AddNewRange(EventVm.ChosenRoles);
                    }
                }
            }
        }

        /// <summary>
        /// Also removes any notification role with the same Id. When the last role is gone, the
        /// selector is opened again; its task is not awaited, so RoleRemove returns without waiting
        /// for it.
        /// </summary>
        private void RoleRemove()
        {
            if (SelectedRole == null)
            {
                return;
            }

            EventVm.ChosenRoles.Remove(SelectedRole);
            var notifyRole = EventVm.NotificationRoles.FirstOrDefault(x => x.Id == SelectedRole.Id);
            if (notifyRole != null)
            {
                EventVm.NotificationRoles.Remove(notifyRole);
            }

            if (EventVm.ChosenRoles.Count <= 0)
            {
                AddNewRoles();
            }
        }

        /// <summary>
        /// If SelectedLocation is null, Remove finds nothing and the list is unchanged. When the
        /// list becomes empty, the selector reopens without being awaited.
        /// </summary>
        private void LocationRemove()
        {
            EventVm.Locations.Remove(SelectedLocation);
            if (EventVm.Locations.Count <= 0)
            {
                SelectLocations();
            }
        }

        #endregion

        #region Locations


        /// <summary>
        /// Offers the user's locations other than the login location, with the login location as
        /// the default item and the current locations preselected. Offline use is allowed.
        /// </summary>
        private async Task SelectLocations()
        {
            var popup = await NavigationService.OpenModalAsync<MultipleItemsSelectorViewModel>(
                new SimpleLocalSearchMultiDataProvider(async (args) => await GetReportingLocations(), LoginLocation)
                {
                    SelectedValues = EventVm.Locations
                },
                initVm =>
                {
                    initVm.AllowOfflineExecution = true;
                    initVm.ErrorMessage = AppStrings.LocationError;
                    initVm.BarTitle = AppStrings.Locations;
                    initVm.OnCloseCallback = OnLocationsSelected;
                    initVm.EmptyListPlaceholder = AppStrings.NoLocations;
                    initVm.ClearOnDefault = true;
                });
        }

        /// <summary>
        /// Replaces the event's locations with the LocationVm items chosen; a null or non-list
        /// result is ignored.
        /// </summary>
        private void OnLocationsSelected(object item)
        {
            if (item != null)
            {
                if (item is IEnumerable<INameDataVm> locations)
                {
                    EventVm.Locations = new ObservableCollection<LocationVm>(locations.OfType<LocationVm>());
                }
            }
        }

        /// <summary>
        /// Removes the first entry whose Id matches the login location. The break is needed because
        /// removing an item during a foreach would make the enumerator throw on its next step.
        /// </summary>
        private async Task<IList<LocationVm>> GetReportingLocations()
        {
            var locations =
                await LocationModule.GetUserLocations();

            foreach (var location in locations)
            {
                if (location?.Id == LoginLocation?.Id)
                {
                    locations.Remove(location);
                    break;
                }
            }

            return locations;
        }

        /// <summary>
        /// Only a boxed bool changes the flag; any other parameter is ignored.
        /// </summary>
        private void IncludingReportingLocations(object flag)
        {
            if (flag != null && flag is bool includeLocations)
            {
                EventVm.IncludeReportingLocations = includeLocations;
            }
        }

        /// <summary>
        /// A single-choice selector over the same reporting locations; the result arrives in
        /// OnCreatedOnLocationSelected.
        /// </summary>
        private async Task SelectCreatedByLocation()
        {
            await NavigationService.OpenModalAsync<CommonItemSelectorViewModel>(
                new SimpleLocalSearchDataProvider(async (args) => await GetReportingLocations(), LoginLocation),
                initVm =>
                {
                    initVm.AllowOfflineExecution = true;
                    initVm.BarTitle = AppStrings.ChooseLocation;
                    initVm.OnCloseCallback = OnCreatedOnLocationSelected;
                    initVm.EmptyListPlaceholder = AppStrings.NoLocationsFound;
                });
        }

        /// <summary>
        /// Copies the chosen location's name and Id onto the created-by fields; any other item type
        /// is ignored.
        /// </summary>
        private void OnCreatedOnLocationSelected(object item)
        {
            if (item != null)
            {
                if (item is LocationVm selectedLocation)
                {
                    EventVm.CreatedByLocationName = selectedLocation.Name;
                    EventVm.CreatedByLocationId = selectedLocation.Id.ToNullableLong();
                }
            }
        }

        #endregion

        #region Department

        /// <summary>
        /// Departments come from the server, with the "None" entry as the default item.
        /// </summary>
        private async Task SelectDepartment()
        {
            await NavigationService.OpenModalAsync<CommonItemSelectorViewModel>(
                new SimpleLocalSearchDataProvider(async (args) => await SynchronizeDepartments(), _defaultCorporateDepartment),
                initVm =>
                {
                    initVm.AllowOfflineExecution = true;
                    initVm.BarTitle = AppStrings.ChooseDepartment;
                    initVm.OnCloseCallback = OnDepartmentSelected;
                    initVm.EmptyListPlaceholder = AppStrings.NoDepartments;
                });
        }

        /// <summary>
        /// Stores both the department Id and its display name. Picking "None" writes that entry's
        /// default Id.
        /// </summary>
        private void OnDepartmentSelected(object item)
        {
            if (item != null)
            {
                if (item is CorporateDepartmentVm selectedDepartment)
                {
                    EventVm.Department = selectedDepartment.Id;
                    EventVm.DepartmentStr = selectedDepartment.Name;
                }
            }
        }

        #endregion

        #region Priority

        /// <summary>
        /// The priority list is built synchronously from settings and wrapped in a completed task.
        /// No default item is given.
        /// </summary>
        private async Task SelectPriority()
        {
            await NavigationService.OpenModalAsync<CommonItemSelectorViewModel>(
                new SimpleLocalSearchDataProvider((param) =>
                    Task.FromResult<IEnumerable<INameDataVm>>(Mapper.Map<IList<PriorityDescription>, IList<PriorityDescriptionVm>>(SynchronizePriorities())), null),
                initVm =>
                {
                    initVm.AllowOfflineExecution = true;
                    initVm.BarTitle = AppStrings.Priority;
                    initVm.OnCloseCallback = OnPrioritySelected;
                    initVm.EmptyListPlaceholder = AppStrings.NoDataFound;
                });
        }

        /// <summary>
        /// Keeps the int on EventVm and the enum property in step.
        /// </summary>
        private void OnPrioritySelected(object item)
        {
            if (item != null)
            {
                if (item is PriorityDescriptionVm selectedDepartment)
                {
                    EventVm.Priority = (int) selectedDepartment.Value;
                    EventPriority = selectedDepartment.Value;
                }
            }
        }

        #endregion

        #region Notification system

        /// <summary>
        /// Only a boxed bool changes the flag; any other parameter is ignored.
        /// </summary>
        private void SelectSendNotificationToRoles(object flag)
        {
            if (flag != null && flag is bool notify)
            {
                EventVm.SendNotificationToRoles = notify;
            }
        }
        /// <summary>
        /// Roles are always fetched from the server. When the event is for all roles, the selector
        /// lists those server roles with the all-roles entry as default. Otherwise it lists only
        /// the event's chosen roles, with no default, and the fetched list goes unused. In both
        /// cases the preselection is ChosenRoles, not the current NotificationRoles.
        /// </summary>
        private async Task NotifyRoleAdd()
        {
            if (IsLoading)
            {
                return;
            }

            IsLoading = true;

            try
            {
                RoleVm defaultNotifyRole = null;
                IList<RoleVm> sourceNotifyForRolesList = await SynchronizeEventRoles();
                if (EventVm.ChosenRoles.Count == 1 && EventVm.ChosenRoles.First().Id == 0)
                {
                    defaultNotifyRole = EventVm.ChosenRoles.First();
                }
                else
                {
                    sourceNotifyForRolesList = EventVm.ChosenRoles;
                }

                await NavigationService.OpenModalAsync<MultipleItemsSelectorViewModel>(
                    new SimpleLocalSearchMultiDataProvider((args) => Task.FromResult<IEnumerable<INameDataVm>>(sourceNotifyForRolesList), defaultNotifyRole)
                    {
                        SelectedValues = EventVm.ChosenRoles
                    },
                    initVm =>
                    {
                        initVm.ErrorMessage = AppStrings.Error;
                        initVm.BarTitle = AppStrings.RolesTitle;
                        initVm.OnCloseCallback = OnNotifyRolesSelected;
                        initVm.EmptyListPlaceholder = AppStrings.NoRoles;
                        initVm.ClearOnDefault = true;
                        // IsLoading is cleared inside the init callback, and again in finally if
                        // the server call or the modal opening throws or the selector does not open.
                        IsLoading = false;
                    });
            }
            finally
            {
                IsLoading = false;
            }
        }
        /// <summary>
        /// Replaces the notification roles with the RoleVm items chosen; a null or non-list result
        /// is ignored.
        /// </summary>
        private void OnNotifyRolesSelected(object item)
        {
            if (item != null)
            {
                if (item is IEnumerable<INameDataVm> roles)
                {
                    EventVm.NotificationRoles = new ObservableCollection<RoleVm>(roles.OfType<RoleVm>());
                }
            }
        }
        /// <summary>
        /// A null selection removes nothing.
        /// </summary>
        private void NotifyRoleRemove()
        {
            EventVm.NotificationRoles.Remove(SelectedNotifyForRole);
        }
        /// <summary>
        /// With no notification settings the section stays hidden. Otherwise it is shown when the
        /// UpcomingEvent entry is enabled, or when no such entry exists, because the null result
        /// falls back to true.
        /// </summary>
        private void SetupNotifications()
        {
            var notifications = UserProfileService.Settings.NotificationsSettings;
            if (notifications == null)
            {
                return;
            }

            IsNotificationStackVisible =
                notifications.FirstOrDefault(x => x.NotificationType == NotificationType.UpcomingEvent)?.IsEnable ??
                true;
        }

        #endregion
    }
}
