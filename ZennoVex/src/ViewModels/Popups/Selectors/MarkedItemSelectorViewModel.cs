/*
 * A single-choice selector: on a tap, every IMarkedNameDataItem in Items has IsMarked set true
 * only when it is the tapped item, then the popup closes with it. Unlike the base, it never calls
 * OnUpdateCallback and ignores taps on unmarked items.
 */
using ZennoVex.Models.Common;
using ZennoVex.ViewModels.Popups.Selectors.Models;
using Xamarin.Forms;

namespace ZennoVex.ViewModels.Popups.Selectors
{
    public class MarkedItemSelectorViewModel : CommonItemSelectorViewModel
    {
        public MarkedItemSelectorViewModel() { }

        protected override async void ItemSelected(object param)
        {
            if (param is ItemTappedEventArgs args && args.Item is IMarkedNameDataItem selectedItem)
            {
                foreach (var item in Items)
                {
                    if (item is IMarkedNameDataItem markedItem)
                    {
                        markedItem.IsMarked = item == selectedItem;
                    }
                }

                await NavigationService.CloseAsync(this, true, selectedItem);
            }
        }
    }
}
