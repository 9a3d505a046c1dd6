/*
 * Backs the user settings screen. It copies the current profile from UserProfileService into
 * bindable properties, and opens selector popups whose close callbacks change location, time zone
 * or language on the server, reload the user and then run LoadData again. It also handles the
 * push-notification primary location choice, keeping the flag, id and name keys in
 * Application.Current.Properties in step with the server registration, and reads them back in
 * SetupDeviceLocationVisability. A toolbar menu offers a password change, impersonation when
 * permitted, and a cache wipe that re-creates the user's private Realm.
 */
using ZennoVex.Resources;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using ZennoVex.Services.App.Services.Common;
using ZennoVex.Services.App.Services.Dashboards;
using ZennoVex.Services.App.Services.Tasks.TaskLists;
using ZennoVex.Services.App.Services.DeferredActions;
using ZennoVex.ViewModels.BaseViewModels;
using ZennoVex.ViewModels.Popups.Selectors;
using Splat;
using Xamarin.Forms;
using FFImageLoading.Forms;
using Acr.UserDialogs;
using ZennoVex.Extensions;
using ZennoVex.Services.Api.Models.Notifications;
using ZennoVex.Services.Data.Core;
using ZennoVex.Services.App.Services.News;
using ZennoVex.Services.App.Services.UseBy;
using System.Linq;
using ZennoVex.Services.App.Services.TaskViews;
using ZennoVex.Services.App.Services.App;
using ZennoVex.Models.Common;
using ZennoVex.Helpers;
using ZennoVex.Services.App.Services.UserProfiles;

using AutoMapper;
using FFImageLoading;
using ZennoVex.ViewModels.Popups.Selectors.DataProvider.Users;
using ZennoVex.Services.App.Models.Common;
using FFImageLoading.Cache;
using ZennoVex.Services.App.Services.QuickWalks;
using Xamarin.Essentials;

namespace ZennoVex.ViewModels.Users
{
	public class UserSettingsViewModel : CachingBaseViewModel
	{
        /// <summary>
        /// Whether notifications use the primary location. It is set from stored app properties in
        /// SetupDeviceLocationVisability and by the register and deregister calls. It decides what
        /// DeviceLocationNotificationText returns, but has no notifying setter, so callers raise
        /// that property's change themselves.
        /// </summary>
        private bool _isShouldToUsePrimaryLocation;

        private string _locationLabel = string.Empty;
        private string _timeZoneLabel = string.Empty;
        private string _languageLabel = string.Empty;

        /// <summary>
        /// Placeholder shown until LoadData or OnPhotoCallback replaces it with the profile
        /// picture.
        /// </summary>
        private ImageSource _userImage = ImageSource.FromFile("no_account_photo.png");
        private string _userName = string.Empty;
        private string _userEmail = string.Empty;
        private string _userRoles = string.Empty;
        private string _userLocation = string.Empty;

        private bool _isNotificationPopupVisible = false;
        private bool _isMyPrimaryLocationUse = false;
        private bool _isNoLocationUse = false;

        private string _deviceLocationNotificationText = string.Empty;

        private bool _isUserTimeZoneAvailable = false;

        private string _userTimeZone = string.Empty;
        private string _userLanguage = string.Empty;

        private bool _isUserLanguageVisible = false;

        private ZennoVex.Services.App.Models.UserProfile.UserProfile _userProfile;
        private bool _isChangePhotoAvailable;

        /// <summary>
        /// These service properties resolve from Splat's Locator on every access instead of caching
        /// an instance.
        /// </summary>
        ILocationService LocationService => Locator.Current.GetService<ILocationService>();

        IDeferredActionService DeferredActionService => Locator.Current.GetService<IDeferredActionService>();

        IAppService AppService => Locator.Current.GetService<IAppService>();

        public bool IsLocationFieldVisible => true;

        /// <summary>
        /// Evaluated on each read, so the permission check runs whenever a binding re-reads it.
        /// </summary>
        public bool IsPrimaryLocationStackVisible => PermissionService.HasPermissionForPrimaryLocationNotification();

        public bool DeferredQueueDebugEnabled => false;

        /// <summary>
        /// The getter always returns the localized resource string and never the stored field.
        /// Raising the change notification only makes bindings re-read the resource, which matters
        /// after a language switch.
        /// </summary>
        public string LocationLabel
        {
            get { return ZennoVex.Resources.AppStrings.LOCATION; }
            set
            {
                _locationLabel = value;
                OnPropertyChanged("LocationLabel");
            }
        }

        public string TimeZoneLabel
        {
            get { return ZennoVex.Resources.AppStrings.TIME_ZONE; }
            set
            {
                _timeZoneLabel = value;
                OnPropertyChanged("TimeZoneLabel");
            }
        }

        public string LanguageLabel
        {
            get { return ZennoVex.Resources.AppStrings.LANGUAGE; }
            set
            {
                _languageLabel = value;
                OnPropertyChanged("LanguageLabel");
            }
        }

        public string DeviceLocationLabel => ZennoVex.Resources.AppStrings.DeviceLocationForNotifications;

        public ImageSource UserImage
        {
            get { return _userImage; }
            set
            {
                _userImage = value;
                OnPropertyChanged("UserImage");
            }
        }

        public string UserName
        {
            get { return _userName; }
            set
            {
                _userName = value;
                OnPropertyChanged("UserName");
            }
        }

        public string UserEmail
        {
            get { return _userEmail; }
            set
            {
                _userEmail = value;
                OnPropertyChanged("UserEmail");
            }
        }

        public string UserRoles
        {
            get { return _userRoles; }
            set
            {
                _userRoles = value;
                OnPropertyChanged("UserRoles");
            }
        }

        public string UserLocation
        {
            get { return _userLocation; }
            set
            {
                _userLocation = value;
                OnPropertyChanged("UserLocation");
            }
        }

        public string DeviceLocationNotificationText
        {
            // When primary-location use is off, this returns the NoLocation resource whatever text
            // was stored.
            get { return _isShouldToUsePrimaryLocation ? _deviceLocationNotificationText : ZennoVex.Resources.AppStrings.NoLocation; }
            set
            {
                _deviceLocationNotificationText = value;
                OnPropertyChanged("DeviceLocationNotificationText");
            }
        }

        public bool IsNotificationPopupVisible
        {
            get { return _isNotificationPopupVisible; }
            set
            {
                _isNotificationPopupVisible = value;
                OnPropertyChanged("IsNotificationPopupVisible");
                // IsPopoverVisible is derived from this flag, so its change is raised here too.
                OnPropertyChanged("IsPopoverVisible");
            }
        }

        public override bool IsPopoverVisible
        {
            get { return base.IsPopoverVisible || IsNotificationPopupVisible; }
        }

        public bool IsMyPrimaryLocationUse
        {
            get { return _isMyPrimaryLocationUse; }
            set
            {
                _isMyPrimaryLocationUse = value;
                OnPropertyChanged("IsMyPrimaryLocationUse");
            }
        }

        public bool IsNoLocationUse
        {
            get { return _isNoLocationUse; }
            set
            {
                _isNoLocationUse = value;
                OnPropertyChanged("IsNoLocationUse");
            }
        }

        public bool IsUserTimeZoneAvailable
        {
            get { return _isUserTimeZoneAvailable; }
            set
            {
                _isUserTimeZoneAvailable = value;
                OnPropertyChanged("IsUserTimeZoneAvailable");
            }
        }

        public string UserTimeZone
        {
            get { return _userTimeZone; }
            set
            {
                _userTimeZone = value;
                OnPropertyChanged("UserTimeZone");
            }
        }

        public string UserLanguage
        {
            get { return _userLanguage; }
            set
            {
                _userLanguage = value;
                OnPropertyChanged("UserLanguage");
            }
        }

        public bool IsUserLanguageVisible
        {
            get { return _isUserLanguageVisible; }
            set
            {
                _isUserLanguageVisible = value;
                OnPropertyChanged("IsUserLanguageVisible");
            }
        }

        public string AppVersion => StringHelper.Format(ZennoVex.Resources.AppStrings.MobileAppVersionSettingsText, AppInfo.VersionString);

        public bool IsChangePhotoAvailable
        {
            get { return _isChangePhotoAvailable; }
            set
            {
                _isChangePhotoAvailable = value;
                OnPropertyChanged("IsChangePhotoAvailable");
            }
        }

        /// <summary>
        /// Built as "&lt;server version label&gt;: &lt;WebAppVersion&gt;  | &lt;current server
        /// label&gt;: &lt;ServerName&gt;", reading AccountService on every access.
        /// </summary>
        public string BackendVersion => ZennoVex.Resources.AppStrings.MobileServerVersionText + ": " + AccountService.WebAppVersion + "  | " + ZennoVex.Resources.AppStrings.MobileCurrentServerText + ": " + AccountService.ServerName;

        /// <summary>
        /// Each get builds a new LockedCommand, so bindings that read the property twice receive
        /// different command objects.
        /// </summary>
        public ICommand PrintDeferredQueueCommand => new LockedCommand(PrintDeferredQueue);

        #region Commands

        public ICommand OpenUserChoosingLocationPageCommand => new LockedCommand(OpenUserChoosingLocationPage);

        public ICommand OpenDeviceLocationPopupCommand => new LockedCommand(OpenDeviceLocationPopup);

        public ICommand OpenUserChoosingTimeZonePageCommand => new LockedCommand(OpenUserChoosingTimeZonePage);

        public ICommand OpenUserChoosingLanguagePageCommand => new LockedCommand(OpenUserChoosingLanguagePage);

        public ICommand UseMyPrimaryLocationCommand => new LockedCommand(UseMyPrimaryLocation);

        public ICommand UseNoLocationCommand => new LockedCommand(UseNoLocation);

        public ICommand ChangePhotoCommand => new LockedCommand(ChangePhoto);

        #endregion

        public ICommand OpenImpersonateUserListCommand => new LockedCommand(OpenImpersonateUserList);

        /// <summary>
        /// Permissions are checked once, here. IsUserTimeZoneAvailable and IsChangePhotoAvailable
        /// do not follow later permission changes.
        /// </summary>
        public UserSettingsViewModel()
        {
            BarTitle = AppStrings.Settings;
            IsForcedMenu = true;

            IsUserTimeZoneAvailable = PermissionService.HasChangeUserSettingsPermission();
            IsChangePhotoAvailable = PermissionService.HasChangeUserPhotoPermission();
        }

		/// <summary>
		/// While an impersonation is in progress, this reports true without navigating. Otherwise
		/// it opens the dashboard before returning true.
		/// </summary>
		public override async Task<bool> HandleClose()
        {
            if (AccountService.IsImpersonateProcessing)
            {
                return await Task.FromResult(true);
            }

            await NavigationService.MenuViewModel.OpenDashboard();
            return true;
        }

        /// <summary>
        /// Basic fields are filled at once from the cached profile. With no profile, it shows an
        /// error toast and still sets IsDataAvailable, so the screen leaves its loading state.
        /// Otherwise it loads the picture, then posts the full property update to the main thread.
        /// </summary>
        public override async Task LoadData()
        {
            await base.LoadData();

			IsLoading = true;

			// data loading
			_userProfile = UserProfileService.Profile;
			UserName = _userProfile?.Name ?? string.Empty;
			UserEmail = _userProfile?.Email ?? string.Empty;
			UserRoles = _userProfile?.Roles ?? string.Empty;

			_userProfile = UserProfileService.Profile;

			// The early return skips the picture load and the main-thread block, so the location,
			// time zone and language fields keep their earlier values.
			if (_userProfile == null)
			{
				IsLoading = false;
				AppStrings.Error.ToToast();
				IsDataAvailable = true;
				return;
			}

            // Falls back to the bundled placeholder when the profile has no photo.
            ImageSource imageUrl = ImageSource.FromFile("no_account_photo.png");
			if (_userProfile.Photo != null)
			{
				Providers.Picture.Picture PictureProvider = new Providers.Picture.Picture();
				imageUrl = await PictureProvider.GetUserProfilePicture(_userProfile.Id.ToLong(), _userProfile.Photo);
			}

            // Bound properties are set on the main thread whatever thread the awaited picture load
            // resumed on. The block is posted, so IsLoading may still be true when the returned
            // task completes.
            Device.BeginInvokeOnMainThread(() =>
			{
				UserImage = imageUrl;
				UserName = _userProfile.Name ?? string.Empty;
				UserEmail = _userProfile.Email ?? string.Empty;
				UserRoles = _userProfile.Roles ?? string.Empty;
				UserLocation = _userProfile.LoginLocation?.Name ?? string.Empty;
				UserTimeZone = _userProfile.TimeZone?.Name ?? string.Empty;
				UserLanguage = _userProfile.Language?.Name ?? string.Empty;
                // The language row appears unless the organization's multilingual status is the
                // string "0".
                IsUserLanguageVisible = IsMLAvailable(_userProfile.Organization?.MultilingualStatus);
				SetupDeviceLocationVisability();

				IsLoading = false;
				IsDataAvailable = true;

			});
        }

        /// <summary>
        /// Rebuilds the toolbar from scratch on each call. In impersonation mode no items are
        /// added, so the settings menu is hidden.
        /// </summary>
        public override Task SetupToolBar()
		{
			ToolbarItems.Clear();

			if (AccountService.IsImpersonateMode)
			{
				return Task.CompletedTask;
			}

			var actions = new List<string>
		    {
                AppStrings.ChangePassword
            };

            // The impersonation option is added only with the permission. ClearCache is always
            // last, after ChangePassword.
            if(PermissionService.HasImpersonationPermission())
            {
                actions.Add(ZennoVex.Resources.AppStrings.ImpersonateUser);
            }

            actions.Add(AppStrings.ClearCache);

            var onTap = new ToolbarButtonItem
			{
				Source = "bar_icon_menu.png",
				OnTap = async () =>
				{
					// The chosen text is compared against the same resource strings used to build
					// the list. Cancel, or any text that matches none of them, falls through and
					// does nothing.
					string result = await UserDialogs.Instance.ActionSheetAsync(AppStrings.SettingsOptions, AppStrings.Cancel, null, cancellationToken: default, actions.ToArray());

					if (result == AppStrings.ChangePassword)
					{
						TryToChangePassword();
					}
                    else if (result == ZennoVex.Resources.AppStrings.ImpersonateUser)
                    {
                        OpenImpersonateUserListCommand.Execute(null);
                    }
					else if (result == AppStrings.ClearCache)
					{
						await ClearCache();
					}
				},
				ItemAutomationId = "ToolbarButtonItemMore",
				ItemAutomationName = AppStrings.More
			};

			ToolbarItems.Add(onTap);
			return Task.CompletedTask;
		}

		/// <summary>
		/// Runs only after the user confirms and a profile is available. It wipes user data, clears
		/// the FFImageLoading cache and re-creates the private Realm, then starts role and
		/// department synchronization in the background.
		/// </summary>
		private async Task ClearCache()
		{
			var isConfirmed = await UserDialogs.Instance.ConfirmAsync(AppStrings.ClearCacheConfirmation, AppStrings.AreYouSure);
			if (!isConfirmed)
			{
				return;
			}

			_userProfile = _userProfile ?? UserProfileService.Profile;
			if (_userProfile == null)
			{
				AppStrings.Error.ToToast();
				return;
			}

			// The success toast depends on the wipe result, but the image cache invalidation and
			// Realm setup below run either way.
			if (await RealmHelper.Instance.WipeUserData())
			{
				AppStrings.Successful.ToToast();
			}

            await ImageService.Instance.InvalidateCacheAsync(CacheType.All);

			await RealmHelper.Instance.ConfigureUserPrivateRealm(AppService.DomainUrl + _userProfile.Id, _userProfile.Id);
			// Not awaited, so ClearCache returns before the sync finishes and its errors do not
			// reach this method's caller.
			Task.Run(async () =>
			{
				await Locator.Current.GetService<IRoleService>() .SynchronizeAll();
				await Locator.Current.GetService<IDistributionDepartmentService>().SynchronizeAll();
			});
		}

		private async void TryToChangePassword()
		{
			await NavigationService.OpenModalAsync<Login.Password.ChangePassword.ChangePasswordViewModel>();
		}

		/// <summary>
		/// Derives the popup selection from stored properties; a missing flag key counts as true.
		/// Example: flag true, stored id "B" and profile primary id "A" give IsMyPrimaryLocationUse
		/// false and IsNoLocationUse false, so neither option is selected. With no stored keys, the
		/// text is empty and primary use is selected.
		/// </summary>
		private void SetupDeviceLocationVisability()
		{
			var currentAppProperties = Xamarin.Forms.Application.Current.Properties;
			string primaryLocationId = _userProfile.PrimaryLocation?.Id ?? "";
			_isShouldToUsePrimaryLocation = !currentAppProperties.ContainsKey("is_notification_primary_location") || (bool)currentAppProperties["is_notification_primary_location"];
			DeviceLocationNotificationText = _isShouldToUsePrimaryLocation
				? currentAppProperties.ContainsKey("notification_p_location_name")
				? currentAppProperties["notification_p_location_name"].ToString()
				: string.Empty
				: ZennoVex.Resources.AppStrings.NoLocation;

			bool isMyPrimaryLocationIdIsSameWithLocalId = !currentAppProperties.ContainsKey("notification_p_location_id") || ((string)currentAppProperties["notification_p_location_id"]).Equals(primaryLocationId);
			IsMyPrimaryLocationUse = _isShouldToUsePrimaryLocation && isMyPrimaryLocationIdIsSameWithLocalId;
			IsNoLocationUse = !_isShouldToUsePrimaryLocation;
		}

		/// <summary>
		/// The selector popup reports the pick through OnLocationSelected when it closes.
		/// </summary>
		private async Task OpenUserChoosingLocationPage()
		{
			await NavigationService.OpenModalAsync<CommonItemSelectorViewModel>(new UserOptionsLocationProviderDelegate(), initVm =>
			{
				initVm.OnCloseCallback = OnLocationSelected;
				initVm.BarTitle = ZennoVex.Resources.AppStrings.SetLocation;
				initVm.EmptyListPlaceholder = ZennoVex.Resources.AppStrings.EmptyTitleField;
			});
		}

		/// <summary>
		/// Ignores anything other than a MarkedNameItemVm. After a successful server update, it
		/// reloads the user and this screen, then resets display options, caches and stored
		/// inspections tied to the old location. If the update returns false, nothing is reset.
		/// </summary>
		async private void OnLocationSelected(object param)
		{
			if (param is Popups.Selectors.Models.MarkedNameItemVm selectedLocation)
			{
				try
				{
					IsShadowLoader = true;

					// Clears the dashboard's active location only when it matched the old login
					// location, so the dashboard does not keep showing it.
					if (Locator.Current.GetService<IDashboardService>().ActiveLocation != null)
					{
						// Profile and LoginLocation are both null-guarded.
						if (Locator.Current.GetService<IDashboardService>().ActiveLocation.Id == UserProfileService.Profile?.LoginLocation?.Id)
						{
							Locator.Current.GetService<IDashboardService>().ActiveLocation = null;
						}
					}

					// These reset calls run one at a time in this order.
					// LocationService.SynchronizeAll completes before the dashboard options are
					// initialized again.
					if (await UserProfileService.UpdateLocationForLoginUser(selectedLocation.Id))
					{
						await UserProfileService.ReloadUser();
						await LoadData();

						await Locator.Current.GetService<IQuickWalkService>().ResetDisplayOptions();

						await Locator.Current.GetService<ITaskListService>().ResetAdvancedTaskListDisplayOptions();
						await Locator.Current.GetService<ITaskListService>().ResetQuickTaskListDisplayOptions();
						await Locator.Current.GetService<ITaskListService>().ResetReccuringTaskListDisplayOptions();

						await Locator.Current.GetService<INewsService>().InvalidateCache();

						await Locator.Current.GetService<IInspectionService>().DeleteAll();

						await Locator.Current.GetService<ITaskViewService>().ResetOptions();

						await LocationService.SynchronizeAll();

						await Locator.Current.GetService<IDashboardService>().InitializeOptions();
					}
				}
				finally
				{
					// Hides the loader even when any awaited call above throws.
					IsShadowLoader = false;
				}
			}
		}

		private void OpenDeviceLocationPopup()
		{
			IsNotificationPopupVisible = true;
		}

		/// <summary>
		/// Registers only when primary use is not already selected. The option is shown as selected
		/// and the popup closes whatever RegisterPrimaryLocationNotification returns; only the
		/// stored properties depend on its success.
		/// </summary>
		private async Task UseMyPrimaryLocation()
		{
			IsNoLocationUse = false;
			if (!IsMyPrimaryLocationUse)
			{
				await RegisterPrimaryLocationNotification();
			}

			IsMyPrimaryLocationUse = true;
			// The getter depends on _isShouldToUsePrimaryLocation, which has no notifying setter,
			// so the change is raised by hand.
			OnPropertyChanged("DeviceLocationNotificationText");
			IsNotificationPopupVisible = false;
		}

		/// <summary>
		/// Deregisters only when "no location" is not already selected. As with
		/// UseMyPrimaryLocation, the selection changes even if the server call fails.
		/// </summary>
		private async Task UseNoLocation()
		{
			IsMyPrimaryLocationUse = false;
			if (!IsNoLocationUse)
			{
				await DeregisterPrimaryLocationNotification();
			}
			IsNoLocationUse = true;
			OnPropertyChanged("DeviceLocationNotificationText");
			IsNotificationPopupVisible = false;
		}

		/// <summary>
		/// Uses the profile's primary location rather than the stored id. When the server answers
		/// that another location is registered, it follows with a change call. Local properties are
		/// written and saved only after both calls succeed; a null add result or a failed change
		/// returns false with nothing stored.
		/// </summary>
		private async Task<bool> RegisterPrimaryLocationNotification()
		{
            var locationRequest = GetLocationRequest(true);

            var registerResult = await AccountService.PushNotificationAddPrimaryLocation(locationRequest.RegistrationToken, locationRequest.LocationId);
            if(registerResult == null)
            {
                return false;
            }

            if (registerResult.OtherLocation)
            {
                var updatingResult = await AccountService.PushNotificationChangePrimaryLocation(locationRequest.RegistrationToken, locationRequest.LocationId);
                if(!updatingResult)
                {
                    return false;
                }
            }

			Xamarin.Forms.Application.Current.Properties["notification_p_location_id"] = _userProfile.PrimaryLocation?.Id ?? "";
            var name = _userProfile.PrimaryLocation?.Name ?? "";
			Xamarin.Forms.Application.Current.Properties["notification_p_location_name"] = name;
			DeviceLocationNotificationText = name;
			// This chained assignment sets both the field and the stored flag to true.
			Xamarin.Forms.Application.Current.Properties["is_notification_primary_location"] = _isShouldToUsePrimaryLocation = true;
			await Xamarin.Forms.Application.Current.SavePropertiesAsync();

			return true;
		}

		/// <summary>
		/// Deletes the registration for the stored location id. On success, only the flag is
		/// cleared and saved; the stored id and name stay as they were.
		/// </summary>
		private async Task<bool> DeregisterPrimaryLocationNotification()
		{
			PushNotificationPrimaryLocationRequest request = GetLocationRequest();
			var result = await AccountService.PushNotificationDeletePrimaryLocation(request.RegistrationToken, request.LocationId);
            if(!result)
            {
                return false;
            }

			Xamarin.Forms.Application.Current.Properties["is_notification_primary_location"] = _isShouldToUsePrimaryLocation = false;
			await Xamarin.Forms.Application.Current.SavePropertiesAsync();

			return true;
		}

		/// <summary>
		/// With usingUserInfo set, the location comes from the profile's primary location;
		/// otherwise it comes from the stored id. Any missing key or location gives an empty
		/// string, so the request is always built, possibly with empty fields.
		/// </summary>
		private PushNotificationPrimaryLocationRequest GetLocationRequest(bool usingUserInfo = false)
		{
			var currentAppProperties = Xamarin.Forms.Application.Current.Properties;

			string locationId = "";
			if (usingUserInfo)
			{
				locationId = _userProfile.PrimaryLocation?.Id ?? "";
			}
			else
			{
				locationId = currentAppProperties.ContainsKey("notification_p_location_id") ? currentAppProperties["notification_p_location_id"].ToString() : "";
			}

			string registrationToken = currentAppProperties.ContainsKey("notification_token") ? currentAppProperties["notification_token"].ToString() : "";

			var request = new PushNotificationPrimaryLocationRequest
			{
				RegistrationToken = registrationToken,
				LocationId = locationId
			};

			return request;
		}

		private async Task OpenUserChoosingTimeZonePage()
		{
			await NavigationService.OpenModalAsync<CommonItemSelectorViewModel>(new UserOptionsTimeZoneProviderDelegate(), initVm =>
			{
				initVm.OnCloseCallback = OnTimezoneSelected;
				initVm.BarTitle = ZennoVex.Resources.AppStrings.SetTimeZone;
				initVm.EmptyListPlaceholder = ZennoVex.Resources.AppStrings.EmptyTitleField;
			});
		}

		/// <summary>
		/// IsBusy covers the whole update. The update call's result is not checked, so the user and
		/// screen are reloaded even if the change failed.
		/// </summary>
		private async void OnTimezoneSelected(object param)
		{
			IsBusy = true;
			try
			{
				if (param is Popups.Selectors.Models.MarkedNameItemVm selected)
				{
					await UserProfileService.UpdateTimezoneForLoginUser(selected.Id);
					await UserProfileService.ReloadUser();
					await LoadData();
				}
			}
			finally
			{
				IsBusy = false;
			}
		}

		private async Task OpenUserChoosingLanguagePage()
		{
			await NavigationService.OpenModalAsync<CommonItemSelectorViewModel>(new UserOptionsLanguageProviderDelegate(), initVm =>
			{
				initVm.OnCloseCallback = OnLanguageSelected;
				initVm.BarTitle = ZennoVex.Resources.AppStrings.SetLanguage;
				initVm.EmptyListPlaceholder = ZennoVex.Resources.AppStrings.EmptyTitleField;
			});
		}

		/// <summary>
		/// Only a successful language update triggers the refresh. OnAllPropertiesChanged makes the
		/// label getters re-read resources in the new language. BarTitle is set again afterwards so
		/// the title also picks up the new language.
		/// </summary>
		private async void OnLanguageSelected(object param)
		{
			if (param is Popups.Selectors.Models.MarkedNameItemVm selected)
			{
				if (await UserProfileService.UpdateLanguageForLoginUser(selected.Id))
				{
					await UserProfileService.ReloadUser();
					await LoadData();
                    
                    NavigationService.InvalidateSideBarMenuItem(typeof(UserSettingsViewModel));
                    OnAllPropertiesChanged();

                    BarTitle = AppStrings.Settings;
				}
			}
		}

		/// <summary>
		/// A null status counts as available. Examples: null gives true, "0" gives false, "1" gives
		/// true.
		/// </summary>
		private bool IsMLAvailable(string MLStatus)
		{
			if (MLStatus != null)
			{
				return !MLStatus.Equals(0.ToString());
			}

			return true;
		}

		/// <summary>
		/// Does nothing without the photo permission, even if the command is bound.
		/// </summary>
		private async Task ChangePhoto()
		{
			if(!IsChangePhotoAvailable)
            {
				return;
            }

			await MediaHelper.CreateAttachment(OnPhotoCallback);
		}

		/// <summary>
		/// Null image data is ignored. A non-blank result from UploadUserIcon counts as success;
		/// the user is then reloaded, the image refreshed if a photo exists, the side bar profile
		/// updated and cached images for the icon URL, including similar entries, invalidated.
		/// </summary>
		private async void OnPhotoCallback(byte[] imageData)
		{
			if (imageData != null)
			{
				if (!string.IsNullOrWhiteSpace(await UserProfileService.UploadUserIcon(imageData)))
				{
					await UserProfileService.ReloadUser();
					_userProfile = Locator.Current.GetService<IUserProfileService>().Profile;

					Providers.Picture.Picture PictureProvider = new Providers.Picture.Picture();

					if (_userProfile.Photo != null)
					{
						UserImage = await PictureProvider.GetUserProfilePicture(_userProfile.Id.ToLong(), _userProfile.Photo);
					}

					await NavigationService.InvalidateSideBarProfile();
					await CachedImage.InvalidateCache(AttachmentHelper.GetUserIconUrl(_userProfile.Id), CacheType.All, removeSimilar: true);
				}
			}
		}

		/// <summary>
		/// The update callback asks for confirmation before the close callback performs the
		/// impersonation.
		/// </summary>
		private async Task OpenImpersonateUserList()
		{
			await NavigationService.OpenModalAsync<CommonItemSelectorViewModel>(new ImpersonatedUserDataProvider(), initVm =>
			{
				initVm.BarTitle = AppStrings.ChooseUser;
				initVm.OnCloseCallback = OnImpersonateUserSelected;
				initVm.OnUpdateCallback = OnImpersonateUserConfirm;
				initVm.EmptyListPlaceholder = AppStrings.NoUsersFound;
			});
		}

		/// <summary>
		/// Returns false when the user confirms and true when they cancel. Any param that is not a
		/// UserVm also returns true without showing a dialog.
		/// </summary>
		private async Task<bool> OnImpersonateUserConfirm(object param)
        {
			if (param == null || !(param is UserVm))
            {
				return true;
            }

			var isConfirmed = await UserDialogs.Instance.ConfirmAsync(AppStrings.ImpersonateConfirmationMessage, AppStrings.AreYouSure, AppStrings.OK, AppStrings.Cancel);
			return !isConfirmed;
		}

		/// <summary>
		/// The selected UserVm is mapped to a User with AutoMapper. Impersonation starts only when
		/// TryToImpersonate returns true, and the loader is hidden in every case.
		/// </summary>
		private async void OnImpersonateUserSelected(object param)
		{
			if (param == null || !(param is UserVm user))
			{
				return;
			}

			try
			{
				IsShadowLoader = true;

				bool isConfirmed = await AccountService.TryToImpersonate(Mapper.Map<User>(user));
				if(isConfirmed)
                {
					await AccountService.StartImpersonation();
				}
			}
			finally
			{
				IsShadowLoader = false;
			}
		}

        /// <summary>
        /// Writes the deferred action queue text to the console and shows it in a dialog; the
        /// dialog's answer is ignored.
        /// </summary>
        private async Task PrintDeferredQueue()
        {
            string deferredQueue = await DeferredActionService.PrintQueue();

            System.Console.WriteLine(deferredQueue);
            await UserDialogs.Instance.ConfirmAsync(deferredQueue);
        }
    }
}
