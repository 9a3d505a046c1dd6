/*
 * Extends the task model with a payload of type T; the source constructor goes through the Data
 * setter, so setting the payload that way also raises its change notification.
 */
using System;
using System.Linq.Expressions;

namespace ZennoVex.Models.Tasks
{
    public class TaskApiVm<T, TEnum>: TaskVm<TEnum>
        where T: class
        where TEnum : struct, IConvertible
    {
        private T _data;
        public T Data
        {
            get => _data;
            set
            {
                _data = value;
                OnPropertyChanged(nameof(Data));
            }
        }

        public TaskApiVm() { }
        public TaskApiVm(T source)
        {
            Data = source;
        }
    }
}
