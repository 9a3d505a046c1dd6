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
                // When no matching entry exists, a new entry is created for the request.
                if (item == null)
                {
                    item = Tuple.Create(service, target);
                }
                _synchronizationList.Remove(item);
                _synchronizationList.Add(item);
                _newSynchronizationAdded = true;
                return;
            }

            SynchronizeIteratively(service, target);
        }

        public void Pause()
        {
            // The running service is kept so that a StartSynchronization made while a loop is
            // still in flight only queues, while the paused flag makes that loop stop at its next
            // iteration and clear the running service.
            _paused = true;
        }

        public void Resume()
        {
            _paused = false;
            if (_runningSynchronizationService == null)
            {
                StartLatestAddedSynchronization();
            }
        }

        /// <summary>
        /// async void: callers cannot await or observe failures, and an exception from
        /// SynchronizeData is not caught here.
        /// </summary>
        private async void SynchronizeIteratively(ISynchronizationService service, SynchronizationTarget? target = null)
        {
            if (_paused)
            {
                _runningSynchronizationService = null;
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
            // The latest entry is taken out of the list and started when a loop ends, so each
            // queued request runs once.
            var synchronization = _synchronizationList.LastOrDefault();

            if (synchronization != null)
            {
                _synchronizationList.Remove(synchronization);
                this.SynchronizeIteratively(synchronization.Item1, synchronization.Item2);
            }
        }
    }
}
