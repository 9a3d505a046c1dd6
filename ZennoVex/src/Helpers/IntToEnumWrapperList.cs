/*
 * Presents a list of ints as a list of enum values without copying it. Every read converts the
 * stored int through ConvertToEnum, and every write converts the enum through Ordinal. The wrapped
 * list stays the only storage, so changes through either view show in the other. Enumeration wraps
 * the inner list's enumerator the same way.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ZennoVex.Extensions;

namespace ZennoVex.Helpers
{
    public class IntToEnumWrapperList<TEnum> : IList<TEnum> where TEnum : struct
    {
        IList<int> List
        {
            get;
        }

        public IntToEnumWrapperList(IList<int> originalList)
        {
            List = originalList;
        }

        public void Add(TEnum item)
        {
            List.Add(item.Ordinal());
        }

        public void Clear()
        {
            List.Clear();
        }

        /// <summary>
        /// Contains, Remove and IndexOf compare the enum's Ordinal value against the stored ints.
        /// </summary>
        public bool Contains(TEnum item)
        {
            return List.Contains(item.Ordinal());
        }

        /// <summary>
        /// Copies converted items from arrayIndex on: with 3 items and arrayIndex 2, array slots 2
        /// to 4 are filled.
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
            return List.Remove(item.Ordinal());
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
            return List.IndexOf(item.Ordinal());
        }

        public void Insert(int index, TEnum item)
        {
            List.Insert(index, item.Ordinal());
        }

        public void RemoveAt(int index)
        {
            List.RemoveAt(index);
        }

        public TEnum this[int index]
        {
            get { return List[index].ConvertToEnum<TEnum>(); }
            set { List[index] = value.Ordinal(); }
        }

        public IEnumerator<TEnum> GetEnumerator()
        {
            return new IntToEnumWrapperEnumerator<TEnum>(List.GetEnumerator());
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Forwards MoveNext, Reset and Dispose to the int enumerator and converts only when
        /// Current is read.
        /// </summary>
        private class IntToEnumWrapperEnumerator<TEnumWrapper> : IEnumerator<TEnumWrapper> where TEnumWrapper : struct
        {
            IEnumerator<int> Enumerator
            {
                get;
            }

            public IntToEnumWrapperEnumerator(IEnumerator<int> originalEnumerator)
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
