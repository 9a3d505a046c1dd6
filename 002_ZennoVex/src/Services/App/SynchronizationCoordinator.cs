using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using ZennoVex.Services.App.Services;

namespace ZennoVex.Services.App
{
    /// <summary>
    /// Runs one synchronization service at a time, repeating it while it reports more work, and
    /// hands over to the most recently queued entry when it finishes or is superseded.
    /// </summary>
    public class SynchronizationCoordinator : ISynchronizationCoordinator
    {
        private readonly IList<Tuple<ISynchronizationService, SynchronizationTarget?>> _synchronizationList =
            new List<Tuple<ISynchronizationService, SynchronizationTarget?>>();

        private ISynchronizationService _runningSynchronizationService;
        private volatile bool _newSynchronizationAdded;
        private volatile bool _paused;

        public void StartSynchronization(ISynchronizationService service, SynchronizationTarget? target = null)
        {
            _paused = false;
            // While a service is running, the request is only queued: any matching entry is moved
            // to the end so it becomes the latest, and the running loop is told to stop after its
            // current pass.
            if (_runningSynchronizationService != null)
            {
                var item = _synchronizationList.FirstOrDefault(x => x?.Item1 == service && x?.Item2 == target);
                // When no matching entry exists, item is null and a null entry is added; the
                // null-conditional lookup and the null check in StartLatestAddedSynchronization
                // tolerate that.
                _synchronizationList.Remove(item);
                _synchronizationList.Add(item);
                _newSynchronizationAdded = true;
                return;
            }

            SynchronizeIteratively(service, target);
        }

        public void Pause()
        {
            // Clearing the running service lets the next StartSynchronization start a loop
            // straight away instead of only queueing, while the paused flag makes any loop already
            // in flight stop at its next iteration.
            _paused = true;
            _runningSynchronizationService = null;
        }

        public void Resume()
        {
            _paused = false;
            StartLatestAddedSynchronization();
        }

        /// <summary>
        /// async void: callers cannot await or observe failures, and an exception from
        /// SynchronizeData is not caught here.
        /// </summary>
        private async void SynchronizeIteratively(ISynchronizationService service, SynchronizationTarget? target = null)
        {
            if (_paused)
            {
                return;
            }

            _runningSynchronizationService = service;

            // A newly added request wins over continuing the current service; a false result from
            // SynchronizeData also ends the loop.
            if (_newSynchronizationAdded || !await service.SynchronizeData(target))
            {
                _runningSynchronizationService = null;
                _newSynchronizationAdded = false;
                StartLatestAddedSynchronization();
            }
            else
            {
                SynchronizeIteratively(service, target);
            }
        }

        private void StartLatestAddedSynchronization()
        {
            // Entries stay in the list after they run, so the latest one is started again whenever
            // a loop ends.
            var synchronization = _synchronizationList.LastOrDefault();

            if (synchronization != null)
            {
                this.SynchronizeIteratively(synchronization.Item1, synchronization.Item2);
            }
        }
    }
}
