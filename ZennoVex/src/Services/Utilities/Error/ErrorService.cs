/*
 * Shows a bad-connection alert and uses a lock-guarded flag so that only one such alert is on
 * screen at a time.
 */
using System.Threading.Tasks;
using Acr.UserDialogs;
using ZennoVex.Resources;

namespace ZennoVex.Services.Utilities.Error
{
    public class ErrorService : IErrorService
    {
        private readonly object _isAlertShowingLocker = new object();

        private bool _isAlertShowing;
        public bool IsAlertShowing
        {
            get
            {
                lock (_isAlertShowingLocker)
                {
                    return _isAlertShowing;
                }
            }
            set
            {
                lock (_isAlertShowingLocker)
                {
                    _isAlertShowing = value;
                }
            }
        }

        /// <summary>
        /// Declared async void, so callers cannot await it or see its exceptions. Calls made while
        /// the flag is set return at once, including calls during the 200 ms pause.
        /// </summary>
        public async void BadConnectionErrorAlert()
        {
            if (IsAlertShowing)
            {
                return;
            }

            IsAlertShowing = true;
            try
            {
                await Task.Delay(200);
                await UserDialogs.Instance.AlertAsync(AppStrings.BadConnectionMessage, AppStrings.Warning, AppStrings.OK);
            }
            finally
            {
                // Reset in finally so a failing dialog doesn't leave later alerts blocked for
                // good.
                IsAlertShowing = false;
            }
        }
    }
}
