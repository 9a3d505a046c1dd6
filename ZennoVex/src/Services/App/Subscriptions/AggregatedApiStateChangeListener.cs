/*
 * Merges the API states reported by several IApiStateHolder services into one state and passes it
 * to a single handler. Subscribe registers the private merge method with a service through the
 * inherited bookkeeping. Each report stores that sender's latest state under a lock, rebuilds the
 * merged state from all stored states, and calls the handler only when the result differs from the
 * one last forwarded. ClearApiStates resets each tracked networking service to a fresh state
 * through the same path.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AutoMapper;
using Splat;
using ZennoVex.Extensions;
using ZennoVex.Services.Api.Core;
using ZennoVex.Services.App.Services;
using ZennoVex.Services.Mappers;

namespace ZennoVex.Services.App.Subscriptions
{
    public class AggregatedApiStateChangeListener : SubscribtionsHelper<IApiStateHolder, OnApiStateChangedDelegate>
    {
        private ApiState _lastAggregatedState;
        private readonly OnApiStateChangedDelegate _apiStateHandler;
        protected IMapper Mapper => Locator.Current.GetService<IViewModelMapper>();
        /// <summary>
        /// Holds the latest state for each reporting sender. An entry is replaced here but never
        /// removed, so a sender keeps counting in every later merge.
        /// </summary>
        private readonly Dictionary<object, ApiState> _states = new Dictionary<object, ApiState>();
        private readonly object _locker = new object();

        public AggregatedApiStateChangeListener(OnApiStateChangedDelegate apiStateHandler)
        {
            _apiStateHandler = apiStateHandler;
        }

        public void Subscribe(object subscriber, IApiStateHolder service)
        {
            Subscribe(subscriber, service, OnApiStateChangedDelegate);
        }

        public void Unsubscribe(object subscriber, IApiStateHolder service)
        {
            Unsubscribe(subscriber, service, OnApiStateChangedDelegate);
        }

        public void ClearApiStates()
        {
            foreach (var service in _states.Select(x => x.Key).ToList())
            {
                if (service is INetworkingService networkingService)
                {
                    networkingService.LastState = null;
                    // Feeding a new ApiState through the merge replaces the stored one, so the
                    // handler sees the aggregate without that service's old error.
                    OnApiStateChangedDelegate(networkingService, new ApiState());
                }
            }
        }

        private bool OnApiStateChangedDelegate(object sender, ApiState apiState)
        {
            lock (_locker)
            {
                _states.Put(sender, apiState);
                var mergedState = new ApiState();
                foreach (var state in _states)
                {

                    if (!state.Value.Success)
                    {
                        // Keeps the failure with the highest ApiError. For example, failed states
                        // with ApiError 2 and 5 yield the error info of the 5, in whichever order
                        // they are visited.
                        if (mergedState.ApiErrorInfo == null || mergedState.ApiErrorInfo.ApiError < state.Value.ApiErrorInfo.ApiError)
                        {
                            mergedState.ApiErrorInfo = state.Value.ApiErrorInfo;
                            if (state.Value.HasWarning)
                            {
                                mergedState.ApiWarning = state.Value.ApiWarning;
                            }
                        }
                    }
                    // A warning from any state fills the merged warning only if none is set yet.
                    if (state.Value.HasWarning && !mergedState.HasWarning)
                    {
                        mergedState.ApiWarning = state.Value.ApiWarning;
                    }
                }
                if (!mergedState.Equals(_lastAggregatedState))
                {
                    _apiStateHandler(sender, mergedState);
                    _lastAggregatedState = mergedState;
                }
                return false;
            }
        }


    }
}
