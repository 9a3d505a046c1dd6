/*
 * Base for services that call the API and broadcast each outcome as an ApiState to subscribed
 * handlers. CallApi checks session expiry, connectivity and token refresh, invokes the loader only
 * if none of these set an error, then returns the response data and reports the state. The state
 * goes first to a per-call delegate and, unless that delegate handles it, to every subscriber on
 * the main thread; the last broadcast state is kept and replayed to new subscribers. An unhandled
 * token-expired or service-unavailable failure logs the user out, and losing the last subscriber
 * cancels all API requests.
 */
using System;
using System.Runtime.CompilerServices;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Splat;
using ZennoVex.Extensions;
using ZennoVex.Resources;
using ZennoVex.Services.App.Services.Account;
using ZennoVex.Services.App.Services.UserProfiles;
using ZennoVex.Services.App.Subscriptions;
using ZennoVex.Services.Api.Core;
using ZennoVex.Services.Api.Models;
using ZennoVex.Services.Api.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
 
namespace ZennoVex.Services.App.Services
{
    internal abstract class NetworkingService : Service, INetworkingService, IApiStateHolder, ISender<OnApiStateChangedDelegate>
    {
        #region DI services

        private IUserProfileService UserProfileService => Locator.Current.GetService<IUserProfileService>();

        #endregion
        #region Api state

        /// <summary>
        /// Read and written under a lock because it is set from the main thread and cleared or read
        /// from whichever thread calls Subscribe or the reset methods.
        /// </summary>
        public ApiState LastState
        {
            get
            {
                lock (_lostStateLocker)
                {
                    return _lastState;
                }
            }
            set
            {
                lock (_lostStateLocker)
                {
                    _lastState = value;
                }
            }
        }

        private ApiState _lastState;

        #endregion

        protected IApiService ApiService { get; }

        /// <summary>
        /// Every access to this list takes a lock on the list itself.
        /// </summary>
        private readonly List<OnApiStateChangedDelegate> _apiStateHandlers = new List<OnApiStateChangedDelegate>();
        private readonly object _lostStateLocker = new object();
        /// <summary>
        /// Capacity one: only calls made with useSemaphore wait on it, so those run one at a time
        /// per service instance.
        /// </summary>
        private readonly SemaphoreSlim _callSemaphore = new SemaphoreSlim(1, 1);

        protected NetworkingService(IApiService apiService)
        {
            ApiService = apiService;
        }

        public void Subscribe(OnApiStateChangedDelegate subscriber)
        {
            Console.WriteLine("Subscribe Service started - " + subscriber);
            lock (_apiStateHandlers)
            {
                _apiStateHandlers.Add(subscriber);
            }
            Console.WriteLine("Subscribe Servie subscribed - " + subscriber);
            // Drops a stale offline state once the device is back online, so the new subscriber is
            // not handed an outdated internet error.
            ResetInternetConnectionError();
            if (LastState != null)
            {
                // Replays the last state synchronously on the caller's thread, unlike broadcasts,
                // which go through the main thread.
                subscriber(this, LastState);
            }
            Console.WriteLine("Subscribe Servie Initial api state delivered - " + subscriber);
        }

        public void Unsubscribe(OnApiStateChangedDelegate subscriber)
        {
            lock (_apiStateHandlers)
            {
                _apiStateHandlers.Remove(subscriber);
            }
            // When the last subscriber leaves, all pending API requests are cancelled.
            if (_apiStateHandlers?.Count == 0)
            {
                CancelAll();
            }
        }

        /// <summary>
        /// isSilent reports no state at all; ignoreErrors reports no failed state; showErrorDialog
        /// shows a failure's message in an alert; useOfflineRepo lets the call run without internet;
        /// useSemaphore runs it one at a time with the other such calls of this service. Nothing here
        /// retries a call, so preventRetry has nothing to prevent.
        /// </summary>
        protected virtual async Task<T> CallApiAsync<T>(Func<Task<ResponseMetaData<T>>> apiCall,
            OnApiStateChangedDelegate apiStateChanged = null, bool canExpire = true, bool isSilent = false,
            bool ignoreErrors = false, bool showErrorDialog = false, bool useOfflineRepo = false,
            bool preventRetry = false, bool useSemaphore = false)
        {
            // RunAsync runs the call on a background task and turns any exception into default(T).
            return await RunAsync(() => CallApi(apiCall, apiStateChanged, canExpire, isSilent, ignoreErrors,
                showErrorDialog, useOfflineRepo, useSemaphore));
        }

        protected async Task<T> CallApi<T>(Func<Task<ResponseMetaData<T>>> loadFromApiEntity,
            OnApiStateChangedDelegate apiStateChanged = null, bool canExpire = true, bool isSilent = false,
            bool ignoreErrors = false, bool showErrorDialog = false, bool useOfflineRepo = false,
            bool useSemaphore = false)
        {
            if (useSemaphore)
            {
                // Awaited before the try, so the finally releases only a slot that was actually
                // taken.
                await _callSemaphore.WaitAsync();
            }
            try
            {
                T newData = default(T);
                var response = new ResponseMetaData<T>();
                // An expired session returns default without calling the API or reporting any
                // state.
                if (canExpire && UserProfileService.IsSessionExpired(true, false))
                {
                    return newData;
                }

                var hasInternet = Connectivity.NetworkAccess == NetworkAccess.Internet;
                // Offline and not allowed to use the offline repository: the error is recorded up
                // front, so the loader is skipped but the error is still reported below.
                if (!hasInternet && !useOfflineRepo)
                {
                    response.ApiStateData.ApiErrorInfo = new ApiErrorInfo
                    {
                        ApiError = ApiError.InternetConnectionError
                    };
                }
                // Token refresh is tried only when online and no earlier error is set; a failed
                // refresh reports TokenExpiredError, which leads to logout if no handler takes it.
                if (canExpire && hasInternet && response.IsSuccess && (!await WebService.UpdateRefreshToken(false)))
                {
                    response.ApiStateData.ApiErrorInfo = new ApiErrorInfo
                    {
                        ApiError = ApiError.TokenExpiredError
                    };
                }
                if (response.IsSuccess)
                {
                    // The loader runs only while no earlier check has set an error, and its
                    // response replaces the local one.
                    response = await loadFromApiEntity();
                }

                // A loader that returns null yields default with nothing reported.
                if (response == null)
                {
                    return newData;
                }
                if (response.ApiStateData.HasWarning) ApiWarningHandle(response.ApiStateData);
                if (response.ApiStateData.Success)
                {
                    newData = response.Response;
                }
                if (showErrorDialog && !response.ApiStateData.Success)
                {
                    await UserDialogs.Instance.AlertAsync(response.ApiStateData.ApiErrorInfo.Message ?? AppStrings.Error, AppStrings.Error, AppStrings.OK);
                }
                // Successes are reported unless isSilent is set; failures only when neither
                // isSilent nor ignoreErrors is set.
                if (!isSilent && (response.ApiStateData.Success || !ignoreErrors))
                {
                    ApiStateHandle(response.ApiStateData, apiStateChanged);
                }
                return newData;
            }
            catch (Exception e)
            {
                e.TrackError();
                throw;
            }
            finally
            {
                if (useSemaphore)
                {
                    _callSemaphore.Release();
                }
            }
        }

        private void ApiWarningHandle(ApiState apiState)
        {
        }

        private void ApiStateHandle(ApiState apiState, OnApiStateChangedDelegate apiStateChanged = null)
        {
            // The per-call delegate gets first refusal: if it returns true the subscribers are not
            // notified; if it is null or returns false, the state is broadcast.
            if (!(apiStateChanged?.Invoke(this, apiState) ?? false)) OnApiStateChanged(apiState);
        }

        public virtual void OnApiStateChanged(ApiState apiState)
        {
            // Handlers run on the main thread; the list is copied under the lock so a handler can
            // subscribe or unsubscribe during the loop.
            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    var handled = false;
                    OnApiStateChangedDelegate[] handlers;
                    lock (_apiStateHandlers)
                    {
                        handlers = _apiStateHandlers.ToArray();
                    }
                    foreach (var apiStateHandler in handlers)
                    {
                        // Every handler is called, even after one has handled the state.
                        if (apiStateHandler.Invoke(this, apiState))
                        {
                            handled = true;
                        }
                    }

                    Console.WriteLine("OnApiStateChanged - finished all");
                    // Stored after the handlers run, so later subscribers get it replayed.
                    LastState = apiState;
                    // Only failures nobody handled can reach logout; other error kinds are left as
                    // they are.
                    if (!handled && !apiState.Success)
                    {
                        switch (apiState.ApiErrorInfo.ApiError)
                        {
                            case ApiError.TokenExpiredError:
                            case ApiError.ServiceUnavailable:
                                await Locator.Current.GetService<IAccountService>().Logout(apiState.ApiErrorInfo.ApiError);
                                break;
                        }
                    }
                }
                catch (Exception e)
                {
                   e.TrackError();
                   throw;
                }
            });
        }

        public void CancelAll()
        {
            ApiService?.CancelAll();
        }

        /// <summary>
        /// Forgets the last state and drops every subscriber without cancelling requests.
        /// </summary>
        public void ResetApiState()
        {
            LastState = null;
            lock (_apiStateHandlers)
            {
                _apiStateHandlers.Clear();
            }
        }

        public void ResetInternetConnectionError()
        {
            if (LastState?.ApiErrorInfo?.ApiError == ApiError.InternetConnectionError && Connectivity.NetworkAccess == NetworkAccess.Internet)
                LastState = null;
        }
    }
}
