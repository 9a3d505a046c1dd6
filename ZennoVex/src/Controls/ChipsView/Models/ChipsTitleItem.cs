/*
 * Title chip item holding only a Name that calls OnPropertyChanged on every assignment, even an
 * unchanged one; unlike ChipsLabelItem it has no Id.
 */
using ZennoVex.Models.Common;
using ZennoVex.ViewModels.Popups.Selectors.Models;

namespace ZennoVex.Controls.ChipsView.Models
{
    public class ChipsTitleItem : BaseVm, INameDataVm
    {
        private string _name;
        public string Name
        {
            get => _name;
            set
            {
                _name = value;
                OnPropertyChanged(nameof(Name));
            }
        }
    }
}
