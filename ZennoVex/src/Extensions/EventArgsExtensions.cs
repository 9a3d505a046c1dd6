/*
 * Event arguments carrying a single settable value, either a string or any type T, set through the
 * constructor.
 */
using System;

namespace ZennoVex.Extensions
{
    public class StringEventArgs : EventArgs
    {
        public StringEventArgs(string value)
        {
            Value = value;
        }

        public string Value { get; set; }
    }

    public class GenericEventArgs<T> : EventArgs
    {
        public GenericEventArgs(T value)
        {
            Value = value;
        }

        public T Value { get; set; }
    }
}
