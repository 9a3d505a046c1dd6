// Stand-in for Syncfusion's GroupResult and the DataSource extension methods its callers use.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Syncfusion.DataSource.Extensions
{
    public class GroupResult
    {
        public GroupResult(object key)
        {
            Key = key;
        }

        public object Key { get; }

        public int Count => ItemList.Count;

        public IEnumerable Items => ItemList;

        internal List<object> ItemList { get; } = new List<object>();
    }

    public static class DataSourceExtensions
    {
        public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
        {
            foreach (var item in source.ToList())
            {
                action(item);
            }
        }

        public static List<T> ToList<T>(this IEnumerable source) => source?.Cast<T>().ToList();

        public static ObservableCollection<T> ToObservableCollection<T>(this IEnumerable<T> source) => new ObservableCollection<T>(source);
    }
}
