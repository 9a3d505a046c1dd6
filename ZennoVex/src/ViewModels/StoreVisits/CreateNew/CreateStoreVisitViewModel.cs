/*
 * Drives the screen that creates a store visit. It collects a visit type, a location, a conductor
 * and a receiver (each either a specific user or a role) and an optional future date, then hands
 * them to the store visit module. Picker commands open modal selectors, and their close callbacks
 * write the chosen value into private fields and bindable properties. Every such change ends in
 * UpdateUIAfterSVInfoChange, which re-raises SaveBtnColor so bindings re-read it. Choosing a
 * location, including the login location applied in LoadData, resets conductor and receiver. Save
 * repeats the checks with a toast per missing field, calls the module, reports the result through
 * OnCreated and closes the page.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using ZennoVex.Helpers;
using ZennoVex.Providers;
using ZennoVex.ViewModels.BaseViewModels;
using ZennoVex.ViewModels.Popups.DateSelector;
using ZennoVex.ViewModels.Popups.Selectors;
using System.Collections.Generic;
using ZennoVex.Services.App.Models.Common;
using System.Linq;
using ZennoVex.Models.Common;
using ZennoVex.ViewModels.Popups.Selectors.DataProvider;
using ZennoVex.ViewModels.Popups.Selectors.DataProvider.StoreVisits;
using ZennoVex.Extensions;
using ZennoVex.Models.StoreVisits;
using Splat;
using ZennoVex.Modules.StoreVisitModule;
using ZennoVex.Services.App.Services.StoreVisits;
using ZennoVex.Services.App.Models.StoreVisits;
using ZennoVex.Models.UserProfile;
using Xamarin.Forms;
using AutoMapper;
using ZennoVex.Services.App.Models.UserProfile;
using ZennoVex.Services.Utilities.Device;
using ZennoVex.Resources;
using Acr.UserDialogs;
using ToastNotifier = ZennoVex.Providers.ToastNotifier;

namespace ZennoVex.ViewModels.StoreVisits.CreateNew
{
    public class CreateStoreVisitViewModel : BaseViewModel
    {
        #region Private members

        /// <summary>
        /// Resolved through the Splat locator on every access rather than cached, so each call site
        /// gets whatever instance is registered at that moment.
        /// </summary>
        private IStoreVisitModule StoreVisitModule => Locator.Current.GetService<IStoreVisitModule>();

        private IStoreVisitService StoreVisitService => Locator.Current.GetService<IStoreVisitService>();

        #region SV Management

        /// <summary>
        /// When true, SelectVisitType and SelectLocation return without opening their pickers. Type
        /// and location can then only be set through SelectSVTypeForSVTask and
        /// SelectLocationForSVTask.
        /// </summary>
        private bool _isNewSVForSVTask;
        public bool IsNewSVForSVTask
        {
            get => _isNewSVForSVTask;
            set
            {
                _isNewSVForSVTask = value;
                OnPropertyChanged(nameof(IsNewSVForSVTask));
            }
        }

        #endregion

        #region Location

        private string _locationName = AppStrings.StateStreetStore;
        /// <summary>
        /// -1 means no location chosen. LoadData uses it to decide whether to apply the login
        /// location, and the user pickers and both save checks treat any negative value as missing.
        /// 0 counts as a valid location.
        /// </summary>
        private long _locationId = -1;
        public string LocationName
        {
            get => _locationName;
            set
            {
                _locationName = value;
                OnPropertyChanged(nameof(LocationName));
            }
        }

        #endregion

        #region Conductor

        private ImageSource _conductorSource = "no_account_photo.png";
        private string _conductorName = "-";
        private bool _conductToUserChosen;
        /// <summary>
        /// Placeholder role with Id 0; an Id of 0 is what the save checks treat as no role
        /// conductor chosen.
        /// </summary>
        private RoleVm _roleConductors = new RoleVm
        {
            Name = "-",
            Id = 0
        };

        public ImageSource ConductorSource
        {
            get => _conductorSource;
            set
            {
                _conductorSource = value;
                OnPropertyChanged(nameof(ConductorSource));
            }
        }
        public string ConductorName { get => _conductorName;
            set
            {
                _conductorName = value;
                OnPropertyChanged(nameof(ConductorName));
            }
        }

        public bool ConductToUserChosen { get => _conductToUserChosen;
            set{
                _conductToUserChosen = value;
                OnPropertyChanged(nameof(ConductToUserChosen));
            }
        }

        /// <summary>
        /// Besides notifying, the setter refreshes the save button, so assigning a role from any
        /// path (picker, auto-pick, reset) updates its state.
        /// </summary>
        public RoleVm RoleConductors { get => _roleConductors;
            set{
                _roleConductors = value;
                OnPropertyChanged(nameof(RoleConductors));
                UpdateUIAfterSVInfoChange();
            }
        }
        #endregion

        #region Receiver

        private ImageSource _receiverSource = "no_account_photo.png";
        private string _receiverName = "-";
        private bool _receiveToUserChosen;
        /// <summary>
        /// Placeholder role with Id 0; an Id of 0 is what the save checks treat as no role receiver
        /// chosen.
        /// </summary>
        private RoleVm _roleReceivers = new RoleVm
        {
            Name = "-",
            Id = 0
        };

        public bool ReceiveToUserChosen
        {
            get => _receiveToUserChosen;
            set
            {
                _receiveToUserChosen = value;
                OnPropertyChanged(nameof(ReceiveToUserChosen));
            }
        }

        public ImageSource ReceiverSource
        {
            get => _receiverSource;
            set
            {
                _receiverSource = value;
                OnPropertyChanged(nameof(ReceiverSource));
            }
        }
        public string ReceiverName { get => _receiverName; 
            set
            {
                _receiverName = value;
                OnPropertyChanged(nameof(ReceiverName));
            }
        }

        public RoleVm RoleReceivers { get => _roleReceivers;
            set
            {
                _roleReceivers = value;
                OnPropertyChanged(nameof(RoleReceivers));
                UpdateUIAfterSVInfoChange();
            }
        }

        #endregion

        private string _visitTypeName = "-";
        /// <summary>
        /// Empty means no visit type picked yet; the save checks reject it.
        /// </summary>
        private string _visitTypeGuid = string.Empty;

        private bool _isFutureVisit;
        private bool _isStoreVisitForNowDisabled;
        private string _dateValue = AppStrings.SelectADate;
        /// <summary>
        /// Captured when the view model is constructed and only used to bound the date popup and
        /// pick its initial date.
        /// </summary>
        private DateTime _minDate = DateTime.Today;
        private DateTime _maxDate = DateTime.MaxValue;
        private bool _isSelfVisit;
        private bool _isPrivateVisit;
        /// <summary>
        /// 0 means no user conductor. The value is kept even while a role conductor is in use, and
        /// Save only sends it when ConductToUserChosen is true.
        /// </summary>
        private long _conductorId;
        /// <summary>
        /// 0 means no user receiver; cleared to 0 whenever the location changes.
        /// </summary>
        private long _receiverId;
        /// <summary>
        /// Null until a date is confirmed in the popup; required only when IsFutureVisit is true.
        /// </summary>
        private DateTime? _date;

        #endregion

        /// <summary>
        /// Invoked after a successful save with the created visit and a flag telling the subscriber
        /// whether to open it; cleared in Dispose.
        /// </summary>
        public Action<StoreVisit, bool> OnCreated;

        #region Public members

        public string VisitTypeName
        {
            get => _visitTypeName;
            set
            {
                _visitTypeName = value;
                OnPropertyChanged(nameof(VisitTypeName));
            }
        }

        public bool IsFutureVisit
        {
            get => _isFutureVisit;
            set
            {
                _isFutureVisit = value;
                OnPropertyChanged(nameof(IsFutureVisit));
            }
        }

        public bool IsStoreVisitForNowDisabled
        {
            get => _isStoreVisitForNowDisabled;
            set
            {
                _isStoreVisitForNowDisabled = value;
                OnPropertyChanged(nameof(IsStoreVisitForNowDisabled));
            }
        }

        public string DateValue
        {
            get => _dateValue;
            set
            {
                _dateValue = value;
                OnPropertyChanged(nameof(DateValue));
            }
        }
        public DateTime MinDate
        {
            get => _minDate;
            set
            {
                _minDate = value;
                OnPropertyChanged(nameof(MinDate));
            }
        }

        /// <summary>
        /// Raising MaxDate to today or earlier forces a future visit and disables the
        /// schedule-for-now option.
        /// </summary>
        public DateTime MaxDate
        {
            get => _maxDate;
            set
            {
                _maxDate = value;
                OnPropertyChanged(nameof(MaxDate));

                CheckForMaxAvailableDate();
            }
        }

        public bool IsSelfVisit
        {
            get => _isSelfVisit;
            set
            {
                _isSelfVisit = value;
                OnPropertyChanged(nameof(IsSelfVisit));
            }
        }

        public bool IsPrivateVisit
        {
            get => _isPrivateVisit;
            set
            {
                _isPrivateVisit = value;
                OnPropertyChanged(nameof(IsPrivateVisit));
            }
        }

        #region Commands

        /// <summary>
        /// Each read of a command property builds a new LockedCommand around the handler.
        /// </summary>
        public ICommand SelectVisitTypeCommand => new LockedCommand(SelectVisitType);

        public ICommand SelectLocationCommand => new LockedCommand(SelectLocation);

        public ICommand SelectUserConductorCommand => new LockedCommand(SelectUserConductor);
        public ICommand SelectRoleConductorCommand => new LockedCommand(SelectRoleConductor);

        public ICommand ConductToUserSelectedCommand => new LockedCommand(ConductToUserSelected);
        public ICommand ConductToRoleSelectedCommand => new LockedCommand(ConductToRoleSelected);
        public ICommand ReceiveToUserSelectedCommand => new LockedCommand(ReceiveToUserSelected);
        public ICommand ReceiveToRoleSelectedCommand => new LockedCommand(ReceiveToRoleSelected);

        public ICommand SelectUserReceiverCommand => new LockedCommand(SelectUserReceiver);
        public ICommand SelectRoleReceiverCommand => new LockedCommand(SelectRoleReceiver);

        public ICommand SelectFutureVisitCommand => new LockedCommand(SelectFutureVisit);

        public ICommand SelectScheduleForNowCommand => new LockedCommand(SelectScheduleForNow);

        public ICommand SelectDateCommand => new LockedCommand(SelectDate);

        #endregion

        #endregion
        public CreateStoreVisitViewModel()
        {
            BarTitle = AppStrings.NewStoreVisit;
            SaveBtnText = AppStrings.Create;
        }
        public override void Initialize(object navigationData = null)
        {
            base.Initialize(navigationData);
        }

        public override async Task<bool> HandleClose()
        {
            // The result is the negation of the confirmation: true when the user answers No to the
            // cancel prompt, false when they confirm.
            return !await UserDialogs.Instance.ConfirmAsync(AppStrings.CancelStoreVisitsCreationMessage , AppStrings.AreYouSure, AppStrings.Yes, AppStrings.No);
        }

        public override void Dispose()
        {
            // Dropping the callback means a subscriber is not held or invoked by this instance
            // after disposal.
            OnCreated = null;
            base.Dispose();
        }

        /// <summary>
        /// Applies a type without the picker, through the same handler the picker uses; a null
        /// argument leaves the current type untouched.
        /// </summary>
        public void SelectSVTypeForSVTask(StoreVisitTypeVm storeVisitType)
        {
            if (storeVisitType == null)
            {
                return;
            }

            var param = storeVisitType as object;
            OnStoreVisitTypeSelected(param);
        }

        /// <summary>
        /// Applies a location without the picker. Because it goes through OnLocationSelected, it
        /// also resets conductor and receiver; a null argument changes nothing.
        /// </summary>
        public void SelectLocationForSVTask(LocationVm locationModel)
        {
            if (locationModel == null)
            {
                return;
            }

            var param = locationModel as object;
            OnLocationSelected(param);
        }

        public override async Task LoadData()
        {
            await base.LoadData();

            // Applies the user's login location only if no location was set before loading. A
            // location supplied through SelectLocationForSVTask beforehand is kept.
            if (_locationId < 0)
            {
                OnLocationSelected(Mapper.Map<LocationVm>(UserProfileService.Profile.LoginLocation));
            }

            // Runs after the location step, which has already started its own reset, so the
            // current user ends up as the user conductor either way.
            SetupCurrentUserAsConductor();

            DefaultSetup();

            UpdateUIAfterSVInfoChange();
        }

        private void DefaultSetup()
        {
            // Both sides start in "specific user" mode; the role options only take effect after
            // the user switches to them.
            ConductToUserChosen = true;
            ReceiveToUserChosen = true;
        }

        /// <summary>
        /// Clears everything tied to the previous location. The conductor falls back to the current
        /// user, while the receiver is emptied.
        /// </summary>
        private async Task ResetConductorsAndReceivers()
        {
            SetupCurrentUserAsConductor();

            RoleConductors = new RoleVm
            {
                Name = "-",
                Id = 0
            };
            var roleConductors = await SynchronizeRoleConductors();
            // Auto-selects a role only when the location offers exactly one. Zero, several, or a
            // null list (where ?.Count yields null) all leave the "-" placeholder with Id 0.
            if (roleConductors?.Count == 1)
            {
                RoleConductors = roleConductors.First();
            }

            _receiverId = 0;
            ReceiverName = "-";
            ReceiverSource = "no_account_photo.png";

            RoleReceivers = new RoleVm
            {
                Name = "-",
                Id = 0
            };
            var roleReceivers = await SynchronizeRoleReceivers();
            if (roleReceivers?.Count == 1)
            {
                RoleReceivers = roleReceivers.First();
            }

            UpdateUIAfterSVInfoChange();
        }

        private async Task SelectVisitType()
        {
            if (IsNewSVForSVTask)
            {
                return;
            }

            await NavigationService.OpenModalAsync<CommonItemSelectorViewModel>(new StoreVisitTypesDataProvider(false), initVm =>
            {
                initVm.BarTitle = AppStrings.SelectType;
                initVm.OnCloseCallback = OnStoreVisitTypeSelected;
                initVm.EmptyListPlaceholder = AppStrings.NoDataFound;
            });
        }

        private void OnStoreVisitTypeSelected(object param)
        {
            // Any other value, such as null from a dismissed selector, keeps the previous type but
            // still refreshes the button.
            if (param is StoreVisitTypeVm svType)
            {
                _visitTypeGuid = svType.Guid;
                VisitTypeName = svType.Name;
            }
            UpdateUIAfterSVInfoChange();
        }

        private async Task SelectLocation()
        {
            if (IsNewSVForSVTask)
            {
                return;
            }

            await NavigationService.OpenModalAsync<CommonItemSelectorViewModel>(new StoreVisitLocationsDataProvider(), initVm =>
            {
                initVm.BarTitle = AppStrings.LocationTitle;
                initVm.OnCloseCallback = OnLocationSelected;
                initVm.EmptyListPlaceholder = AppStrings.NoDataFound;
            });
        }

        private void OnLocationSelected(object param)
        {
            if (param is LocationVm location)
            {
                // Id is converted with ToLong because it is stored as a long and passed to the
                // data providers and the module.
                _locationId = location.Id.ToLong();
                LocationName = location.Name;
            }

            // Runs for any param, even a non-location one, so closing the picker without a choice
            // still resets conductor and receiver. The call is not awaited, so the role lookups
            // finish after this method returns; the role setters refresh the button themselves
            // when they complete.
            ResetConductorsAndReceivers();
            UpdateUIAfterSVInfoChange();
        }

        private void ConductToUserSelected()
        {
            ConductToUserChosen = true;
            UpdateUIAfterSVInfoChange();
        }

        private void ConductToRoleSelected()
        {
            ConductToUserChosen = false;
            UpdateUIAfterSVInfoChange();
        }

        private async Task SelectUserConductor()
        {
            // Conductor candidates depend on the location, so the picker is only offered once
            // _locationId is non-negative; otherwise a warning toast is shown.
            if (_locationId >= 0)
            {
                await NavigationService.OpenModalAsync<CommonItemSelectorViewModel>(new ConductorsDataProvider(_locationId), initVm =>
                {
                    initVm.BarTitle = AppStrings.FindConductor;
                    initVm.OnCloseCallback = OnUserConductorAssigned;
                    initVm.EmptyListPlaceholder = AppStrings.NoDataFound;
                });
            }
            else
            {
                AppStrings.PleaseSetLocationFirstError.ToToast(ToastNotifier.ToastType.Warning);
            }
        }

        private void OnUserConductorAssigned(object param)
        {
            if (param is UserVm user)
            {
                _conductorId = user.Id;
                ConductorName = user.Name;
                // Users without an icon fall back to the same placeholder image used before any
                // user is chosen.
                ConductorSource = user.Icon ?? "no_account_photo.png";
            }
            UpdateUIAfterSVInfoChange();
        }

        private async Task<IList<RoleLevelVm>> SynchronizeRoleConductors()
        {
            // Roles are fetched for the current _locationId, so results change whenever the
            // location changes.
            var roles = await StoreVisitModule.GetRoleConductors(_locationId);

            var mappedItems = Mapper.Map<IList<RoleLevelVm>>(roles);

            // A null mapping result produces an error toast and is returned as null.
            // ResetConductorsAndReceivers then leaves the placeholder role in place.
            if (mappedItems == null)
            {
                AppStrings.Error.ToToast(ToastNotifier.ToastType.Error);
            }

            return mappedItems;
        }

        private async Task SelectRoleConductor()
        {
            // The provider's search argument is ignored; every search reloads the full role list
            // for the current location.
            await NavigationService.OpenModalAsync<CommonItemSelectorViewModel>(new SimpleLocalSearchDataProvider(async args => await SynchronizeRoleConductors()), initVm =>
            {
                initVm.AllowOfflineExecution = true;
                initVm.BarTitle = AppStrings.ChooseRole;
                initVm.OnCloseCallback = OnRoleCondutorsSelected;
                initVm.EmptyListPlaceholder = AppStrings.NoRoles;
            });
        }

        /// <summary>
        /// Ignores null and anything that is not a RoleLevelVm. A valid role goes through the
        /// RoleConductors setter, which also refreshes the save button.
        /// </summary>
        public void OnRoleCondutorsSelected(object item)
        {
            if (item != null)
            {
                if (item is RoleLevelVm selectedRole)
                {
                    RoleConductors = selectedRole;
                }
            }
        }

        private void SetupCurrentUserAsConductor()
        {
            // The profile Id is stored as a string and converted here. Save later compares it back
            // by string against this value to decide whether the created visit should be opened.
            _conductorId = UserProfileService.Profile.Id.ToLong();
            ConductorName = UserProfileService.Profile.Name;
            var profile =  Mapper.Map<UserProfileVm>(UserProfileService.Profile);
            // Falls back to the placeholder image when mapping yields null or the profile has no
            // icon.
            var icon = profile?.Icon ?? "no_account_photo.png";
            var source = icon;
            ConductorSource = icon;
            ConductorSource = source;
        }

        private void ReceiveToUserSelected()
        {
            ReceiveToUserChosen = true;
            UpdateUIAfterSVInfoChange();
        }

        private void ReceiveToRoleSelected()
        {
            ReceiveToUserChosen = false;
            UpdateUIAfterSVInfoChange();
        }

        private async Task SelectUserReceiver()
        {
            // Receiver candidates depend on the location, so the picker is only offered once
            // _locationId is non-negative; otherwise a warning toast is shown.
            if (_locationId >= 0)
            {
                await NavigationService.OpenModalAsync<CommonItemSelectorViewModel>(new ReceiversDataProvider(_locationId), initVm =>
                {
                    initVm.BarTitle = AppStrings.FindReceiver;
                    initVm.OnCloseCallback = OnReceiverAssigned;
                    initVm.EmptyListPlaceholder = AppStrings.NoDataFound;
                });
            }
            else
            {
                AppStrings.PleaseSetLocationFirstError.ToToast(ToastNotifier.ToastType.Warning);
            }
        }

        private void OnReceiverAssigned(object param)
        {
            if (param is UserVm user)
            {
                _receiverId = user.Id;
                ReceiverName = user.Name;
                ReceiverSource = user.Icon ?? "no_account_photo.png";
            }
            UpdateUIAfterSVInfoChange();
        }

        private async Task<IList<RoleLevelVm>> SynchronizeRoleReceivers()
        {
            // Same shape as SynchronizeRoleConductors, but it asks the module for receiver roles
            // of the current location.
            var roles = await StoreVisitModule.GetRoleReceivers(_locationId);
            
            var mappedItems = Mapper.Map<IList<RoleLevelVm>>(roles);

            if (mappedItems == null)
            {
                AppStrings.Error.ToToast(ToastNotifier.ToastType.Error);
            }

            return mappedItems;
        }

        private async Task SelectRoleReceiver()
        {
            await NavigationService.OpenModalAsync<CommonItemSelectorViewModel>(new SimpleLocalSearchDataProvider(async args => await SynchronizeRoleReceivers()), initVm =>
            {
                initVm.AllowOfflineExecution = true;
                initVm.BarTitle = AppStrings.ChooseRole;
                initVm.OnCloseCallback = OnRoleReceiversSelected;
                initVm.EmptyListPlaceholder = AppStrings.NoRoles;
            });
        }

        /// <summary>
        /// Ignores null and anything that is not a RoleLevelVm. A valid role goes through the
        /// RoleReceivers setter, which also refreshes the save button.
        /// </summary>
        public void OnRoleReceiversSelected(object item)
        {
            if (item != null)
            {
                if (item is RoleLevelVm selectedRole)
                {
                    RoleReceivers = selectedRole;
                }
            }
        }

        private async Task SelectDate()
        {
            var dateSelectorPopup = await NavigationService.OpenModalAsync<DateSelectorViewModel>(null, initVm =>
            {
                // The date word is lower-cased and then title-cased by the current culture before
                // being appended to the store visit label.
                initVm.BarTitle = $"{AppStrings.StoreVisit} {System.Globalization.CultureInfo.CurrentCulture.TextInfo.ToTitleCase(AppStrings.Date.ToLower())}";
                initVm.SelectDateButtonTitle = AppStrings.SetVisitDate;
                initVm.MinDate = _minDate;
                initVm.MaxDate = _maxDate;
            });
            // Seeds the popup with the earlier choice if it still lies within the range (compared
            // by date only), else today if today fits, else the minimum. For example, with
            // _minDate three days ahead and no earlier date, today is out of range and the popup
            // opens on _minDate.
            if (_date != null && _minDate <= _date.Value.Date && _maxDate >= _date.Value.Date)
            {
                dateSelectorPopup.InitSelectedDate(_date.Value);
            }
            else if (_minDate <= DateTime.Today && _maxDate >= DateTime.Today)
            {
                dateSelectorPopup.InitSelectedDate(DateTime.Today);
            }
            else
            {
                dateSelectorPopup.InitSelectedDate(_minDate);
            }

            // The callback is attached after the popup opens. A DateTime result stores and formats
            // the date; any other result leaves the date unchanged and only refreshes the button.
            dateSelectorPopup.OnCloseCallback = e =>
            {
                if (e is DateTime startDate)
                {
                    _date = startDate;
                    DateValue = startDate.ToDateTimeFormat(DateTimeFormatType.DateFormat);
                }
                
                UpdateUIAfterSVInfoChange();
            };

        }

        private void SelectFutureVisit()
        {
            IsFutureVisit = true;
            UpdateUIAfterSVInfoChange();
        }

        private void SelectScheduleForNow()
        {
            // Once the maximum date has forced a future visit, the "now" option is ignored;
            // nothing in this class sets IsStoreVisitForNowDisabled back to false.
            if (IsStoreVisitForNowDisabled)
            {
                return;
            }
            IsFutureVisit = false;
            UpdateUIAfterSVInfoChange();
        }

        private void CheckForMaxAvailableDate()
        {
            // Compare returns 0 or less when MaxDate is today or earlier. For example, MaxDate
            // equal to today switches to a future visit before the flag is set, because
            // SelectScheduleForNow would refuse once it is true.
            if (DateTime.Compare(MaxDate, DateTime.Today) <= 0)
            {
                SelectFutureVisit();
                IsStoreVisitForNowDisabled = true;
            }
        }


        private bool IsStoreVisitCantBeSaved()
        {
            // Returns true if any requirement is unmet. A conductor or receiver counts as set if
            // the id for the chosen mode is non-zero. A date is needed only for future visits, and
            // an ongoing save also blocks saving.
            return _locationId < 0
                   || (ConductToUserChosen ? _conductorId == 0 : RoleConductors.Id == 0)
                   || (ReceiveToUserChosen ? _receiverId == 0 : RoleReceivers.Id == 0)
                   || string.IsNullOrEmpty(_visitTypeGuid)
                   || (_isFutureVisit && !_date.HasValue)
                   || IsLoading;
        }

        /// <summary>
        /// The save button counts as available exactly when none of the requirements in
        /// IsStoreVisitCantBeSaved fail.
        /// </summary>
        public override bool IsSaveBtnAvailable()
        {
            return !IsStoreVisitCantBeSaved();
        }
        public override async Task Save()
        {
            // Guards against a second save while one is in flight; IsLoading is set before the
            // module call and cleared in finally.
            if (IsLoading)
            {
                return;
            }

            // The checks run in the order type, location, conductor, receiver, date, and only the
            // first failure is toasted. Here the type is tested with IsNullOrWhiteSpace, while the
            // button check uses IsNullOrEmpty, so a whitespace guid can enable the button yet
            // still stop here.
            if (string.IsNullOrWhiteSpace(_visitTypeGuid))
            {
                AppStrings.TypeRequiredError.ToToast(ToastNotifier.ToastType.Error);
                return;
            }

            if (_locationId < 0)
            {
                AppStrings.LocationRequiredError.ToToast(ToastNotifier.ToastType.Error);
                return;
            }

            if (ConductToUserChosen ? _conductorId == 0 : RoleConductors.Id == 0)
            {
                AppStrings.ConductorRequiredError.ToToast(ToastNotifier.ToastType.Error);
                return;
            }

            if (ReceiveToUserChosen ? _receiverId == 0 : RoleReceivers.Id == 0)
            {
                AppStrings.ReceiverRequiredError.ToToast(ToastNotifier.ToastType.Error);
                return;
            }

            if (_isFutureVisit && !_date.HasValue)
            {
                AppStrings.DateRequiredError.ToToast(ToastNotifier.ToastType.Error);
                return;
            }
            try
            {
                IsLoading = true;

                // For each side, only one of the user id and role id is sent and the other is 0,
                // according to the chosen mode. The date is passed even for a "now" visit if one
                // was picked earlier.
                StoreVisit createdStoreVisit = await StoreVisitModule.SaveStoreVisitSchedule(
                    _locationId,
                    ConductToUserChosen ? _conductorId : 0,
                    ConductToUserChosen ? 0 : RoleConductors.Id,
                    ReceiveToUserChosen ? _receiverId : 0,
                    ReceiveToUserChosen ? 0 : RoleReceivers.Id,
                    IsFutureVisit,
                    _date,
                    _isSelfVisit,
                    _isPrivateVisit,
                    _visitTypeGuid);


                // Read after the awaited call, so if the page was disposed meanwhile, OnCreated is
                // already null and no callback fires.
                var callbackAction = OnCreated;

                if (createdStoreVisit != null)
                {
                   
                    // The string comparison uses _conductorId whether or not a role was chosen as
                    // conductor. For example, profile Id "42" and _conductorId 42 give "42" ==
                    // "42", so the flag is true.
                    var needOpenCreatedStoreVisit =
                        UserProfileService.Profile.Id == _conductorId.ToString();

                    // Future visits are not opened for the conductor unless the device is in
                    // landscape tablet mode.
                    if (needOpenCreatedStoreVisit && IsFutureVisit && !DeviceService.IsLandscapeTabletMode)
                    {
                        needOpenCreatedStoreVisit = false;
                    }

                    callbackAction?.Invoke(createdStoreVisit, needOpenCreatedStoreVisit);

                }
                // Closes the page whether or not the module returned a visit. An exception from
                // the module skips the close but still clears IsLoading through finally.
                await NavigationService.CloseAsync(this, true);
            }
            finally
            {
                IsLoading = false;
            }
        }

        /// <summary>
        /// Single hook called after every change to visit data, so the save button state is
        /// re-evaluated in one place.
        /// </summary>
        private void UpdateUIAfterSVInfoChange()
        {
            UpdateSaveButtonColor();
        }

        public void UpdateSaveButtonColor()
        {
            // Only raises the change notification for SaveBtnColor, so bindings re-read it.
            OnPropertyChanged(nameof(SaveBtnColor));
        }
    }
}
