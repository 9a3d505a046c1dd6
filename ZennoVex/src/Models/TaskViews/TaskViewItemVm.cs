/*
 * Describes one task view entry for a selector list. Only IsMarked raises a change notification;
 * changes to the other plain properties are not announced to bound views.
 */
using ZennoVex.Models.Common;
using ZennoVex.ViewModels.Popups.Selectors.Models;

namespace ZennoVex.Models.TaskViews
{
    public class TaskViewItemVm : IdVm, IMarkedNameDataItem
    {
        public TaskViewTypeVm TaskViewType { get; set; }
        public string Name { get; set; }
        public int Order { get; set; }
        private bool _isMarked;
        public bool IsMarked
        {
            get => _isMarked;
            set
            {
                _isMarked = value;
                OnPropertyChanged(nameof(IsMarked));
            }
        }
        public bool IsFeatureAsTab { get; set; }
    }
}
