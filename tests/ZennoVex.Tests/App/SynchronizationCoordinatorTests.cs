/*
 * Checks that SynchronizationCoordinator, asked to synchronize a second service while a first pass
 * still runs, starts the second pass once the first ends instead of dropping the request.
 */
using System.Threading.Tasks;
using Xunit;
using ZennoVex.Services.App;
using ZennoVex.Services.App.Services;
using ZennoVex.Services.App.Subscriptions;
using ZennoVex.Services.Data.DataSet;

namespace ZennoVex.Tests.App
{
    public class SynchronizationCoordinatorTests
    {
        /// <summary>
        /// SynchronizeData marks Started and returns a pass that ends only when the test completes
        /// Pass. RunContinuationsAsynchronously keeps the coordinator's continuations from running
        /// inline on the thread that calls SetResult.
        /// </summary>
        private class Service : ISynchronizationService
        {
            public readonly TaskCompletionSource<bool> Started = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            public readonly TaskCompletionSource<bool> Pass = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);

            public DataSetTemplate DefaultDataSetTemplate => null;
            public DataSetTemplate FilteredDataSetTemplate => null;
            public Task InvalidateListeners() => Task.CompletedTask;
            public Task InvalidateCache() => Task.CompletedTask;
            public void Subscribe(IDataChangeListener subscriber) { }
            public void Unsubscribe(IDataChangeListener subscriber) { }

            public Task<bool> SynchronizeData(SynchronizationTarget? target)
            {
                Started.TrySetResult(true);
                return Pass.Task;
            }
        }

        [Fact]
        public async Task ASynchronizationAskedForWhileAnotherRunsRunsAfterIt()
        {
            var coordinator = new SynchronizationCoordinator();
            var running = new Service();
            var asked = new Service();
            // The second service's pass ends as soon as it is reached.
            asked.Pass.SetResult(false);

            coordinator.StartSynchronization(running);
            // Waiting for Started makes sure the first pass is under way, so the second request
            // really arrives while it runs.
            await running.Started.Task;
            coordinator.StartSynchronization(asked);
            running.Pass.SetResult(false);

            // WhenAny against a 30 second delay turns a request that never runs into a failed
            // assertion rather than a hanging test.
            Assert.Same(asked.Started.Task, await Task.WhenAny(asked.Started.Task, Task.Delay(30000)));
        }
    }
}
