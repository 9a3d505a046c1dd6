/*
 * Adds many items to an ObservableCollection with one round of change events. AddRange writes to
 * the inner Items list, which raises no per-item events, then raises Count, the indexer and a
 * single Reset. An empty range still raises all three.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;

namespace ZennoVex.Helpers
{
    /// <summary>
    /// An observable collection that can take many items at once with a single change notification.
    /// </summary>
    public class ObservableList<T> : ObservableCollection<T>
    {
        public ObservableList()
        {
        }

        public ObservableList(IEnumerable<T> collection) : base(collection)
        {
        }

        public void AddRange(IEnumerable<T> range)
        {
            // Throws InvalidOperationException if called from a CollectionChanged handler while
            // the collection is still raising that event.
            CheckReentrancy();

            foreach (var item in range)
            {
                Items.Add(item);
            }

            OnPropertyChanged(new PropertyChangedEventArgs(nameof(Count)));
            OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
            // Reset, not Add, so listeners reload the whole list once rather than item by item.
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }
    }
}
