/*
 * A selectable filter entry with a title; changing IsSelected raises a property change so bound
 * views update.
 */
using ZennoVex.Models.Common;

namespace ZennoVex.ViewModels.StoreVisits.StoreVisitList
{
    public class SvFilterViewItem : IdVm
    {
        public string Title { get; set; }

        private bool _isSelected;

        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                _isSelected = value;
                OnPropertyChanged(nameof(IsSelected));
            }
        }
    }
}
