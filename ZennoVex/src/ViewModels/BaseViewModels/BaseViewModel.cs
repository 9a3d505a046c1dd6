/*
 * Base view model that gives each screen its navigation-bar state, warning banner, loading and
 * initialization flags, voice-command handling and service lookups through Splat's Locator. The
 * constructor attaches handlers to connectivity, orientation, shadow-loader and progress events
 * and wraps OnApiStateChanged in an API state listener. Dispose and UnsubscribeAll detach those
 * handlers again. Data loading runs through OnInitialized, which calls LoadData in the background
 * and then clears IsDataInitializing. View setup runs through Started, which calls OnStarted,
 * raises StartedHandler and then runs OnViewInitialized, which clears IsViewInitializing. API
 * results set WarningType, and the warning text and icons are derived from it, while OnAppearing
 * and OnDisappearing toggle IsActive, which gates orientation and reconnect handling.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Windows.Input;
using AutoMapper;
using Splat;
using ZennoVex.Extensions;
using ZennoVex.Helpers;
using ZennoVex.Models.Common;
using ZennoVex.Resources;
using ZennoVex.Services.Api.Core;
using ZennoVex.Services.App.Services;
using ZennoVex.Services.App.Services.Account;
using ZennoVex.Services.App.Services.UserProfiles;
using ZennoVex.Services.App.Subscriptions;
using ZennoVex.Services.Mappers;
using ZennoVex.Services.Navigation;
using ZennoVex.Services.Utilities.Device;
using ZennoVex.Services.Utilities.Error;
using ZennoVex.Services.Utilities.Permissions;
using ZennoVex.Services.Utilities.Progress;
using ZennoVex.Styles;
using ZennoVex.ViewModels.Dashboard.Boards;
using ZennoVex.ViewModels.WarningDetail;
using Xamarin.Essentials;
using Xamarin.Forms;
using ZennoVex.Providers.SpeechToText;
using ZennoVex.Services.Utilities.Debug;

namespace ZennoVex.ViewModels.BaseViewModels
{
	public class BaseViewModel : BaseVm, IDisposable, ISynchronazible
    {
        /// <summary>
        /// Public field cleared by Dispose, so nothing assigned here is invoked after disposal
        /// through this reference.
        /// </summary>
        public CloseCallbackDelegate OnCloseCallback;
        /// <summary>
        /// Also cleared by Dispose together with the other callbacks.
        /// </summary>
        public Func<object, Task<bool>> OnUpdateCallback;

        /// <summary>
        /// Written from the background task in OnInitialized and read from the UI, hence the
        /// dedicated lock object.
        /// </summary>
        private bool _isDataInitializing;
        private readonly object _lockerIsDataInitializing = new object();
        private bool _isViewInitializing;
        private string _message = string.Empty;
        private WarningTypes _warningType;

        private bool _isModalMode;
        private bool _isMaster;
        private bool _isFullScreen;
        private bool _isRoot;
        private PageBarType _pageBar = PageBarType.NavigationBar;
        /// <summary>
        /// Read from the application resources when the instance is constructed, so
        /// Application.Current must already exist and the resource must be a Color, or the cast
        /// fails.
        /// </summary>
        private Xamarin.Forms.Color _barColor = (Color)Application.Current.Resources[ColorStyle.GrayDeepDarkBackgroundColor];
        private string _backPageTitle = string.Empty;
        private bool _isBackHandled = true;
        private string _barTitle = string.Empty;
        private string _barSubTitle = string.Empty;
        private bool _isSubTitleArrowVisible;
        private bool _isTitleVisible = true;
        private bool _orientationChanged;
        private ObservableCollection<ToolbarButtonItem> _toolbarItems = new ObservableCollection<ToolbarButtonItem>();

        private bool _isLoading;
        private readonly object _lockerIsLoading = new object();
        /// <summary>
        /// Static, so one shadow-loader flag is shared by every instance; see IsShadowLoader.
        /// </summary>
        private static bool _isShadowLoader;
        private bool _isDisposed;
        private readonly object _lockerIsDisposed = new object();
        private bool _isPopoverVisible;
        private string _noDataMessage = AppStrings.ContentNotAvailable;
        private string _stubImageSource = "loading_data_error.png";
        private bool _isDataAvailable = true;
        private bool _isBusy;
        private readonly object _lockerIsBusy = new object();
        private bool _isPageReused;
        private bool isListening;
        private string voiceCommandText;


        /// <summary>
        /// Resolved once per instance at construction, unlike the service properties below, which
        /// query Locator again on each access.
        /// </summary>
        protected ISpeechToText SpeechRecognition = Locator.Current.GetService<ISpeechToText>();

        private string _cancelBtnText = AppStrings.Cancel;
        private string _saveBtnText = AppStrings.Save;
        private bool _isCancelBtnVisible = true;
        private bool _isSaveBtnVisible = true;
        /// <summary>
        /// Not cached: every read asks Locator for the service, so a later registration is picked
        /// up on the next access.
        /// </summary>
        public INavigationService NavigationService => Locator.Current.GetService<INavigationService>();
        public IGlobalNavigation GlobalNavigation => Locator.Current.GetService<IGlobalNavigation>();
        public IUserProfileService UserProfileService => Locator.Current.GetService<IUserProfileService>();
        public IPermissionService PermissionService => Locator.Current.GetService<IPermissionService>();
        public IAccountService AccountService => Locator.Current.GetService<IAccountService>();
        protected IMapper Mapper => Locator.Current.GetService<IViewModelMapper>();
        public AggregatedApiStateChangeListener AggregatedApiStateChangeListener { get; set; }
        protected IProgressService ProgressService => Locator.Current.GetService<IProgressService>();
        protected IErrorService ErrorService => Locator.Current.GetService<IErrorService>();
        public string Id { get; set; }

        public BaseViewModel()
        {
            // Type name plus a fresh GUID, for example "SomeViewModel_3f2a...", so two instances
            // of the same type get different Ids.
            Id = $"{GetType().Name}_{Guid.NewGuid()}";
            // Counted per type in the debug object monitor; the finalizer removes the same entry.
            DebugService.ObjectMonitor.AddObject(GetType());
            // Both phases start as pending, so IsInitializing stays true until LoadData finishes
            // and OnViewInitialized has cleared the view flag.
            IsDataInitializing = true;
            IsViewInitializing = true;
            AggregatedApiStateChangeListener = new AggregatedApiStateChangeListener(OnApiStateChanged);
            // These are static or app-wide events, so they keep a reference to this instance and
            // block finalization until UnsubscribeAll removes the handlers.
            Connectivity.ConnectivityChanged += Connectivity_ConnectivityChanged;
            ZennoVexApp.PageOrientationChanged += PageOrientationChanged;
            OnShadowLoaderStateChanged += ShadowLoaderStateChanged;
            ZennoVex.Services.Utilities.Progress.ProgressService.OnProgressStateChanged += OnProgressStateChanged;

            // Each call pairs a computed property with the properties it reads; for example,
            // StubMessage is derived from IsInitializing, IsSynchronizing and IsDataAvailable, and
            // the warning getters are derived from WarningType.
            this.RedeliverPropertyChanges(nameof(StubMessage), nameof(IsInitializing), nameof(IsSynchronizing), nameof(IsDataAvailable));
            this.RedeliverPropertyChanges(nameof(WarningMessage), nameof(WarningType));
            this.RedeliverPropertyChanges(nameof(WarningIcon), nameof(WarningType));
            this.RedeliverPropertyChanges(nameof(HasWarningDetail), nameof(WarningType));
            this.RedeliverPropertyChanges(nameof(WarningDetailIcon), nameof(WarningType));
        }

        /// <summary>
        /// Copies the shared static flag into this instance's IsLoading and re-raises
        /// IsShadowLoaderInstance so bindings refresh.
        /// </summary>
        private void ShadowLoaderStateChanged(object sender, EventArgs eventArgs)
        {
            IsLoading = IsShadowLoader;
            OnPropertyChanged(nameof(IsShadowLoaderInstance));
        }

        /// <summary>
        /// Pairs with the AddObject call in the constructor.
        /// </summary>
        ~BaseViewModel()
        {
            DebugService.ObjectMonitor.RemoveObject(GetType());
        }


        /// <summary>
        /// As async void it returns to its caller at the first await. The order is OnStarted, then
        /// StartedHandler, then a 700 ms wait on Android only, and finally OnViewInitialized.
        /// </summary>
        public async void Started()
        {
            Console.WriteLine($"Started : {GetType().Name}");
            await OnStarted();
            StartedHandler?.Invoke(this, EventArgs.Empty);
            if (Device.RuntimePlatform == Device.Android)
            {
                await Task.Delay(700);
            }
            OnViewInitialized();
        }

        public void OnViewInitialized()
        {
            // Runs on the main thread. On Android it first re-enables property notifications and
            // raises all of them, then awaits SetupToolBar, and only afterwards clears the
            // view-initializing phase.
            Device.BeginInvokeOnMainThread(async () =>
            {
                if (Device.RuntimePlatform == Device.Android)
                {
                    IsNotifyPropertyChangesEnabled = true;
                    OnAllPropertiesChanged();
                }

                await SetupToolBar();
                // After a 500 ms delay on the thread pool, IsViewInitializing is cleared, so its
                // PropertyChanged events are raised from a background thread.
                await Task.Run(async () =>
                {
                    await Task.Delay(500);
                    IsViewInitializing = false;
                });
            });
        }

        public virtual Task OnStarted()
        {
            return Task.CompletedTask;
        }

        public event EventHandler StartedHandler;

        public virtual void OrientationChanged()
        {

        }

        /// <summary>
        /// Override point for navigation data; the base implementation ignores it.
        /// </summary>
        public virtual void Initialize(object navigationData = null)
        {
        }
        /// <summary>
        /// Fire-and-forget: the caller does not wait for LoadData.
        /// </summary>
        public virtual void OnInitialized()
        {
            Task.Run(
                async () =>
                {
                    try
                    {
                        await LoadData().ConfigureAwait(false);
                    }
                    catch (Exception exception)
                    {
                        // Load failures go to error tracking instead of escaping the background
                        // task.
                        exception.TrackError();
                    }
                    finally
                    {
                        // Runs on success and failure alike, so a failing LoadData still ends the
                        // data-initializing phase and the stub can leave its loading state.
                        IsDataInitializing = false;
                    }
                });
        }

        /// <summary>
        /// Override point for fetching data; it also runs from OnAutoReload after connectivity
        /// returns.
        /// </summary>
        public virtual Task LoadData()
        {
            return Task.CompletedTask;
        }
        public virtual void LoadMoreData()
        {
        }
        /// <summary>
        /// Override point for filling ToolbarItems; it is called on the main thread from
        /// OnViewInitialized and UpdateToolbar.
        /// </summary>
        public virtual Task SetupToolBar()
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// Lets callers on any thread rebuild the toolbar by marshalling SetupToolBar onto the main
        /// thread.
        /// </summary>
        public void UpdateToolbar()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                await SetupToolBar();
            });
        }

        /// <summary>
        /// The progress event is static, so every live, still-subscribed instance re-raises its
        /// loader properties on each progress change.
        /// </summary>
        protected virtual void OnProgressStateChanged(object sender, bool progress)
        {
            OnPropertyChanged(nameof(IsSynchronizing));
            OnPropertyChanged(nameof(IsLoaderViewVisible));
        }

        /// <summary>
        /// Marks the instance disposed and drops all four callbacks before detaching handlers, so
        /// nothing stored in them runs after this point through these properties.
        /// </summary>
        public virtual void Dispose()
        {
            Console.WriteLine($"[{GetType().Name}] Dispose");
            IsDisposed = true;
            OnCloseCallback = null;
            OnUpdateCallback = null;
            OnDataAvailable = null;
            OnWarningHandler = null;
            UnsubscribeAll();
        }

        /// <summary>
        /// Detaches everything the constructor attached, plus the speech handlers added by
        /// TitleTap. Overrides must call base or the static subscriptions keep this instance alive.
        /// </summary>
        public virtual void UnsubscribeAll()
        {
            AggregatedApiStateChangeListener.UnsubscribeAll(this);
            ZennoVexApp.PageOrientationChanged -= PageOrientationChanged;
            Connectivity.ConnectivityChanged -= Connectivity_ConnectivityChanged;
            ZennoVex.Services.Utilities.Progress.ProgressService.OnProgressStateChanged -= OnProgressStateChanged;
            OnShadowLoaderStateChanged -= ShadowLoaderStateChanged;
            SpeechRecognition.Completed -= OnCompleted;
            SpeechRecognition.Stoped -= OnStoped;
        }

        /// <summary>
        /// Marks the screen active and refreshes sidebar and back state. It also replays an
        /// orientation change that arrived while the screen was inactive.
        /// </summary>
        public virtual void OnAppearing()
        {
            IsActive = true;
            InvalidateNavigationControlState();
            if (_orientationChanged)
            {
                OrientationChanged();
                _orientationChanged = false;
            }

            // Only raises the no-internet warning here; clearing it is left to
            // ResetInternetConnectionError when connectivity returns.
            if (Connectivity.NetworkAccess != NetworkAccess.Internet)
            {
                WarningType = WarningTypes.InternetConnectionNone;
            }
        }
        /// <summary>
        /// Stops any voice recognition before the screen is marked inactive.
        /// </summary>
        public virtual void OnDisappearing()
        {
            StopListening();
            IsActive = false;
        }

        private void InvalidateNavigationControlState()
        {
            // Board-embedded view models are skipped so they do not change the sidebar or menu
            // state.
            if (this is BaseBoardViewModel ||
                this is BoardSectionViewModel ||
                this is DeferredActionCountViewModel)
            {
                return;
            }

            OnPropertyChanged(nameof(IsMenuAvailable));
            OnPropertyChanged(nameof(IsBackAvailable));
            // The sidebar menu is hidden whenever this state is recomputed.
            NavigationService.HideSidebarMenu();

            // In landscape tablet mode a non-master full-screen page mirrors IsMenuAvailable
            // directly. Because IsMaster is false there, IsMenuAvailable is false and the sidebar
            // is disabled.
            if (DeviceService.IsLandscapeTabletMode && !IsMaster && IsFullScreen)
            {
                NavigationService.IsSideBarEnabled = IsMenuAvailable;
                return;
            }

            // The sidebar flag is only written when it differs. Example: landscape tablet, not
            // master, sidebar currently enabled, IsMenuAvailable false. The values differ, but
            // false || (true && true) gives true, so the sidebar stays enabled.
            if (NavigationService.IsSideBarEnabled != IsMenuAvailable)
            {
                NavigationService.IsSideBarEnabled = IsMenuAvailable || DeviceService.IsLandscapeTabletMode && !IsMaster;
            }
        }

        /// <summary>
        /// Returning true tells OnBackAction that the close was handled, and no navigation follows;
        /// the base implementation returns false.
        /// </summary>
        public virtual async Task<bool> HandleClose()
        {
            return await Task.FromResult(false);
        }

        /// <summary>
        /// Checks in order: an expired session does nothing, a handled close stops, and otherwise
        /// the page closes only when IsBackAvailable. Exceptions are only written to the console.
        /// </summary>
        public async Task OnBackAction()
        {
            try
            {
                if (UserProfileService.IsSessionExpired())
                {
                    return;
                }
                if (await HandleClose())
                {
                    return;
                }
                if (IsBackAvailable)
                {
                    await NavigationService.CloseAsync(this);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Sidebar availability and landscape-phone mode are refreshed at once. The subclass hook
        /// runs immediately only when the page is active; otherwise the flag defers it to the next
        /// OnAppearing.
        /// </summary>
        protected void PageOrientationChanged(object sender, EventArgs e)
        {
            Console.WriteLine("BaseViewModel.PageOrientationChanged");
            InvalidateNavigationControlState();
            OnPropertyChanged(nameof(IsLandscapePhoneMode));
            if (IsActive)
            {
                OrientationChanged();
            }
            else
            {
                _orientationChanged = true;
            }
        }

        /// <summary>
        /// Stops any running recognition, then removes and re-adds both handlers so each stays
        /// attached exactly once however often the title is tapped.
        /// </summary>
        public virtual async Task TitleTap()
        {
            SpeechRecognition.Stop();

            SpeechRecognition.Completed -= OnCompleted;
            SpeechRecognition.Stoped -= OnStoped;

            SpeechRecognition.Completed += OnCompleted;
            SpeechRecognition.Stoped += OnStoped;

            // Listening starts only when the recognizer is supported and the permission request
            // returns Available.
            bool gotPermission = Locator.Current.GetService<ISpeechToText>().IsSupported;

            if (gotPermission)
                gotPermission = await Locator.Current.GetService<ISpeechToText>().RequestPermissionAsync() == SpeechRecognizerStatus.Available;

            if (gotPermission)
            {
                // IsListening is cleared by OnStoped, so the tap toggles: if listening is still
                // flagged it stops, otherwise it starts and sets the flag.
                if (IsListening)
                {
                    SpeechRecognition.Stop();
                }
                else
                {
                    SpeechRecognition.Start();

                    IsListening = true;
                    Console.WriteLine("========= Voice command started ========");
                }
            }
        }

        /// <summary>
        /// Clears the listening flag at once but keeps the recognized text for 500 ms before
        /// blanking it.
        /// </summary>
        private async void OnStoped(object sender, EventArgs e)
        {
            IsListening = false;
            Console.WriteLine("========= Voice command stopped ========");
            await Task.Delay(500);
            VoiceCommandText = string.Empty;
        }

        /// <summary>
        /// The phrase is lower-cased with the current culture and its spaces are removed, so "Open
        /// Queue" becomes "openqueue". Listening stops only when GlobalNavigation accepts the
        /// phrase.
        /// </summary>
        private void OnCompleted(object sender, Extensions.StringEventArgs e)
        {
            VoiceCommandText = e.Value;
            var message = e.Value.ToLower().Replace(" ", "");
            Console.WriteLine($"========= Voice message {message} ====");
            if (GlobalNavigation.NavigateByPhrase(message))
            {
                StopListening();
            }   
        }

        private void StopListening()
        {
            SpeechRecognition.Stop();
        }

        public bool IsListening
        {
            get { return isListening; }
            set
            {
                isListening = value;
                OnPropertyChanged(nameof(IsListening));
            }
        }

        public string VoiceCommandText
        {
            get { return voiceCommandText; }

            set
            {
                voiceCommandText = value;
                OnPropertyChanged(nameof(VoiceCommandText));
            }
        }

        public bool IsChained { get; set; }

        /// <summary>
        /// Back takes priority over the menu; when neither is available the tap does nothing.
        /// </summary>
        public virtual async Task BarLeftPanelTap()
        {
            try
            {
                if (IsBackAvailable)
                {
                    await OnBackAction();
                }
                else if (IsMenuAvailable)
                {
                    NavigationService.ToggleSidebarMenu();
                }
            }
            catch (Exception e)
            {
                e.TrackError();
            }
        }

        /// <summary>
        /// The cross button goes through the same checks as the back action.
        /// </summary>
        public virtual async Task BarCrossButtonTap()
        {
            await OnBackAction();
        }

        /// <summary>
        /// Only the low-connection warning has a detail view; any other WarningType, or no detail,
        /// returns without navigating.
        /// </summary>
        private async Task OpenWarningDetail()
        {
            if (!HasWarningDetail)
            {
                return;
            }

            switch (_warningType)
            {
                case WarningTypes.InternetConnectionLow:
                    await NavigationService.OpenModalAsync<WarningDetailViewModel>(null, vm =>
                    {
                        vm.WarningTitle = AppStrings.LowConnection;
                        vm.WarningIcon = "title_connection.png";
                        vm.WarningDescription = AppStrings.InternetConnectionLowDescription;

                        // The "go to queue" action is offered only when deferred actions are
                        // queued.
                        if (QueuedCount.DeferredActionsCount > 0)
                        {
                            vm.WarningActionTitle = AppStrings.GoToYourQueue;
                            vm.WarningAction = async () =>
                            {
                                await NavigationService.MenuViewModel.OpenQueuedJobs();
                            };
                        }
                    });
                    break;
            }
        }

        public virtual void OnResume() { }

        /// <summary>
        /// Every shown path returns false. The warning is reset first, so a successful call clears
        /// an earlier banner. A null state leaves it at None, and a success can only raise the
        /// low-connection warning.
        /// </summary>
        protected virtual bool OnApiStateChanged(object sender, ApiState apistate)
        {
            try
            {
                WarningType = WarningTypes.None;
                if (apistate == null)
                {
                    return false;
                }

                if (apistate.Success)
                {
                    if (apistate.HasWarning && apistate.ApiWarning == ApiWarning.InternetConnectionLow)
                    {
                        WarningType = WarningTypes.InternetConnectionLow;
                    }
                    return false;
                }


                // A failed call ends the data-initializing phase so the stub can leave its loading
                // state, and then the error is mapped to a banner type.
                IsDataInitializing = false;
                switch (apistate.ApiErrorInfo.ApiError)
                {
                    case ApiError.InternetConnectionError:
                        WarningType = WarningTypes.InternetConnectionNone;
                        break;
                    case ApiError.TransportError:
                    case ApiError.UnknownServerError:
                    case ApiError.BadRequest:
                    case ApiError.ServiceUnavailable:
                    case ApiError.NotFound:
                        WarningType = WarningTypes.ServerError;
                        break;
                    case ApiError.Forbidden:
                        WarningType = WarningTypes.Forbidden;
                        break;
                    // Cancellations and calls with their own Zalretra-specific handling show no
                    // banner in the base screen.
                    case ApiError.ApiCallCanceled:
                    case ApiError.ManualCanceled:
                    case ApiError.ZalretraSpecific:
                        WarningType = WarningTypes.None;
                        break;
                    // Any other error shows the generic "something went wrong" banner.
                    default:
                        WarningType = WarningTypes.NotSpecified;
                        break;
                }
            }
            catch (Exception e)
            {
                e.TrackError();
            }
            return false;
        }

        /// <summary>
        /// Only the transition to Internet access matters, and only for a screen that is active and
        /// has a non-null WarningMessage.
        /// </summary>
        private void Connectivity_ConnectivityChanged(object sender, ConnectivityChangedEventArgs e)
        {
            if (e.NetworkAccess != NetworkAccess.Internet || WarningMessage == null || !IsActive)
            {
                return;
            }

            // Waits 2 seconds, then clears the no-internet warning; data reloads only when the
            // account is still authenticated.
            Task.Run(async () =>
            {
                await Task.Delay(2000);
                ResetInternetConnectionError();
                if (!AccountService.IsAuthenticated())
                {
                    return;
                }
                OnAutoReload();
            });
        }
        /// <summary>
        /// The default reload simply reruns LoadData without waiting for it.
        /// </summary>
        protected virtual void OnAutoReload()
        {
            LoadData();
        }
        /// <summary>
        /// Does nothing while offline. It clears only the no-internet banner, so server or message
        /// warnings stay visible.
        /// </summary>
        protected void ResetInternetConnectionError()
        {
            if (Connectivity.NetworkAccess != NetworkAccess.Internet)
            {
                return;
            }

            AccountService.ResetInternetConnectionError();
            if (WarningType == WarningTypes.InternetConnectionNone)
            {
                WarningType = WarningTypes.None;
            }
        }

        private async Task CancelExecute()
        {
            await Cancel();
        }

        public virtual async Task Cancel()
        {
            await OnBackAction();
        }

        private async Task SaveExecute()
        {
            await Save();
        }

        /// <summary>
        /// Override point; the base save does nothing.
        /// </summary>
        public virtual Task Save()
        {
            return Task.CompletedTask;
        }
        /// <summary>
        /// Each read of these properties builds a new LockedCommand instance.
        /// </summary>
        public ICommand TitleTapCommand => new LockedCommand(TitleTap);
        public ICommand BarLeftPanelTapCommand => new LockedCommand(BarLeftPanelTap);
        public ICommand BarCrossButtonTapCommand => new LockedCommand(BarCrossButtonTap);
        public ICommand OpenWarningDetailCommand => new LockedCommand(OpenWarningDetail);
        public ICommand CancelCommand => new LockedCommand(CancelExecute);
        public ICommand SaveCommand => new LockedCommand(SaveExecute);
        public ICommand StopListeningCommand => new LockedCommand(StopListening);

        public bool IsModallyNavigated { get; set; }
        public bool AlwaysNotifyClose { get; set; }

        /// <summary>
        /// True while either the data phase or the view phase is still pending.
        /// </summary>
        public bool IsInitializing => IsDataInitializing || IsViewInitializing;
        public virtual bool IsLoaderViewVisible => IsSynchronizing;

        /// <summary>
        /// The field is guarded by the lock, but the change notifications are raised after the lock
        /// is released, on the setter's thread.
        /// </summary>
        public bool IsDataInitializing
        {
            get
            {
                lock (_lockerIsDataInitializing)
                {
                    return _isDataInitializing;
                }
            }
            set
            {
                lock (_lockerIsDataInitializing)
                {
                    _isDataInitializing = value;
                }
                OnPropertyChanged("IsDataInitializing");
                OnPropertyChanged("IsInitializing");
            }
        }

        public bool IsViewInitializing
        {
            get { return _isViewInitializing; }
            set
            {
                _isViewInitializing = value;
                OnPropertyChanged("IsViewInitializing");
                OnPropertyChanged("IsInitializing");
            }
        }

        public DeferredActionCountViewModel QueuedCount => DeferredActionCountViewModel.Instance;
        /// <summary>
        /// False unless a subclass sets IsOngoingLoaderEnabled, so by default global progress never
        /// shows this screen's loader.
        /// </summary>
        public virtual bool IsSynchronizing => ProgressService.IsProgress && IsOngoingLoaderEnabled;
        protected virtual bool IsOngoingLoaderEnabled => false;

        public object NavigationData { get; set; }

        public virtual bool AllowOfflineExecution { get; set; }

        /// <summary>
        /// The setter raises OnWarningHandler for every non-None value, even when the value is
        /// unchanged, and raises WarningType on every set.
        /// </summary>
        public WarningTypes WarningType
        {
            get { return _warningType; }
            set
            {
                _warningType = value;
                if (_warningType != WarningTypes.None)
                {
					OnWarningHandler?.Invoke();
                }
                OnPropertyChanged(nameof(WarningType));
            }
        }

        public Action OnWarningHandler { get; set; }
        /// <summary>
        /// Maps the warning type to display text; the Message type shows the custom Message text.
        /// </summary>
        public string WarningMessage
        {
            get
            {
                switch (_warningType)
                {
                    case WarningTypes.None:
                        return string.Empty;
                    case WarningTypes.InternetConnectionNone:
                        return AppStrings.NoInternet;
                    case WarningTypes.InternetConnectionLow:
                        return AppStrings.InternetConnectionLow;
                    case WarningTypes.ServerError:
                        return AppStrings.ServerErrorPleaseTryAgain;
                    case WarningTypes.NotSpecified:
                        return AppStrings.SomethingWentWrong;
                    case WarningTypes.Forbidden:
                        return AppStrings.PreviewNotAvailable;
                    case WarningTypes.Message:
                        return Message;
                    default:
                        return string.Empty;
                }
            }
        }
        
        /// <summary>
        /// Gray icons are used on modal pages without the popup bar, and white ones otherwise.
        /// Because IsModalMode = true also sets PageBar to PopupBar, a modal page shows white icons
        /// unless PageBar is changed afterwards.
        /// </summary>
        public string WarningIcon
        {
            get
            {
                switch (_warningType)
                {
                    case WarningTypes.None:
                        return string.Empty;
                    case WarningTypes.InternetConnectionNone:
                        return IsModalMode && PageBar != PageBarType.PopupBar ? "connection_none_gray.png" : "connection_none_white.png";
                    case WarningTypes.InternetConnectionLow:
                        return IsModalMode && PageBar != PageBarType.PopupBar ? "connection_low_gray.png" : "connection_low_white.png";
                    case WarningTypes.ServerError:
                    case WarningTypes.Forbidden:
                        return IsModalMode && PageBar != PageBarType.PopupBar ? "warning_error.png" : "warning_error_white.png";
                    case WarningTypes.NotSpecified:
                    case WarningTypes.Message:
                        return IsModalMode && PageBar != PageBarType.PopupBar ? "warning_error.png" : "warning_error_white.png";
                    default:
                        return string.Empty;
                }
            }
        }

        /// <summary>
        /// Only the low-connection warning has a detail view, matching the case handled in
        /// OpenWarningDetail.
        /// </summary>
        public bool HasWarningDetail
        {
            get
            {
                if (_warningType == WarningTypes.InternetConnectionLow)
                {
                    return true;
                }
                return false;
            }
        }

        public string WarningDetailIcon => IsModalMode ? "connection_warning_more_gray.png" : "connection_warning_more.png";

        /// <summary>
        /// Non-blank text switches the banner to Message, and blank or whitespace text sets None.
        /// Clearing Message therefore also clears any other active warning, such as a no-internet
        /// banner.
        /// </summary>
        public string Message
        {
            get => _message;
            set
            {
                _message = value;
                OnPropertyChanged(nameof(Message));
                if (!string.IsNullOrWhiteSpace(_message))
                {
                    WarningType = WarningTypes.Message;
                }
                else
                {
                    WarningType = WarningTypes.None;
                }
            }
        }

        /// <summary>
        /// Also overwrites PageBar: true gives PopupBar and false gives ModalBar, so any explicit
        /// PageBar value must be set after IsModalMode.
        /// </summary>
        public bool IsModalMode
        {
            get { return _isModalMode; }
            set
            {
                _isModalMode = value;
                PageBar = _isModalMode ? PageBarType.PopupBar : PageBarType.ModalBar;
                OnPropertyChanged(nameof(IsModalMode));
            }
        }

        public PageBarType PageBar
        {
            get { return _pageBar; }
            set
            {
                _pageBar = value;
                OnPropertyChanged(nameof(PageBar));
            }
        }

        public Color BarColor
        {
            get => _barColor;
            set {
                _barColor = value;
                OnPropertyChanged(nameof(BarColor));
            }
        }

        public bool IsForcedMenu { get; set; }

        /// <summary>
        /// &amp;&amp; binds tighter than ||, so this reads (!landscapeTablet &amp;&amp; !IsMaster)
        /// || !IsRoot. Example: a master root page on a landscape tablet gives false; any non-root
        /// page gives true.
        /// </summary>
        public bool IsBackAvailable => !DeviceService.IsLandscapeTabletMode && !IsMaster || !IsRoot;

        /// <summary>
        /// Equivalent to !(IsFullScreen &amp;&amp; !IsForcedMenu) &amp;&amp; IsMaster &amp;&amp;
        /// !IsBackAvailable. Example: a master root page on a phone has IsBackAvailable false, so
        /// the menu is available unless it is full screen without IsForcedMenu.
        /// </summary>
        public bool IsMenuAvailable => (IsFullScreen && !IsForcedMenu) == false && IsMaster && !IsBackAvailable;
        /// <summary>
        /// Both navigation availabilities depend on IsMaster, so the setter re-raises them.
        /// </summary>
        public bool IsMaster
        {
            get { return _isMaster; }
            set
            {
                _isMaster = value;
                OnPropertyChanged(nameof(IsMaster));
                OnPropertyChanged(nameof(IsMenuAvailable));
                OnPropertyChanged(nameof(IsBackAvailable));
            }
        }

        /// <summary>
        /// Only IsMenuAvailable depends on IsFullScreen; IsBackAvailable does not.
        /// </summary>
        public bool IsFullScreen
        {
            get { return _isFullScreen; }
            set
            {
                _isFullScreen = value;
                OnPropertyChanged(nameof(IsFullScreen));
                OnPropertyChanged(nameof(IsMenuAvailable));
            }
        }

        /// <summary>
        /// IsRoot feeds IsBackAvailable, which in turn gates IsMenuAvailable.
        /// </summary>
        public bool IsRoot
        {
            get { return _isRoot; }
            set
            {
                _isRoot = value;
                OnPropertyChanged(nameof(IsRoot));
                OnPropertyChanged(nameof(IsBackAvailable));
            }
        }

        public string BackPageTitle
        {
            get => _backPageTitle;
	        set
            {
                _backPageTitle = value;
                OnPropertyChanged(nameof(BackPageTitle));
            }
        }

        public bool IsBackHandled
        {
            get => _isBackHandled;
            set
            {
                _isBackHandled = value;
                OnPropertyChanged(nameof(IsBackHandled));
            }
        }

        public string BarTitle
        {
            get => _barTitle;
	        set
	        {
		        _barTitle = value;
		        OnPropertyChanged(nameof(BarTitle));
	        }
        }

        public string BarSubTitle
        {
            get => _barSubTitle;
	        set
	        {
		        _barSubTitle = value;
		        OnPropertyChanged(nameof(BarSubTitle));
	        }
        }

        public bool IsSubTitleArrowVisible
        {
            get => _isSubTitleArrowVisible;
            set
            {
                _isSubTitleArrowVisible = value;
                OnPropertyChanged(nameof(IsSubTitleArrowVisible));
            }
        }

        public bool IsTitleVisible
        {
            get => _isTitleVisible;
	        set
	        {
		        _isTitleVisible = value;
		        OnPropertyChanged(nameof(IsTitleVisible));
	        }
        }

        public ObservableCollection<ToolbarButtonItem> ToolbarItems
        {
            get => _toolbarItems;
	        set
	        {
		        _toolbarItems = value;
		        OnPropertyChanged(nameof(ToolbarItems));
	        }
        }

        /// <summary>
        /// Also written by ShadowLoaderStateChanged whenever the static shadow-loader flag changes.
        /// </summary>
        public bool IsLoading
        {
            get
            {
                lock (_lockerIsLoading)
                {
                    return _isLoading;
                }
            }
            set
            {
                lock (_lockerIsLoading)
                {
                    _isLoading = value;
                }
                OnPropertyChanged(nameof(IsLoading));
            }
        }

        public bool IsLoaded { get; set; }

        /// <summary>
        /// Static event: every live subscribed instance receives it, with Application.Current as
        /// the sender.
        /// </summary>
        public static event EventHandler<EventArgs> OnShadowLoaderStateChanged;
        /// <summary>
        /// Shared across all instances. Setting it notifies every subscribed view model, which
        /// copies the value into its own IsLoading.
        /// </summary>
        public static bool IsShadowLoader
        {
            get => _isShadowLoader;
            set
            {
                _isShadowLoader = value;
                OnShadowLoaderStateChanged?.Invoke(Application.Current, new EventArgs());
            }
        }

        /// <summary>
        /// Instance wrapper so bindings can observe the static flag; ShadowLoaderStateChanged
        /// raises its change.
        /// </summary>
        public bool IsShadowLoaderInstance => _isShadowLoader;

        public bool IsDisposed
        {
            get
            {
                lock (_lockerIsDisposed)
                {
                    return _isDisposed;
                }
            }
            // Same-value writes are ignored, so IsDisposed is raised only on an actual change; the
            // notification is raised while the lock is held.
            set
            {
                lock (_lockerIsDisposed)
                {
                    if (_isDisposed == value)
                    {
                        return;
                    }
                    _isDisposed = value;
                    OnPropertyChanged(nameof(IsDisposed));
                }
            }
        }

        public virtual bool IsPopoverVisible
        {
            get { return _isPopoverVisible; }
            set
            {
                _isPopoverVisible = value;
                OnPropertyChanged(nameof(IsPopoverVisible));
            }
        }

        /// <summary>
        /// Shows the loading text while initializing, while synchronizing, or while data is
        /// available. NoDataMessage appears only when all three are false, for example after a load
        /// that set IsDataAvailable to false with no progress running.
        /// </summary>
        public string StubMessage => IsInitializing || IsSynchronizing || IsDataAvailable ? AppStrings.LoadingData : NoDataMessage;

        public string NoDataMessage
        {
            get => _noDataMessage;
            set
            {
                _noDataMessage = value;
                OnPropertyChanged(nameof(NoDataMessage));
                OnPropertyChanged(nameof(StubMessage));
            }
        }

        public string StubImageSource
        {
            get => _stubImageSource;
            set
            {
                _stubImageSource = value;
                OnPropertyChanged(nameof(StubImageSource));
            }
        }

        /// <summary>
        /// Setting true queues OnDataAvailable on the main thread and then clears it, so a pending
        /// callback runs once. Setting false leaves the callback waiting for the next true.
        /// </summary>
        public virtual bool IsDataAvailable
        {
            get { return _isDataAvailable; }
            set
            {
                _isDataAvailable = value;
                OnPropertyChanged(nameof(IsSynchronizing));
                OnPropertyChanged(nameof(IsLoaderViewVisible));

                if (value)
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        OnDataAvailable?.Invoke();
                        OnDataAvailable = null;
                    });
                }
                OnPropertyChanged(nameof(IsDataAvailable));
            }
        }

        /// <summary>
        /// Cleared by the IsDataAvailable setter after it runs, and by Dispose.
        /// </summary>
        public Action OnDataAvailable { get; set; }

        /// <summary>
        /// Set by OnAppearing and OnDisappearing; it gates orientation handling and the reconnect
        /// reload.
        /// </summary>
        public bool IsActive { get; set; }

        public string CancelBtnText
        {
            get => _cancelBtnText;
            set
            {
                _cancelBtnText = value;
                OnPropertyChanged(nameof(CancelBtnText));
            }
        }

        public virtual string SaveBtnText
        {
            get => _saveBtnText;
            set
            {
                _saveBtnText = value;
                OnPropertyChanged(nameof(SaveBtnText));
            }
        }

        /// <summary>
        /// Computed on each read from IsSaveBtnAvailable and IsLoading; no change notification for
        /// it is raised here when those change.
        /// </summary>
        public Color SaveBtnColor => IsSaveBtnAvailable() && !IsLoading
            ? (Color)Application.Current.Resources[ColorStyle.BlueDarkColor]
            : (Color)Application.Current.Resources[ColorStyle.GrayColor];

        public bool IsCancelBtnVisible
        {
            get => _isCancelBtnVisible;
            set
            {
                _isCancelBtnVisible = value;
                OnPropertyChanged(nameof(IsCancelBtnVisible));
            }
        }

        public bool IsSaveBtnVisible
        {
            get => _isSaveBtnVisible;
            set
            {
                _isSaveBtnVisible = value;
                OnPropertyChanged(nameof(IsSaveBtnVisible));
            }
        }

        public bool IsLandscapePhoneMode => DeviceService.IsLandscapePhoneMode;

        /// <summary>
        /// Notifies only on an actual change, inside the lock.
        /// </summary>
        public bool IsBusy
        {
            get
            {
                lock (_lockerIsBusy)
                {
                    return _isBusy;
                }
            }
            set
            {
                lock (_lockerIsBusy)
                {
                    if (_isBusy != value)
                    {
                        _isBusy = value;
                        OnPropertyChanged(nameof(IsBusy));
                    }
                }
            }
        }
        public bool IsPageReused
        {
            get => _isPageReused;
            set
            {
                _isPageReused = value;
                OnPropertyChanged(nameof(IsPageReused));
            }
        }
        /// <summary>
        /// Virtual default that lets pages be reused; a subclass can override it to opt out.
        /// </summary>
        public virtual bool CanBeReused => true;

        /// <summary>
        /// Override point that feeds SaveBtnColor: returning false shows the gray color.
        /// </summary>
        public virtual bool IsSaveBtnAvailable() => true;

    }
}
