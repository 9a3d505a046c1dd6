/*
 * Filter option for a status value that shows its localized label with a count; a status
 * translated as "Open" with Count 3 gives "Open (3)".
 */
using System;
using System.Text;
using ZennoVex.Converters;

namespace ZennoVex.Models.Common
{
    public class FilterVm<TStatus> : BaseVm
    {
        #region -- Fields --

        int _count;

        TStatus _value;

        #endregion

        #region -- Public properties --

        /// <summary>
        /// Label depends on Count and Value, so both setters also raise it.
        /// </summary>
        public int Count { get => _count; set { _count = value; OnPropertyChanged(); OnPropertyChanged(nameof(Label)); } }

        public TStatus Value { get => _value; set { _value = value; OnPropertyChanged(); OnPropertyChanged(nameof(Label)); } }
        
        public virtual string Label
        {
            get
            {
                return new EnumToMultilingualStringConverter()
                    .Convert(Value, typeof(string), null, System.Threading.Thread.CurrentThread.CurrentCulture)?.ToString()
                    + $" ({Count})";
            }
        }

        #endregion
    }
}
