/*
 * Backs the screen that creates a support ticket from a title, description, location, requester,
 * support group, category, priority, optional custom form answers and photos. LoadData sets the
 * user's login location, picks the user as requester when they are in that location's requester
 * list, and adds a placeholder support group. Selector modals report picks through OnCloseCallback
 * handlers, and a group or category change clears answered forms and re-runs the custom form
 * check. Photos are uploaded or prepared when added, in one of two storage modes, and sent with
 * the create request or after it. IsLoading is shared by these paths and blocks saving.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using FFImageLoading;
using FFImageLoading.Cache;
using AutoMapper;
using Splat;
using ZennoVex.Controls.PhotoCarouselView;
using ZennoVex.Extensions;
using ZennoVex.Helpers;
using ZennoVex.Modules.CustomFormsModule.Models;
using ZennoVex.Providers;
using ZennoVex.Providers.File;
using ZennoVex.Resources;
using ZennoVex.Services.Api.Models.UserProfiles;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Services.App.Models.CustomForms;
using ZennoVex.Services.App.Models.Tickets;
using ZennoVex.Services.App.Models.Tickets.NewTicket;
using ZennoVex.Services.App.Services.Common;
using ZennoVex.Services.App.Services.CustomForms;
using ZennoVex.Services.App.Services.Tickets;
using ZennoVex.ViewModels.BaseViewModels;
using ZennoVex.ViewModels.CustomForms.Viewer;
using ZennoVex.ViewModels.Popups.Selectors;
using ZennoVex.ViewModels.Popups.Selectors.DataProvider;
using ZennoVex.ViewModels.Popups.Selectors.DataProvider.Tickets;
using ZennoVex.ViewModels.Popups.Selectors.Models;
using ZennoVex.ViewModels.ImageEditor;
using ZennoVex.Models.Common;
using ZennoVex.Models.CustomForms;
using Xamarin.Forms;
using ToastNotifier = ZennoVex.Providers.ToastNotifier;

namespace ZennoVex.ViewModels.Tickets.TicketCreate
{
    public class CreateTicketViewModel : CachingBaseViewModel
    {
        #region -- Private fields --

        private string _ticketTitle = string.Empty;
        private string _ticketDescription = string.Empty;
        private ObservableCollection<CarouselImageData> _images = new ObservableCollection<CarouselImageData>();

        private IList<LocationVm> _locations;
        private LocationVm _location;
        private UserVm _requester;

        private SupportGroupVm _supportGroup;
        private IList<SupportGroupCategoryVm> _categories = new List<SupportGroupCategoryVm>();
        private SupportGroupCategoryVm _category;

        private bool _isPriorityPopupVisible;
        private IList<TicketPriorityVM> _priorities;
        private TicketPriorityVM _selectedTicketPriority;

        private bool _canSeeCustomForm;
        /// <summary>
        /// Holds the answers returned by the custom form modal; null means no answers yet, which
        /// IsCustomFormNotAnswered reports.
        /// </summary>
        private CustomForm _сreatedForm;

        /// <summary>
        /// One instance is refilled on each save attempt, so values from an earlier attempt are
        /// overwritten rather than kept separately.
        /// </summary>
        private TicketTemplate NewTicketModel = new TicketTemplate();

        /// <summary>
        /// Fixed for the lifetime of this view model and passed both when preparing attachments and
        /// as the ticket's UniqueGuid, which links prepared attachments to the ticket that is
        /// created.
        /// </summary>
        private readonly string UniqueGuid = Guid.NewGuid().ToString();

        /// <summary>
        /// These resolve the service from the Splat locator on every access instead of caching it.
        /// </summary>
        private IAttachmentService AttachmentService => Locator.Current.GetService<IAttachmentService>();
        private ITicketService TicketService => Locator.Current.GetService<ITicketService>();
        private ICustomFormService CustomFormService => Locator.Current.GetService<ICustomFormService>();

        #endregion

        #region -- Public properties --

        /// <summary>
        /// Always false; nothing in this class changes it.
        /// </summary>
        public bool RequesterDisabled => false;

        public string TicketTitle
        {
            get => _ticketTitle;
            set
            {
                _ticketTitle = value;
                OnPropertyChanged();
                // Raised here as well as through the constructor's redelivery setup, so
                // SaveBtnColor is notified twice for each title change.
                OnPropertyChanged(nameof(SaveBtnColor));
            }
        }

        public string TicketDescription
        {
            get => _ticketDescription;
            set
            {
                _ticketDescription = value;
                OnPropertyChanged();
            }
        }

        public ObservableCollection<CarouselImageData> Images
{
    get => _images;
    set
    {
        _images = value;
        OnPropertyChanged();
    }
}


        public IList<LocationVm> Locations
        {
            get => _locations;
            set
            {
                _locations = value;
                OnPropertyChanged();
            }
        }

        public LocationVm Location
        {
            get => _location;
            set
            {
                _location = value;
                OnPropertyChanged();
            }
        }

        public UserVm Requester
        {
            get => _requester;
            set
            {
                _requester = value;
                OnPropertyChanged();
            }
        }

        #region SupportGroup

        public SupportGroupVm SupportGroup
        {
            get => _supportGroup;
            set
            {
                _supportGroup = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The placeholder group from SetupSupportGroup has a null Id, so this stays false until
        /// the user picks a real group.
        /// </summary>
        public bool IsRealSupportGroupVisible => !string.IsNullOrEmpty(SupportGroup?.Id);

        public IList<SupportGroupCategoryVm> Categories
        {
            get => _categories;
            set
            {
                _categories = value;
                OnPropertyChanged();
                OnPropertyChanged(nameof(IsCategoryVisible));
            }
        }

        public SupportGroupCategoryVm Category
        {
            get => _category;
            set
            {
                _category = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Compared after ResetCategories has inserted the None entry, so a group with one real
        /// category gives a count of 2 and shows the selector. A null list gives null &gt; 1, which
        /// is false.
        /// </summary>
        public bool IsCategoryVisible => Categories?.Count > 1;

        #endregion

        #region Priority

        public bool IsPriorityPopupVisible
        {
            get => _isPriorityPopupVisible;
            set
            {
                _isPriorityPopupVisible = value;
                OnPropertyChanged();
                OnPropertyChanged(nameof(IsPopoverVisible));
            }
        }

        /// <summary>
        /// The popover counts as visible when either the priority popup or anything the base class
        /// tracks is open.
        /// </summary>
        public override bool IsPopoverVisible => IsPriorityPopupVisible || base.IsPopoverVisible;

        public IList<TicketPriorityVM> Priorities
        {
            get => _priorities;
            set
            {
                _priorities = value;
                OnPropertyChanged();
            }
        }

        public TicketPriorityVM SelectedTicketPriority
        {
            get => _selectedTicketPriority;
            set
            {
                _selectedTicketPriority = value;
                OnPropertyChanged();
            }
        }

        #endregion

        #region Custom Form

        /// <summary>
        /// Read by IsTicketCanBeSaved; together with CanSeeCustomForm it decides whether a form
        /// answer is required.
        /// </summary>
        public bool IsCustomFormNotAnswered => CreatedForm == null;

        public bool CanSeeCustomForm
        {
            get => _canSeeCustomForm;
            set
            {
                _canSeeCustomForm = value;
                OnPropertyChanged();
            }
        }

        public CustomForm CreatedForm
        {
            get => _сreatedForm;
            set
            {
                _сreatedForm = value;
                OnPropertyChanged();
            }
        }

        #endregion

        #endregion

        #region -- Public commands --

        /// <summary>
        /// Each getter creates a new LockedCommand, so bindings that read a property twice get
        /// different command instances.
        /// </summary>
        public ICommand MediaCommand => new LockedCommand(AddAttachment);

        public ICommand ImageDeleteCommand => new LockedCommand(ImageDelete);

        #region Location

        public ICommand SelectLocationCommand => new LockedCommand(SelectLocation);

        #endregion

        #region Requester

        public ICommand RequesterChangeCommand => new LockedCommand(ChangeRequester);

        #endregion

        #region Support group

        public ICommand SelectGroupCommand => new LockedCommand(SelectGroup);

        public ICommand SelectCategoryCommand => new LockedCommand(SelectCategory);

        #endregion

        #region Priority

        public ICommand ShowPriorityPopupCommand => new LockedCommand(ShowPriorityPopup);

        #endregion

        #region Custom Form

        public ICommand ShowCustomFormCommand => new LockedCommand(ShowCustomForm);

        #endregion

        #endregion

        public CreateTicketViewModel()
        {
            // Priorities must be set before SelectPriority, which loops over this list.
            Priorities = TicketPriorityDataProvider.GetDefaultListOfTicketPriorities();

            BarTitle = AppStrings.NewSupportTicket;

            // The Medium item passed here is a new instance, not one taken from Priorities; only
            // its Priority value is matched when marking the list.
            SelectPriority(new TicketPriorityVM
            {
                Name = AppStrings.TaskPriorityMedium,
                Priority = TicketPriority.Medium,
                IsMarked = true
            });
            // Each call pairs a property with the property it depends on, so that bindings to the
            // first are refreshed when the second changes; SaveBtnColor depends on every field
            // IsTicketCanBeSaved reads.
            this.RedeliverPropertyChanges(nameof(IsCustomFormNotAnswered), nameof(CreatedForm));

            this.RedeliverPropertyChanges(nameof(SaveBtnColor), nameof(TicketTitle));
            this.RedeliverPropertyChanges(nameof(SaveBtnColor), nameof(TicketDescription));
            this.RedeliverPropertyChanges(nameof(SaveBtnColor), nameof(Location));
            this.RedeliverPropertyChanges(nameof(SaveBtnColor), nameof(Requester));
            this.RedeliverPropertyChanges(nameof(SaveBtnColor), nameof(SupportGroup));
            this.RedeliverPropertyChanges(nameof(SaveBtnColor), nameof(Category));
            this.RedeliverPropertyChanges(nameof(SaveBtnColor), nameof(CreatedForm));
            this.RedeliverPropertyChanges(nameof(SaveBtnColor), nameof(IsLoading));

            this.RedeliverPropertyChanges(nameof(IsRealSupportGroupVisible), nameof(SupportGroup));
        }

        public override void Dispose()
        {
            // The delegate is cleared before base disposal so the view model no longer holds
            // whatever handler was attached.
            OnHideKeyboard = null;

            base.Dispose();
        }

        public override void Initialize(object navigationData = null)
        {
            base.Initialize(navigationData);

            // Marks the screen as ready to show as soon as navigation data is handled; nothing is
            // fetched here.
            IsDataAvailable = true;
        }

        public override async Task<bool> HandleClose()
        {
            // The result is the negation of the confirmation: Yes gives false and No gives true.
            return !await UserDialogs.Instance.ConfirmAsync(AppStrings.ByLeavingThisScreenTheTicketWillNotBeCreated,
                AppStrings.AreYouSure, AppStrings.Yes, AppStrings.No);
        }

        public override async Task LoadData()
        {
            await base.LoadData();

            // SetupLocation runs before SetupSupportGroup; the group placeholder does not depend
            // on location data.
            await SetupLocation();
            SetupSupportGroup();
        }

        #region -- Attachment methods --

        private async Task AddAttachment()
        {
            // Ignores taps while any other IsLoading operation is running; the flag is cleared in
            // finally even if the media helper throws.
            if (IsLoading) return;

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

        /// <summary>
        /// Runs as a callback from the media helper, so exceptions from here cannot reach
        /// AddAttachment. Null image data means nothing was picked and is ignored.
        /// </summary>
        private async void OnAttachmentCallback(byte[] imageData)
        {
            if (imageData != null)
            {
                // A placeholder in loading state is added first so the carousel shows progress
                // during the upload; the file name is built from its ImageId, e.g.
                // "<ImageId>.jpg".
                var imageForView = new CarouselImageData();
                imageForView.IsLoading = true;

                Images.Add(imageForView);

                var imageName = imageForView.ImageId + ".jpg";

                var attachment = await PrepareAttachment(imageName, imageData);

                if (attachment != null)
                {
                    attachment.IsExportAvailible = false;
                    imageForView.Key = attachment.Key;
                    imageForView.IsLoading = false;
                    imageForView.Attachment = attachment;
                    imageForView.OnTapped = CarouselImageOnTapped;
                }
                else
                {
                    // PrepareAttachment returns null on any exception, so a failed upload removes
                    // the placeholder and shows an error toast.
                    Images.Remove(imageForView);

                    AppStrings.PhotoUploadFailed.ToToast(ToastNotifier.ToastType.Error);
                }
            }
        }

        private async void CarouselImageOnTapped(CarouselImageData carouselImageData)
        {
            // Taps are ignored while the image is uploading or being replaced.
            if (carouselImageData.IsLoading)
            {
                return;
            }

            if (carouselImageData.Attachment.IsImage)
            {
                carouselImageData.IsLoading = true;

                // Old-storage attachments have Url cleared and Source set to a local path in
                // PrepareAttachment, so they load from file; the others load from their URL.
                var image = string.IsNullOrEmpty(carouselImageData.Attachment.Url)
                    ? ImageSource.FromFile(carouselImageData.Attachment.Source)
                    : (ImageSource) carouselImageData.Attachment.Url;
                var imageEditorVM = await NavigationService.OpenModalAsync<ImageEditorViewModel>(image);

                if (imageEditorVM != null)
                {
                    // The edited bytes come back through the editor's close callback; anything
                    // that is not a byte array, such as a cancel, leaves the attachment unchanged.
                    imageEditorVM.OnCloseCallback = async param =>
                    {
                        if (param is byte[] data)
                        {
                            carouselImageData.IsLoading = true;
                            await AttachmentReplace(carouselImageData.Attachment, data);
                            // Raised by hand because AttachmentReplace changes the attachment's
                            // properties in place, not the Attachment reference.
                            carouselImageData.OnPropertyChanged(nameof(carouselImageData.Attachment));
                            carouselImageData.Key = carouselImageData.Attachment.Key;
                            carouselImageData.IsLoading = false;
                        }
                    };
                }

                // Cleared as soon as the editor is opened, before it closes; the close callback
                // sets the flag again while it replaces the image.
                carouselImageData.IsLoading = false;
            }
            else
            {
                await AttachmentHelper.OpenPreview(carouselImageData.Attachment);
            }
        }

        private async Task<AttachmentVm> PrepareAttachment(string imageName, byte[] imageData)
        {
            try
            {
                // The storage mode comes from user settings; it must match the mode checked in
                // SaveNewTicket, which sends attachments accordingly.
                if (UserProfileService.Settings.UserSettings.ApiUsage.SupportTicketAttachmentType == SupportTicketAttachmentType.ZennoVexOldStorage)
                {
                    // The ticket does not exist yet, so the upload uses the id "0".
                    var ticketId = 0.ToString();

                    var attachment = await AttachmentService.UploadTicketAttachment(ticketId, imageName, imageData);

                    var attachmentVm = Mapper.Map<Attachment, AttachmentVm>(attachment);

                    // A local copy is saved on a worker thread and becomes the Source, so the
                    // carousel and editor can open the image without downloading it.
                    var path = await Task.Run(async () => await Locator.Current.GetService<IFileProvider>().SaveFile(imageName, imageData));

                    attachmentVm.Source = path;
                    attachmentVm.Url = null;

                    return attachmentVm;
                }
                else
                {
                    // In the other mode the attachment is only prepared, keyed by UniqueGuid, and
                    // linked to the ticket after creation through AddAttachments in SaveNewTicket.
                    var attachment = await AttachmentService.PrepareAttachment(
                      AttachmentType.Ticket,
                      imageName,
                      imageData,
                      UniqueGuid);

                    return Mapper.Map<Attachment, AttachmentVm>(attachment);
                }
            }
            catch (Exception e)
            {
                // Errors are tracked and swallowed; callers detect failure by the null return.
                e.TrackError();
            }

            return null;
        }

        private async Task AttachmentReplace(
            AttachmentVm attachment,
            byte[] imageData)
        {
            var newAttachmentVm = await PrepareAttachment(attachment.FileName, imageData);
            // Copies into the existing attachment so the carousel item keeps the same object; the
            // new file is prepared under the old file name.
            attachment.CopyPropertiesFrom(newAttachmentVm);

            // Drops cached images stored under the attachment's Source in all FFImageLoading
            // caches, so the edited image is not replaced by an earlier cached copy.
            await ImageService.Instance.InvalidateCacheEntryAsync(attachment.Source, CacheType.All);
        }

        private async Task ImageDelete(object param)
        {
            Guid imgId;

            try
            {
                // The command parameter is expected to be the image's Guid as text; a null or
                // unparseable parameter lands in the catch and returns silently without a prompt.
                imgId = Guid.Parse(param.ToString());
            }
            catch
            {
                return;
            }

            var confirmed = await UserDialogs.Instance.ConfirmAsync(
                AppStrings.ByPressingYesYouWillRemovePhoto,
                AppStrings.AreYouSure,
                AppStrings.OK,
                AppStrings.Cancel);

            if (confirmed)
            {
                // The image is removed from Images only; no attachment service call is made here.
                var img = Images.SingleOrDefault(x => x.ImageId == imgId);

                if (img == null)
                {
                    return;
                }

                Images.Remove(img);
            }
        }

        #endregion

        #region Location

        private async Task SetupLocation()
        {
            // The starting location is the one the user logged in with; SetupRequester runs
            // without being awaited, so Requester may be set after Locations.
            Location = Mapper.Map<Location, LocationVm>(UserProfileService.Profile.LoginLocation);
            SetupRequester();

            Locations = await LoadLocations();
        }

        private async Task<IList<LocationVm>> LoadLocations()
        {
            // Locations and support groups come from the same GetNewTicketSupportData call, which
            // is requested again each time either list is loaded.
            var ticketSupportData = await TicketService.GetNewTicketSupportData();

            if (ticketSupportData?.Locations != null)
            {
                return Mapper.Map<IList<Location>, IList<LocationVm>>(ticketSupportData.Locations);
            }

            // A null response or a missing location list shows an error toast and gives an empty
            // list, so callers never receive null from here.
            AppStrings.Error.ToToast();

            return new List<LocationVm>();
        }

        private async Task SelectLocation()
        {
            // The local search provider reloads all locations from the service each time the
            // selector opens and filters them on the device.
            await NavigationService.OpenModalAsync<CommonItemSelectorViewModel>(
                new SimpleLocalSearchDataProvider(
                    async args =>
                    {
                        return await LoadLocations();
                    }),
                initVm =>
                {
                    initVm.BarTitle = AppStrings.ChooseLocation;
                    initVm.OnCloseCallback = OnLocationSelected;
                    initVm.EmptyListPlaceholder = AppStrings.NoDataFound;
                });
        }

        private void OnLocationSelected(object param)
        {
            if (!(param is LocationVm location))
            {
                return;
            }

            Location = location;
            // Changing location re-runs requester selection, since requesters are loaded per
            // location; it is not awaited.
            SetupRequester();
        }

        #endregion

        #region Requester

        private async Task SetupRequester()
        {
            // A null Location loads requesters for id 0.
            var requesters =
                await LoadRequestersForLocation(
                    Location?
                        .Id.ToLong() ??
                    0);

            // The current user becomes the requester when they appear in the location's list; the
            // loop stops at the first match.
            foreach (var item in requesters)
            {
                if (item.Id == UserProfileService.Profile.Id.ToLong())
                {
                    Requester = item;
                    return;
                }
            }

            // Fallback when the user is not in the list. Its Id of -1 fails the Requester Id > 0
            // test in IsTicketCanBeSaved, so saving is blocked until a requester is chosen.
            Requester =
                new UserVm
                {
                    Id = -1L,
                    Name = "-",
                    FullName = "-",
                    Icon = "new_task_assign_user_off.png"
                };
        }

        private async Task<IList<UserVm>> LoadRequestersForLocation(
            long id,
            string searchTerm = "")
        {
            var requesters = await TicketService.GetNewTicketRequestersByLocationId(
                id.ToString(),
                searchTerm);

            // Only an empty list is replaced with a new list; a null result is passed on to
            // Mapper.Map as it is.
            return requesters?.Count == 0
                ? new List<UserVm>()
                : Mapper.Map<IList<User>, IList<UserVm>>(requesters);
        }

        private async Task ChangeRequester()
        {
            // The API search provider hands the typed search text as the first argument, so each
            // search queries the server for the current location's requesters.
            await NavigationService.OpenModalAsync<CommonItemSelectorViewModel>(
                new SimpleApiSearchDataProvider(
                    async obj =>
                    {
                        return await LoadRequestersForLocation(
                            Location?
                                .Id.ToLong() ??
                            0,
                            obj?.FirstOrDefault()?.ToString());
                    }),
                initVm =>
                {
                    initVm.BarTitle = AppStrings.ChangeRequestor;
                    initVm.OnCloseCallback = ChangeSelectedRequester;
                    initVm.EmptyListPlaceholder = AppStrings.NoUsersFound;
                });
        }

        private void ChangeSelectedRequester(object param)
        {
            // Anything that is not a UserVm, such as a cancelled selector, leaves the requester
            // unchanged.
            if(param is UserVm user)
            {
                Requester = user;
            }
        }

        #endregion

        #region Support group

        private void SetupSupportGroup()
        {
            // The placeholder has a null Id, which keeps saving blocked and hides the real group
            // details until a group is picked; an existing group is kept.
            if (SupportGroup == null)
            {
                SupportGroup = new SupportGroupVm
                {
                    Id = null,
                    Name = AppStrings.MobileChooseSupportGroup
                };
            }
        }

        private async Task<IList<SupportGroupVm>> LoadSupportGroups()
        {
            var ticketSupportData = await TicketService.GetNewTicketSupportData();

            if (ticketSupportData?.SupportGroups != null)
            {
                return Mapper.Map<IList<SupportGroup>, IList<SupportGroupVm>>(ticketSupportData.SupportGroups);
            }

            AppStrings.Error.ToToast();

            return new List<SupportGroupVm>();
        }

        private async Task SelectGroup()
        {
            await NavigationService.OpenModalAsync<CommonItemSelectorViewModel>(
                new SimpleLocalSearchDataProvider(
                    async args =>
                    {
                        return await LoadSupportGroups();
                    }),
                initVm =>
                {
                    initVm.BarTitle = AppStrings.SupportGroup;
                    initVm.OnCloseCallback = OnSupportGroupSelected;
                    initVm.EmptyListPlaceholder = AppStrings.NoDataFound;
                });
        }

        private void OnSupportGroupSelected(object param)
        {
            if (!(param is SupportGroupVm supportGroupVM))
            {
                return;
            }

            // Answers belong to the form of the old owner, so they are dropped when the group Id
            // changes; choosing the same group again keeps them.
            if (!Equals(SupportGroup?.Id, supportGroupVM.Id))
            {
                CreatedForm = null;
            }

            SupportGroup = supportGroupVM;

            // Not awaited; CanSeeCustomForm is updated later. It is checked with the new group's
            // Category, so ResetCategories runs first.
            ResetCategories();
            CheckCustomFormRequirement();
        }

        /// <summary>
        /// Decides whether the chosen group or category has a help ticket form. The owner is the
        /// group or the category depending on the group's relation type; with any other relation
        /// type the owner stays empty and no form is shown. Example: with the None category
        /// selected the owner Id is "0", 0 &lt; 1, so CanSeeCustomForm becomes false without a
        /// service call.
        /// </summary>
        private async Task CheckCustomFormRequirement()
        {
            if (SupportGroup == null)
            {
                CanSeeCustomForm = false;
                return;
            }

            var ownerId = string.Empty;

            switch (SupportGroup.CustomFormRelationType)
            {
                case CustomFormRelationType.SupportGroup:
                    ownerId = SupportGroup.Id;
                    break;
                case CustomFormRelationType.SupportGroupCategory:
                    ownerId = Category?.Id;
                    break;
            }

            if (string.IsNullOrWhiteSpace(ownerId) || ownerId.ToLong() < 1)
            {
                CanSeeCustomForm = false;
                return;
            }

            CustomForm customForm;

            try
            {
                // IsLoading is set during the sync, which also blocks saving, and reset in
                // finally; exceptions from the service are not caught here and leave
                // CanSeeCustomForm unchanged.
                IsLoading = true;

                if (SupportGroup.CustomFormRelationType == CustomFormRelationType.SupportGroupCategory)
                {
                    customForm = await CustomFormService.SynchronizeSupportGroupCategoryCustomForm(ownerId);
                }
                else
                {
                    customForm = await CustomFormService.SynchronizeSupportGroupCustomForm(ownerId);
                }
            }
            finally
            {
                IsLoading = false;
            }

            // A form of any type other than HelpTicket is treated as no form for this screen.
            if (customForm == null ||
                customForm.FormType != CustomFormType.HelpTicket)
            {
                CanSeeCustomForm = false;
                return;
            }

            CanSeeCustomForm = true;
        }

        private void ResetCategories()
        {
            if (SupportGroup == null)
            {
                return;
            }

            // A None entry with Id "0" is placed first and selected, so a group change always
            // starts with no category.
            var noneCategory = new SupportGroupCategoryVm
            {
                Id = 0.ToString(),
                Name = AppStrings.None
            };

            // Categories points at the group's own list, so the insert below also changes
            // SupportGroup.Categories.
            Categories = SupportGroup.Categories;
            Categories.Insert(0, noneCategory);
            Category = noneCategory;
        }

        private async Task SelectCategory()
        {
            await NavigationService.OpenModalAsync<CommonItemSelectorViewModel>(
                new SimpleLocalSearchDataProvider(
                    args =>
                    {
                        // Categories is already loaded, so the provider returns it without a
                        // service call.
                        return Task.FromResult((IEnumerable<INameDataVm>) Categories);
                    }),
                initVm =>
                {
                    initVm.BarTitle = AppStrings.ChooseTaskCategory;
                    initVm.OnCloseCallback = OnCategorySelected;
                    initVm.EmptyListPlaceholder = AppStrings.NoDataFound;
                });
        }

        private void OnCategorySelected(object param)
        {
            if (!(param is SupportGroupCategoryVm category))
            {
                return;
            }

            // Only when forms are bound to categories does a category change drop the answers; for
            // group-bound forms they stay valid.
            if (SupportGroup.CustomFormRelationType == CustomFormRelationType.SupportGroupCategory)
            {
                if (!Equals(Category?.Id, category.Id))
                {
                    CreatedForm = null;
                }
            }

            Category = category;

            // Not awaited; CanSeeCustomForm is updated when the sync finishes.
            CheckCustomFormRequirement();
        }

        #endregion

        #region Priority

        private void ShowPriorityPopup()
        {
            IsPriorityPopupVisible = true;
        }

        /// <summary>
        /// Marks exactly the items whose Priority equals the selected one, compared by enum value,
        /// and stores the selected instance itself.
        /// </summary>
        public void SelectPriority(TicketPriorityVM selectedPriority)
        {
            foreach (var priority in Priorities)
                priority.IsMarked = priority.Priority == selectedPriority.Priority;

            SelectedTicketPriority = selectedPriority;
        }

        #endregion

        #region Custom Form

        private async Task ShowCustomForm()
        {
            // The owner sent to the form modal follows the same relation type rule as
            // CheckCustomFormRequirement, so the form shown is the one that check found.
            var isForSupportGroupCategory =
                    SupportGroup.CustomFormRelationType ==
                    CustomFormRelationType.SupportGroupCategory;

            await NavigationService.OpenModalAsync<CustomFormsViewModel>(
                new CustomFormInitModel
                {
                    Type = CustomFormType.HelpTicket,
                    OwnerId = isForSupportGroupCategory ? Category.Id : SupportGroup.Id,
                    IsBindToCategory = isForSupportGroupCategory,
                    OldCustomForm = CreatedForm
                },
                initVm =>
                {
                    initVm.IsHeaderVisible = true;
                    initVm.HeaderTitle = AppStrings.MoreInformation;
                    initVm.HeaderIcon = "title_requirements.png";

                    initVm.OnCloseCallback = param =>
                    {
                        if (param is CustomForm form)
                        {
                            // The close callback may not run on the UI thread, so CreatedForm, and
                            // the bindings that depend on it, are updated on the main thread.
                            Device.BeginInvokeOnMainThread(() => CreatedForm = form);
                        }
                    };
                });
        }

        #endregion

        #region -- Overrides --

        public override bool IsSaveBtnAvailable()
        {
            return IsTicketCanBeSaved();
        }

        /// <summary>
        /// Invalid input shows a required fields alert instead of saving; IsLoading blocks a second
        /// save while one is running.
        /// </summary>
        public override async Task Save()
        {
            if (IsLoading)
            {
                return;
            }

            if (!IsTicketCanBeSaved())
            {
                ShowAlertMessageAboutRequiredFields();

                return;
            }

            await SaveNewTicket();
        }

        /// <summary>
        /// The returned task is already completed; the save work is queued with
        /// InvokeOnMainThreadAsync and not awaited, so the caller does not see its outcome. Results
        /// are reported by toast, alert or closing the page.
        /// </summary>
        private Task SaveNewTicket()
        {
            if (IsLoading)
            {
                return Task.CompletedTask;
            }

            Device.InvokeOnMainThreadAsync(async () =>
            {
                IsLoading = true;

                try
                {
                    NewTicketModel.Subject = TicketTitle;
                    NewTicketModel.Description = TicketDescription;
                    // Missing values become 0; ToLong is applied to the string Ids of location,
                    // group and category.
                    NewTicketModel.SelectedLocationId = Location?.Id.ToLong() ?? 0;
                    NewTicketModel.SelectedSupportGroupId = SupportGroup?.Id.ToLong() ?? 0;
                    NewTicketModel.SelectedCategoryId = Category?.Id.ToLong() ?? 0;
                    NewTicketModel.SelectedRequesterId = Requester?.Id ?? 0;
                    // The enum value is sent as an int.
                    NewTicketModel.SelectedPriority = (int) SelectedTicketPriority.Priority;
                    NewTicketModel.CustomFormResponse = CreatedForm;
                    NewTicketModel.UniqueGuid = UniqueGuid;

                    // In old storage mode, attachments already uploaded with ticket id "0" go out
                    // with the create request.
                    if (Images.Count > 0 && 
                        UserProfileService.Settings.UserSettings.ApiUsage.SupportTicketAttachmentType ==
                        SupportTicketAttachmentType.ZennoVexOldStorage)
                    {
                        NewTicketModel.Attachments = Mapper.Map<IList<AttachmentVm>, IList<Attachment>>(Images
                            .Select(image => image.Attachment).ToArray());
                    }

                    // The chosen location must be the user's primary or one of their additional
                    // locations; a null primary location counts as 0. Example: primary 5,
                    // additional [7], chosen 9 shows an alert and returns, and finally clears
                    // IsLoading. A location Id of 0 skips the check.
                    if (NewTicketModel.SelectedLocationId > 0)
                    {
                        var userLocations = new List<long>
                        {
                            UserProfileService.Profile.PrimaryLocationId.GetValueOrDefault()
                        };

                        userLocations.AddRange(UserProfileService.Profile.AdditionalLocationIds);

                        if (userLocations.All(x => x != NewTicketModel.SelectedLocationId))
                        {
                            UserDialogs.Instance.Alert(AppStrings.MobileRequestorLocationError);
                            return;
                        }
                    }

                    var ticketId = await TicketService.CreateNewTicket(NewTicketModel);

                    // A ticket id of 0 or less is treated as failure and the page stays open.
                    if (ticketId > 0)
                    {
                        // In the other storage mode, prepared attachments are linked only after
                        // the ticket exists, using the new id set on the model.
                        if (Images.Count > 0 &&
                            UserProfileService.Settings.UserSettings.ApiUsage.SupportTicketAttachmentType ==
                            SupportTicketAttachmentType.SELNERIOStorage)
                        {
                            NewTicketModel.Id = ticketId.ToString();
                            await AttachmentService.AddAttachments(
                                type: AttachmentType.Ticket,
                                owner: NewTicketModel,
                                attachments: Mapper.Map<IEnumerable<AttachmentVm>, Attachment[]>(Images.Select(image => image.Attachment)));
                        }

                        AppStrings.Successful.ToToast();
                        // The new ticket id is passed back to whoever opened this page.
                        await NavigationService.CloseAsync(this, true, ticketId);
                    }
                    else
                    {
                        AppStrings.Error.ToToast(ToastNotifier.ToastType.Error);
                    }
                }
                finally
                {
                    IsLoading = false;
                }
            });

            return Task.CompletedTask;
        }

        private void ShowAlertMessageAboutRequiredFields()
        {
            Device.InvokeOnMainThreadAsync(async () =>
            {
                await UserDialogs.Instance.AlertAsync(
                AppStrings.ThereAreStillRequiredFieldsNeedToBeFilledTicket,
                AppStrings.RequiredFields,
                AppStrings.OK);
            });
        }

        /// <summary>
        /// Title and description must have non-whitespace text, a location and a real requester (Id
        /// &gt; 0) must be set, a real group must be chosen, and nothing may be loading. When
        /// CanSeeCustomForm is true, the form must also be answered; a category is never required.
        /// </summary>
        private bool IsTicketCanBeSaved()
        {
            if (string.IsNullOrWhiteSpace(TicketTitle) ||
                string.IsNullOrWhiteSpace(TicketDescription) ||
                Location == null ||
                !(Requester?.Id > 0) ||
                SupportGroup?.Id == null ||
                IsLoading)
            {
                return false;
            }

            return !CanSeeCustomForm || !IsCustomFormNotAnswered;
        }

        #endregion

        /// <summary>
        /// Cleared in Dispose; nothing in this class invokes it.
        /// </summary>
        public Action OnHideKeyboard;
    }
}
