/*
 * Selectable filter item whose displayed name carries an optional count suffix, while the name
 * without the suffix stays readable through OriginalName.
 */
using ZennoVex.ViewModels.Popups.Selectors.Models;

namespace ZennoVex.Models.News
{
    public class NewsFilterConditionItemVm : MarkedNameItemVm
    {
        private int? _count;

        public int? Count
        {
            get => _count;
            set { _count = value; OnPropertyChanged(); }
        }

        public override string Name
        {
            // With _name Sales and Count 3 this yields "Sales (3)"; a null Count yields the plain
            // name. Use OriginalName wherever the raw name must be compared.
            get => _name + (_count.HasValue ? $" ({_count})" : "");
            set { _name = value; OnPropertyChanged(); }
        }

        public string OriginalName => _name;
    }
}
