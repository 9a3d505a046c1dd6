/*
 * Picks the cell template for each popup list item by testing the item's runtime type against a
 * fixed order of view-model types and interfaces. Each template is built once in the constructor,
 * and the same instance is returned for every matching item.
 */
using ZennoVex.Models.Common;
using ZennoVex.Models.StoreVisits;
using ZennoVex.Models.UseBy;
using ZennoVex.ViewModels.Popups.Selectors.Models;
using Xamarin.CommunityToolkit.Helpers;
using Xamarin.Forms;
namespace ZennoVex.Views.Popups.Selectors.ListItemTemplate {
    public class PopupCellTemplateSelector : DataTemplateSelector {
        private readonly DataTemplate _labelItem;
        private TwoLinesItemTemplate _twoLinesItemSelector;
        private readonly DataTemplate _labelIconItem;
        private readonly DataTemplate _linkedStoreVisitItem;
        private readonly DataTemplate _circleAbbrLabelItemTemplate;
        private readonly DataTemplate _useBySearchItemTemplate;
        private readonly DataTemplate _multiMarkedItemTemplate;
        private readonly DataTemplate _markedItemTemplate;

        /// <summary>
        /// Built once per selector, so repeated lookups hand the list the same template objects
        /// instead of new ones per item.
        /// </summary>
        public PopupCellTemplateSelector() {
            _labelItem = new LabelListItemTemplate();
            _twoLinesItemSelector = new TwoLinesItemTemplate();
            _labelIconItem = new IconLabelListItemTemplate();
            _linkedStoreVisitItem = new LinkedStoreVisitTemplate();
            _circleAbbrLabelItemTemplate = new CircleAbbrLabelItemTemplate();
            _useBySearchItemTemplate = new UseBySearchItemTemplate();
            _multiMarkedItemTemplate = new MultiMarkedItemTemplate();
            _markedItemTemplate = new MarkedItemTemplate();
        }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container) {
            // Cases are tried top to bottom and the first match wins, so an item implementing
            // several of these interfaces gets the earliest one's template, and reordering changes
            // which cell it shows.
            switch (item) {
                case StoreVisitVm _: return _linkedStoreVisitItem;
                case SupportGroupVm _: return _circleAbbrLabelItemTemplate;
                case ProductVm _: return _useBySearchItemTemplate;
                case IMultiMarkedNameDataItem _: return _multiMarkedItemTemplate;
                case IMarkedNameDataItem _: return _markedItemTemplate;
                case INameRoundIconDataItem _: return _labelIconItem;
                case INameInfoDataItem _: return _twoLinesItemSelector;
                case INameDataVm _: return _labelItem;
                // Items matching none of the cases get no template from this selector.
                default: return null;
            }
        }
    }
}
