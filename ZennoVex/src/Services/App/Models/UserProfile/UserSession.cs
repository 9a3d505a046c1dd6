/*
 * Tracks idle time for the signed-in session and logs the user out when a timeout passes.
 * AppSettings supplies the timeouts in seconds, StartHandle begins tracking, and the Activity
 * methods record user activity. IsExpired checks either the foreground or the background timer on
 * demand. An unexpired check counts as activity on both timers. An expired one marks the session
 * expired, asks the account service to log out with the matching error, then stops tracking. Until
 * StartHandle runs again, activity is ignored and the expired state sticks.
 */
using System;
using ZennoVex.Services.App.Services.Account;
using Xamarin.Forms;
using Splat;
using ZennoVex.Services.Api.Core;

namespace ZennoVex.Services.App.Models.UserProfile
{
    public class UserSession
    {
        private long _backgroundTimeoutSec;
        private long _foregroundTimeoutSec;

        /// <summary>
        /// MaxValue means no activity yet. StartHandle and the timeout setters replace it with the
        /// current time before any expiry arithmetic can run.
        /// </summary>
        private DateTime _lastBackgroundActivities = DateTime.MaxValue;
        private DateTime _lastForegroundActivities = DateTime.MaxValue;

        /// <summary>
        /// Set as soon as either timer expires, and cleared only by StartHandle.
        /// </summary>
        private bool _isExpired;

        public bool IsHandling { get; private set; }
        /// <summary>
        /// Resets both timers and the expired flag, so a session can be restarted after logout.
        /// </summary>
        public void StartHandle()
        {
            _lastBackgroundActivities = DateTime.Now;
            _lastForegroundActivities = DateTime.Now;
            _isExpired = false;
            IsHandling = true;
        }

        public void StopHandle()
        {
            IsHandling = false;
        }

        /// <summary>
        /// The value is in seconds, and zero turns off the background check. Setting it also
        /// restarts the background timer.
        /// </summary>
        public void SetBackgroundTimeout(long value)
        {
            _backgroundTimeoutSec = value;
            _lastBackgroundActivities = DateTime.Now;
        }

        public void SetForegroundTimeout(long value)
        {
            _foregroundTimeoutSec = value;
            _lastForegroundActivities = DateTime.Now;
        }

        public void BackgroundActivity()
        {
            // Activity after expiry or outside tracking is dropped, so it cannot revive a
            // timed-out session.
            if (_isExpired || !IsHandling)
            {
                return;
            }
            _lastBackgroundActivities = DateTime.Now;
        }

        public void ForegroundActivity()
        {
            if (_isExpired || !IsHandling)
            {
                return;
            }

            _lastForegroundActivities = DateTime.Now;
        }

        public bool IsExpired(bool isForegroundSessionChecking = true, bool ignoreHandling = false)
        {
            // Outside tracking, the session never reports expired unless ignoreHandling is set.
            if (!IsHandling && !ignoreHandling)
            {
                return false;
            }

            // A session that has already expired stays expired without a re-check. With
            // ignoreHandling, the handler below returns at once and the flag is still returned.
            if (_isExpired && !ignoreHandling)
            {
                return true;
            }

            // Only one timer is checked per call, chosen by the caller.
            if (isForegroundSessionChecking)
            {
                HandleForegroundTimeout();
                return _isExpired;
            }
            else
            {
                HandleBackgroundTimeout();
                return _isExpired;
            }
        }

        private void HandleBackgroundTimeout()
        {
            if (_isExpired)
            {
                return;
            }

            // A zero timeout disables this check.
            if (_backgroundTimeoutSec == 0 || !IsHandling)
            {
                return;
            }

            if (IsBackgroundSessionExpired())
            {
                BackgroundSessionExpired();
            }
            else
            {
                // An unexpired check refreshes both timers, so the timeout counts from the last
                // check or activity. With 300 s, a check at t+299 resets the timer, and only t+599
                // or later expires.
                BackgroundActivity();
                ForegroundActivity();
            }
        }

        private void HandleForegroundTimeout()
        {
            if (_isExpired)
            {
                return;
            }

            if (_foregroundTimeoutSec == 0 || !IsHandling)
            {
                return;
            }

            if (IsForegroundSessionExpired())
            {
                ForegroundSessionExpired();
            }
            else
            {
                BackgroundActivity();
                ForegroundActivity();
            }
        }

        private bool IsBackgroundSessionExpired()
        {
            // Expired once the last activity plus the timeout is at or before now, so reaching the
            // exact timeout already counts.
            return
                _lastBackgroundActivities.AddSeconds(_backgroundTimeoutSec).CompareTo(DateTime.Now) <= 0;
        }

        private bool IsForegroundSessionExpired()
        {
            return
                _lastForegroundActivities.AddSeconds(_foregroundTimeoutSec).CompareTo(DateTime.Now) <= 0;
        }

        private async void BackgroundSessionExpired()
        {
            // The flag is set before awaiting logout, so checks made meanwhile already see the
            // session as expired. Being async void, this cannot be awaited, and IsExpired returns
            // before logout and StopHandle finish.
            _isExpired = true;
            var accountService = Locator.Current.GetService<IAccountService>();
            await accountService.Logout(ApiError.BackgroundSessionExpired);
            StopHandle();
        }

        private async void ForegroundSessionExpired()
        {
            _isExpired = true;
            var accountService = Locator.Current.GetService<IAccountService>();
            await accountService.Logout(ApiError.ForegroundSessionExpired);
            StopHandle();
        }        
    }
}
