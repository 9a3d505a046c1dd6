/*
 * Marked obsolete. A bindable sort option with a title and separate ascending and descending
 * flags, each of which raises its own change notice.
 */
using System;
using ZennoVex.Resources;

namespace ZennoVex.Models.Common
{
    [Obsolete]
    public class SortConditionVm : IdVm 
    {
        public SortConditionVm()
        {
           
        }

        private string _title = string.Empty;

        public string Title
        {
            get => _title;
            set
            {
                _title = value;

                OnPropertyChanged(nameof(Title));
            }
        }

        private bool _isAsc;

        public bool IsAsc
        {
            get => _isAsc;
            set
            {
                _isAsc = value;

                OnPropertyChanged(nameof(IsAsc));
            }
        }

        /// <summary>
        /// IsAsc and IsDesc are set independently; neither setter changes the other.
        /// </summary>
        private bool _isDesc;

        public bool IsDesc
        {
            get => _isDesc;
            set
            {
                _isDesc = value;

                OnPropertyChanged(nameof(IsDesc));
            }
        }
    }
}
