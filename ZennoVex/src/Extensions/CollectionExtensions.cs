/*
 * Compares and reconciles lists in place, matching items only by Equals. Every Merge overload ends
 * in the last one. It removes items that are absent from newData, updates the ones that are
 * present either by replacing them or by copying the listed properties, and then adds the
 * newcomers, optionally at their position in newData. AddNewRange adds or updates but never
 * removes. The two comparison methods test content as a multiset and order over the shared prefix.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace ZennoVex.Extensions
{
    public static class CollectionExtensions
    {
        /// <summary>
        /// Lazy; reads the enumerator from its current position, so the result can be walked only
        /// once.
        /// </summary>
        public static IEnumerable<T> ToIEnumerable<T>(this IEnumerator<T> enumerator)
        {
            while (enumerator.MoveNext())
            {
                yield return enumerator.Current;
            }
        }

        public static TList Merge<TList, T>(this TList collection, IList<T> newData, params string[] fieldsToMerge)
        where TList : IList<T>
        {
            return collection.Merge(newData, false, fieldsToMerge);
        }

        public static TList Merge<TList, T>(this TList collection, IList<T> newData, bool ignoreNulls, params string[] fieldsToMerge)
        where TList : IList<T>
        {
            return collection.Merge(newData, ignoreNulls, false, fieldsToMerge);
        }

        public static TList Merge<TList, T>(this TList collection, IList<T> newData, bool ignoreNulls, bool except, params string[] fieldsToMerge)
        where TList : IList<T>
        {
            return collection.Merge(newData, ignoreNulls, except, false, false, fieldsToMerge);
        }

        public static TList Merge<TList, T>(this TList collection, IList<T> newData, bool ignoreNulls, bool except, bool maintainOrder, bool replace, params string[] fieldsToMerge)
        where TList : IList<T>
        {
            return collection.Merge(newData, ignoreNulls, except, maintainOrder, replace, null, fieldsToMerge);
        }

        /// <summary>
        /// Example with maintainOrder: collection [A, B, C] and newData [B, D, A] drop C, giving
        /// [A, B]; D has index 1, which is below the count, so it is inserted there, giving [A, D,
        /// B]. Without maintainOrder the result is [A, B, D]. Kept items keep their old relative
        /// order.
        /// </summary>
        public static TList Merge<TList, T>(this TList collection, IList<T> newData, bool ignoreNulls, bool except, bool maintainOrder, bool replace, Func<T, T, bool> skipFieldVisitor, params string[] fieldsToMerge)
        where TList : IList<T>
        {
            // A null collection yields a new empty TList, which needs a parameterless constructor,
            // and nothing is merged.
            if (collection == null)
            {
                return Activator.CreateInstance<TList>();
            }

            // Null or empty newData means the result is empty, so every existing item is removed.
            if (newData == null || newData.Count == 0)
            {
                collection.Clear();
                return collection;
            }

            // Maintaining order.
            Dictionary<T, int> dictionary = new Dictionary<T, int>();
            // Put overwrites, so an item that appears twice in newData maps to its last index.
            for (int i = 0; i < newData.Count; i++)
            {
                dictionary.Put(newData[i], i);
            }

            for (int i = 0; i < collection.Count; i++)
            {
                var oldObject = collection[i];
                var newObject = newData.FirstOrDefault(x => Equals(x, oldObject));
                if (newObject != null)
                {
                    // replace swaps in the new instance; otherwise the properties named in
                    // fieldsToMerge are copied unless skipFieldVisitor returns true for this pair.
                    if (replace)
                    {
                        collection[i] = newObject;
                    }
                    else if (skipFieldVisitor == null || !skipFieldVisitor(oldObject, newObject))
                    {
                        oldObject.CopyPropertiesFrom(newObject, false, ignoreNulls, except, fieldsToMerge);
                    }
                }
                else
                {
                    collection.RemoveAt(i);
                    // Stepping back keeps the item that moved into slot i from being skipped.
                    i--;
                }
            }

            foreach (T newObject in newData)
            {
                if (collection.FirstOrDefault(x => Equals(x, newObject)) == null)
                {
                    int indexNoChangeCheck = dictionary.GetValueOrDefault(newObject);
                    // Appends when the item's index in newData lies past the current end, or when
                    // order is not maintained.
                    if (indexNoChangeCheck >= collection.Count || !maintainOrder)
                    {
                        collection.Add(newObject);
                    }
                    else
                    {
                        collection.Insert(indexNoChangeCheck, newObject);
                    }
                }
            }

            return collection;
        }

        public static bool IsCollectionsStructureEquals<TList, T>(this TList collection, IList<T> newData)
        where TList : IList<T>
        {
            if (Equals(collection, newData))
            {
                return true;
            }

            if (collection.Count != newData.Count)
            {
                return false;
            }

            List<T> remaining = new List<T>(collection);

            // Each new item must remove one matching copy, so duplicates must match in number: [1,
            // 1, 2] against [1, 2, 2] fails on the second 2.
            return newData.All(newItem => remaining.Remove(newItem));
        }

        public static bool IsSameCollectionOrder<TList, T>(this TList collection, IList<T> newData)
        where TList : IList<T>
        {
            if (Equals(collection, newData))
            {
                return true;
            }

            // Only positions present in both lists are compared, so [1, 2, 3] and [1, 2] count as
            // the same order.
            for (int i = 0; i < collection.Count; i++)
            {
                if (newData.Count <= i)
                {
                    break;
                }

                if (!Equals(collection[i], newData[i]))
                {
                    return false;
                }
            }

            return true;
        }

        public static TList AddNewRange<TList, T>(this TList collection, IList<T> newData)
        where TList : IList<T>
        {
            if (collection == null)
            {
                return Activator.CreateInstance<TList>();
            }

            if (newData == null || newData.Count == 0)
            {
                return collection;
            }

            for (int i = 0; i < newData.Count; i++)
            {
                T newObject = newData[i];
                T existingObject = collection.FirstOrDefault(x => Equals(x, newObject));

                if (existingObject == null)
                {
                    collection.Add(newObject);
                }
                else
                {
                    // Existing items are updated in place through CopyPropertiesFrom rather than
                    // replaced.
                    existingObject.CopyPropertiesFrom(newObject, false, false);
                }
            }

            return collection;
        }
    }
}
