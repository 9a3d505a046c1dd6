// Stand-in for Syncfusion's DataSource: filters, sorts and groups a source into DisplayItems.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using Syncfusion.DataSource.Extensions;
using Xamarin.Forms;

namespace Syncfusion.DataSource
{
    [ContentProperty(nameof(SortDescriptors))]
    public class DataSource : INotifyPropertyChanged, IDisposable
    {
        private object _source;
        private Predicate<object> _filter;

        public DataSource()
        {
            SortDescriptors.CollectionChanged += (s, e) => Refresh();
            GroupDescriptors.CollectionChanged += (s, e) => Refresh();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public object Source
        {
            get => _source;
            set
            {
                if (_source is INotifyCollectionChanged oldSource)
                {
                    oldSource.CollectionChanged -= OnSourceCollectionChanged;
                }

                _source = value;
                if (_source is INotifyCollectionChanged newSource)
                {
                    newSource.CollectionChanged += OnSourceCollectionChanged;
                }

                Refresh();
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Source)));
            }
        }

        public ObservableCollection<SortDescriptor> SortDescriptors { get; } = new ObservableCollection<SortDescriptor>();

        public ObservableCollection<GroupDescriptor> GroupDescriptors { get; } = new ObservableCollection<GroupDescriptor>();

        public Predicate<object> Filter
        {
            get => _filter;
            set
            {
                _filter = value;
                Refresh();
            }
        }

        /// <summary>The source items after filtering and sorting.</summary>
        public IList<object> Items { get; private set; } = new List<object>();

        public ReadOnlyCollection<GroupResult> Groups { get; private set; } = new ReadOnlyCollection<GroupResult>(new List<GroupResult>());

        /// <summary>What a list shows: each group's GroupResult followed by its items, or the items alone.</summary>
        public DisplayItems DisplayItems { get; } = new DisplayItems();

        public void RefreshFilter() => Refresh();

        public void Refresh()
        {
            IEnumerable<object> items = (_source as IEnumerable)?.Cast<object>() ?? Enumerable.Empty<object>();
            if (_filter != null)
            {
                items = items.Where(x => _filter(x));
            }

            var list = items.ToList();
            if (SortDescriptors.Count > 0)
            {
                IOrderedEnumerable<object> ordered = null;
                foreach (var descriptor in SortDescriptors)
                {
                    Func<object, object> key = x => descriptor.GetKey(x);
                    IComparer<object> comparer = descriptor.Comparer ?? Comparer<object>.Default;
                    var descending = descriptor.Direction == ListSortDirection.Descending;
                    ordered = ordered == null
                        ? (descending ? list.OrderByDescending(key, comparer) : list.OrderBy(key, comparer))
                        : (descending ? ordered.ThenByDescending(key, comparer) : ordered.ThenBy(key, comparer));
                }

                list = ordered.ToList();
            }

            Items = list;

            var groups = new List<GroupResult>();
            // Only the first group descriptor is used, so this stub builds a single level of
            // groups, unlike Syncfusion's DataSource, which nests a further level of groups for
            // each additional GroupDescriptor.
            var descriptorForGroups = GroupDescriptors.FirstOrDefault();
            if (descriptorForGroups != null)
            {
                foreach (var item in list)
                {
                    var key = descriptorForGroups.GetKey(item);
                    var group = groups.FirstOrDefault(g => Equals(g.Key, key));
                    if (group == null)
                    {
                        group = new GroupResult(key);
                        groups.Add(group);
                    }

                    group.ItemList.Add(item);
                }

                IComparer<GroupResult> groupComparer = descriptorForGroups.Comparer
                    ?? Comparer<GroupResult>.Create((a, b) => Comparer<object>.Default.Compare(a.Key, b.Key));
                // Insertion sort: stable, and safe with comparers that never answer 0.
                for (var i = 1; i < groups.Count; i++)
                {
                    for (var j = i; j > 0 && groupComparer.Compare(groups[j - 1], groups[j]) > 0; j--)
                    {
                        (groups[j - 1], groups[j]) = (groups[j], groups[j - 1]);
                    }
                }
            }

            Groups = new ReadOnlyCollection<GroupResult>(groups);

            var display = new List<object>();
            if (groups.Count > 0)
            {
                foreach (var group in groups)
                {
                    display.Add(group);
                    display.AddRange(group.ItemList);
                }
            }
            else
            {
                display.AddRange(list);
            }

            DisplayItems.Reset(display);
        }

        public void Dispose()
        {
            if (_source is INotifyCollectionChanged oldSource)
            {
                oldSource.CollectionChanged -= OnSourceCollectionChanged;
            }
        }

        private void OnSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) => Refresh();

        internal static object GetPropertyValue(object item, string propertyName)
        {
            if (item == null || string.IsNullOrEmpty(propertyName))
            {
                return item;
            }

            object value = item;
            foreach (var part in propertyName.Split('.'))
            {
                value = value?.GetType().GetProperty(part)?.GetValue(value);
            }

            return value;
        }
    }

    /// <summary>The rows a list shows, replaced as a whole on each refresh.</summary>
    public class DisplayItems : ObservableCollection<object>
    {
        internal void Reset(IEnumerable<object> items)
        {
            Items.Clear();
            foreach (var item in items)
            {
                Items.Add(item);
            }

            OnPropertyChanged(new PropertyChangedEventArgs(nameof(Count)));
            OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }
    }

    public enum ListSortDirection
    {
        Ascending,
        Descending
    }

    public class SortDescriptor
    {
        public string PropertyName { get; set; }

        public ListSortDirection Direction { get; set; }

        public IComparer<object> Comparer { get; set; }

        public Func<object, object> KeySelector { get; set; }

        internal object GetKey(object item) => KeySelector != null ? KeySelector(item) : DataSource.GetPropertyValue(item, PropertyName);
    }

    public class GroupDescriptor
    {
        public string PropertyName { get; set; }

        public Func<object, object> KeySelector { get; set; }

        public IComparer<GroupResult> Comparer { get; set; }

        internal object GetKey(object item) => KeySelector != null ? KeySelector(item) : DataSource.GetPropertyValue(item, PropertyName);
    }
}
