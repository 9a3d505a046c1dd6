/*
 * Titled dashboard item whose selection setter raises a change notification on every assignment,
 * even if the value is unchanged.
 */
using ZennoVex.Models.Common;

namespace ZennoVex.Models.Dashboard
{
    public class BoardViewItem : IdVm
    {
        private bool _isSelected = false;
        public string Title { get; set; }
       
        public bool IsSelected { get { return _isSelected; } set { _isSelected = value; OnPropertyChanged("IsSelected"); } }
    }
}
