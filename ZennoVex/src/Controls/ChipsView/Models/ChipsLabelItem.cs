/*
 * Chip item whose Id is always -1, as nothing sets it past the initializer; Name calls
 * OnPropertyChanged on every assignment, even for an unchanged value.
 */
using ZennoVex.Models.Common;
using ZennoVex.ViewModels.Popups.Selectors.Models;

namespace ZennoVex.Controls.ChipsView.Models
{
    public class ChipsLabelItem : BaseVm, INameDataVm
    {
        public long Id { get; } = -1;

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
