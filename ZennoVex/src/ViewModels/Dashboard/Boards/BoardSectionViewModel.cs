/*
 * Holds one due-date section of a board: its title, task count, highlight and selection state,
 * plus the cached task page in Data. Every setter raises a change notification, and those for
 * title, count and selection also refresh AccessibilityText, which is built from all three.
 */
using System.Linq;
using ZennoVex.Resources;
using ZennoVex.ViewModels.BaseViewModels;

namespace ZennoVex.ViewModels.Dashboard.Boards
{
    public class BoardSectionViewModel : BaseViewModel
    {
        private string _title = string.Empty;
        public string Title
        {
            get => _title;
            set
            {
                _title = value;
                OnPropertyChanged(nameof(Title));
                OnPropertyChanged(nameof(AccessibilityText));
            }
        }

        private int _countValue;
        public int CountValue
        {
            get => _countValue;
            set
            {
                _countValue = value;
                OnPropertyChanged(nameof(CountValue));
                OnPropertyChanged(nameof(AccessibilityText));
            }
        }

        private bool _isHighlighted;
        public bool IsHighlighted
        {
            get => _isHighlighted;
            set
            {
                _isHighlighted = value;
                OnPropertyChanged(nameof(IsHighlighted));
            }
        }

        private bool _isSelected;
        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                _isSelected = value;
                OnPropertyChanged(nameof(IsSelected));
                OnPropertyChanged(nameof(AccessibilityText));
            }
        }

        /// <summary>
        /// With count 4, title T and the section selected, the text is "4 T" followed by
        /// AppStrings.Selected.
        /// </summary>
        public string AccessibilityText => $"{CountValue} {Title} {(_isSelected ? AppStrings.Selected : AppStrings.NotSelected)}";

        private BaseBoardViewModel _parent;
        /// <summary>
        /// True only when this instance is the parent's last section; false when there is no
        /// parent.
        /// </summary>
        public bool IsLastSection => _parent?.SectionList?.LastOrDefault()?.Equals(this) == true;

        /// <summary>
        /// Untyped; BaseTaskBoardViewModel stores a List&lt;TaskViewTaskVm&gt; here, and null means
        /// not yet fetched.
        /// </summary>
        public object Data { get; set; }
        public BoardSectionViewModel(BaseBoardViewModel parent = null)
        {
            _parent = parent;
        }

        public override void Dispose()
        {
            base.Dispose();
            // Dropping the parent after base disposal makes IsLastSection false from then on.
            _parent = null;
        }
    }
}
