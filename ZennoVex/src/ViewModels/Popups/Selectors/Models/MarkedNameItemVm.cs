/*
 * General selector item with an id, a display name, a mark flag for the checked state and an
 * untyped Data payload. Name and IsMarked raise change notifications; Id and Data do not. Name is
 * virtual and its field protected, so subclasses can replace it.
 */
using ZennoVex.Models.Common;

namespace ZennoVex.ViewModels.Popups.Selectors.Models
{
    public class MarkedNameItemVm : BaseVm, IMarkedNameDataItem, INameDataVm, IDataItem
    {
        protected string _name;
        private bool _isMarked;

        public string Id { get; set; }

        public virtual string Name
        {
            get => _name;
            set
            {
                _name = value;
                OnPropertyChanged(nameof(Name));
            }
        }

        public bool IsMarked
        {
            get => _isMarked;
            set
            {
                _isMarked = value;
                OnPropertyChanged(nameof(IsMarked));
            }
        }

        public object Data { get; set; }
    }
}
