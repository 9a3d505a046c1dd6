/*
 * Checks that AggregatedApiStateChangeListener, subscribed to two state holders, passes on the
 * highest-ranking error among them and does not report a state again when it equals the last one
 * passed on.
 */
using System.Collections.Generic;
using ZennoVex.Services.Api.Core;
using ZennoVex.Services.App.Services;
using ZennoVex.Services.App.Subscriptions;
using Xunit;

namespace ZennoVex.Tests.App
{
    public class AggregatedApiStateTests
    {
        /// <summary>
        /// Keeps only the last subscriber in Handler, so the test can raise states by hand through
        /// the listener's own callback.
        /// </summary>
        private class Holder : IApiStateHolder
        {
            public OnApiStateChangedDelegate Handler;

            public void Subscribe(OnApiStateChangedDelegate subscriber) => Handler = subscriber;

            public void Unsubscribe(OnApiStateChangedDelegate subscriber) => Handler = null;
        }

        private static ApiState Failed(ApiError error) => new ApiState { ApiErrorInfo = new ApiErrorInfo { ApiError = error } };

        [Fact]
        public void HighestErrorWinsAndUnchangedStateIsNotRepeated()
        {
            var received = new List<ApiState>();
            var listener = new AggregatedApiStateChangeListener((sender, state) => { received.Add(state); return true; });
            var first = new Holder();
            var second = new Holder();
            listener.Subscribe(this, first);
            listener.Subscribe(this, second);

            // Trace: NotFound from the first holder is reported, TransportError from the second
            // outranks it and is reported, and NotFound again leaves TransportError on top, so
            // nothing new goes out and the count stays at 2.
            first.Handler(first, Failed(ApiError.NotFound));
            second.Handler(second, Failed(ApiError.TransportError));
            first.Handler(first, Failed(ApiError.NotFound));

            Assert.Equal(2, received.Count);
            Assert.Equal(ApiError.NotFound, received[0].ApiErrorInfo.ApiError);
            Assert.Equal(ApiError.TransportError, received[1].ApiErrorInfo.ApiError);
        }
    }
}
