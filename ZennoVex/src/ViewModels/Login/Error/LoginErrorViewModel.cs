/*
 * Shows a login failure page with a message, a detail line, and optional buttons to retry or to
 * open login preferences. Its content comes from a ServerSupport passed to Initialize as
 * navigation data, from a ServerSupport handed back through the preferences modal's close
 * callback, or from a caller setting FatalError or TryAction directly. Setting TryAction switches
 * the retry button on or off, and the retry command runs the stored delegate on the main thread.
 * The page allows offline execution and drops its delegate on Dispose.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using ZennoVex.Helpers;
using ZennoVex.Resources;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.ViewModels.BaseViewModels;
using ZennoVex.ViewModels.Login.LoginPreferences;
using Xamarin.Forms;

namespace ZennoVex.ViewModels.Login.Error
{
    public class LoginErrorViewModel : BaseViewModel
    {
        #region Attributes

        string _messageText = string.Empty;
        string _detailText = string.Empty;
        /// <summary>
        /// Default label for the retry button until a caller replaces it.
        /// </summary>
        string _tryActionText = AppStrings.TryAgain;
        bool _isTryActionAvailable;
        /// <summary>
        /// The preferences button is shown by default and stays on after a server warning is
        /// applied.
        /// </summary>
        bool _isPreferencesAvailable = true;
        Func<Task> _tryAction;

        #endregion

        #region Constructors

        public LoginErrorViewModel()
        {
            PageBar = PageBarType.EmptyBar;
        }

        #endregion

        #region Public properties

        public string MessageText
        {
            get => _messageText;
            set
            {
                _messageText = value;
                OnPropertyChanged(nameof(MessageText));
            }
        }

        public string DetailText
        {
            get => _detailText;
            set
            {
                _detailText = value;
                OnPropertyChanged(nameof(DetailText));
            }
        }

        /// <summary>
        /// Write-only. Assigning a reason fills both texts at once and hides the retry button
        /// without clearing TryAction; for example "Timeout" yields the detail "Timeout Please,
        /// connect with your administrator.".
        /// </summary>
        public string FatalError
        {
            set
            {
                MessageText = AppStrings.Error;
                DetailText = value + " Please, connect with your administrator.";
                IsTryActionAvailable = false;
            }
        }
        
        public string TryActionText
        {
            get => _tryActionText;
            set
            {
                _tryActionText = value;
                OnPropertyChanged(nameof(TryActionText));
            }
        }

        public bool IsTryActionAvailable
        {
            get => _isTryActionAvailable;
            set
            {
                _isTryActionAvailable = value;
                OnPropertyChanged(nameof(IsTryActionAvailable));
            }
        }
        
        public Func<Task> TryAction
        {
            get => _tryAction;
            set
            {
                _tryAction = value;
                // Availability follows the delegate: null hides the retry button and any delegate
                // shows it. A later direct write to IsTryActionAvailable can override this.
                IsTryActionAvailable = _tryAction != null;
                OnPropertyChanged(nameof(TryAction));
            }
        }

        public bool IsPreferencesAvailable
        {
            get => _isPreferencesAvailable;
            set
            {
                _isPreferencesAvailable = value;
                OnPropertyChanged(nameof(IsPreferencesAvailable));
            }
        }

        public override bool AllowOfflineExecution => true;

        #endregion

        #region Commands

        /// <summary>
        /// Both methods only queue their work on the main thread and return at once, so each
        /// command finishes before the navigation or retry actually runs.
        /// </summary>
        public ICommand OpenPreferencesCommand => new LockedCommand(OpenPreferences);
        public ICommand TryActionCommand => new LockedCommand(TryActionExecute);


        #endregion

        #region Commands cases

        public override void Initialize(object navigationData = null)
        {
            base.Initialize(navigationData);

            // Only ServerSupport data changes the page; null or any other navigation data leaves
            // the texts at their empty defaults.
            if (navigationData is ServerSupport detail)
            {
                SetServerSupportWarning(detail);
            }
        }

        public override void Dispose()
        {
            base.Dispose();
            // Releases the retry delegate so the page no longer holds whatever that closure
            // captured.
            _tryAction = null;
        }

        void SetServerSupportWarning(ServerSupport detail)
        {
            // Only the obsolete-server level changes the page; every other support level leaves
            // the current texts and buttons as they are.
            if (detail.SupportLevel == SupportLevels.ServerObsolete)
            {
                MessageText = AppStrings.ServerObsoleteMessage;
                // The fixed value is inserted into the localized detail template.
                DetailText = StringHelper.Format(AppStrings.ServerObsoleteDetail, "2.10");
                IsTryActionAvailable = false;
                IsPreferencesAvailable = true;
            }
        }

        void OpenPreferences()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                var viewModel = await NavigationService
                    .OpenModalAsync<LoginPreferencesViewModel>();
                // The callback is attached after the modal has opened. When the preferences page
                // closes with a ServerSupport it is passed to SetServerSupportWarning, and null or
                // other values are ignored.
                viewModel.OnCloseCallback = param =>
                {
                    if (param is ServerSupport detail)
                    {
                        SetServerSupportWarning(detail);
                    }
                };
            });
        }

        void TryActionExecute()
        {
            // A null TryAction makes the command do nothing.
            if (TryAction != null)
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await TryAction.Invoke();
                });
            }
        }

        #endregion
    }
}
