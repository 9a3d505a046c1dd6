/*
 * One selectable value of a search filter option, with its display name, hit count and sort order.
 */
using ZennoVex.ViewModels.Popups.Selectors.Models;

namespace ZennoVex.Models.ElasticSearch
{
    public class ElasticSearchOptionValueVm : Common.IdVm, IMarkedNameDataItem
    {
        private bool _isMarked;

        public string Name { get; set; }

        public int Count { get; set; }
        
        public int Order { get; set; }

        /// <summary>
        /// Raises change notification so a bound check mark follows the marks set by
        /// ElasticSearchOptionVm.
        /// </summary>
        public bool IsMarked
        {
            get => _isMarked;
            set
            {
                _isMarked = value;
                OnPropertyChanged(nameof(IsMarked));
            }
        }

        /// <summary>
        /// Starts as true through the field initializer declared below the property.
        /// </summary>
        public bool IsShowCount
        {
            get => _isShowCount;
            set
            {
                _isShowCount = value;
                OnPropertyChanged(nameof(IsShowCount));
            }
        }

        private bool _isShowCount = true;
    }
}
