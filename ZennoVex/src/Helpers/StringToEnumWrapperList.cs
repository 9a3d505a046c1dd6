/*
 * Presents a list of strings as a list of enum values without copying it. Reads parse the stored
 * text through ConvertToEnum and writes store the enum's ToString name. The wrapped list remains
 * the only storage, so edits through either view are visible in the other. Enumeration wraps the
 * inner string enumerator the same way.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ZennoVex.Extensions;

namespace ZennoVex.Helpers
{
    public class StringToEnumWrapperList<TEnum> : IList<TEnum> where TEnum : struct
    {
        IList<string> List
        {
            get;
        }

        public StringToEnumWrapperList(IList<string> originalList)
        {
            List = originalList;
        }

        public void Add(TEnum item)
        {
            List.Add(item.ToString());
        }

        public void Clear()
        {
            List.Clear();
        }

        /// <summary>
        /// Contains, Remove and IndexOf match the enum's ToString text using the wrapped list's own
        /// string equality, so a stored name differing only in case may not match.
        /// </summary>
        public bool Contains(TEnum item)
        {
            return List.Contains(item.ToString());
        }

        /// <summary>
        /// Copies converted items from arrayIndex on: with 2 items and arrayIndex 0, array slots 0
        /// and 1 are filled.
        /// </summary>
        public void CopyTo(TEnum[] array, int arrayIndex)
        {
            for (var i = 0; i < List.Count; i++)
            {
                array[arrayIndex + i] = this[i];
            }
        }

        public bool Remove(TEnum item)
        {
            return List.Remove(item.ToString());
        }

        public int Count
        {
            get { return List.Count; }
        }

        /// <summary>
        /// Always reports writable, whatever the wrapped list reports.
        /// </summary>
        public bool IsReadOnly
        {
            get { return false; }
        }

        public int IndexOf(TEnum item)
        {
            return List.IndexOf(item.ToString());
        }

        public void Insert(int index, TEnum item)
        {
            List.Insert(index, item.ToString());
        }

        public void RemoveAt(int index)
        {
            List.RemoveAt(index);
        }

        public TEnum this[int index]
        {
            get { return List[index].ConvertToEnum<TEnum>(); }
            set { List[index] = value.ToString(); }
        }

        public IEnumerator<TEnum> GetEnumerator()
        {
            return new StringToEnumWrapperEnumerator<TEnum>(List.GetEnumerator());
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Forwards MoveNext, Reset and Dispose to the string enumerator and converts only when
        /// Current is read.
        /// </summary>
        private class StringToEnumWrapperEnumerator<TEnumWrapper> : IEnumerator<TEnumWrapper> where TEnumWrapper : struct
        {
            IEnumerator<string> Enumerator
            {
                get;
            }

            public StringToEnumWrapperEnumerator(IEnumerator<string> originalEnumerator)
            {
                Enumerator = originalEnumerator;
            }

            public bool MoveNext()
            {
                return Enumerator.MoveNext();
            }

            public void Reset()
            {
                Enumerator.Reset();
            }

            public TEnumWrapper Current
            {
                get { return Enumerator.Current.ConvertToEnum<TEnumWrapper>(); }
            }

            object IEnumerator.Current
            {
                get { return Current; }
            }

            public void Dispose()
            {
                Enumerator.Dispose();
            }
        }
    }
}
