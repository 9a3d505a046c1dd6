/*
 * Multi-select popup logic where tapping an item toggles its mark. An optional default item acts
 * as an exclusive choice against all the others. Taps update SelectedItemsList and the default's
 * mark. OnDataModify reapplies marks from the selection to the given items. Save passes a snapshot
 * of the selected list to NavigationService.CloseAsync.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ZennoVex.Helpers;
using ZennoVex.Providers;
using ZennoVex.Resources;
using ZennoVex.ViewModels.Popups.Selectors.Models;
using Xamarin.Forms;
using ToastNotifier = ZennoVex.Providers.ToastNotifier;

namespace ZennoVex.ViewModels.Popups.Selectors
{
    public class ToggleItemSelectorViewModel : MultipleItemsSelectorViewModel
    {
        public string ToggleOnPopupText { get; set; }

        public string ToggleOffPopupText { get; set; }

        public ToggleItemSelectorViewModel()
        {
            SaveBtnText = AppStrings.Done;
            IsCancelBtnVisible = true;
        }

        public override bool IsSaveBtnAvailable()
        {
            // Save is available with at least one selection, or when the default item is marked.
            // The cast requires DefaultValue to implement IMarkedNameDataItem.
            return SelectedItemsList.Count > 0 || (DefaultValue != null && ((IMarkedNameDataItem)DefaultValue).IsMarked);
        }

        protected override void ItemSelected(object param)
        {
            var item = ((ItemTappedEventArgs)param)?.Item;
            if (!(item is IMarkedNameDataItem markedItem))
            {
                return;
            }

            // OnSelected fires before any mark changes. It fires a second time at the end, except
            // when an already marked default is tapped.
            OnSelected?.Invoke(markedItem);

            if (DefaultValue != null && markedItem.Equals(DefaultValue))
            {
                // Tapping the default while it is marked does nothing more, so the default cannot
                // be unmarked by tapping it.
                if (markedItem.IsMarked)
                {
                    return;
                }

                // Marking the default unmarks and clears every selected item, which makes it
                // exclusive.
                markedItem.IsMarked = !markedItem.IsMarked;
                if (SelectedItemsList.Count > 0)
                {
                    foreach (var selectedItem in SelectedItemsList)
                    {
                        ((IMarkedNameDataItem)selectedItem).IsMarked = false;
                    }
                }

                SelectedItemsList.Clear();
            }
            else
            {
                markedItem.IsMarked = !markedItem.IsMarked;
                if (markedItem.IsMarked)
                {
                    SelectedItemsList.Add(markedItem);
                    if (!string.IsNullOrWhiteSpace(ToggleOnPopupText))
                    {
                        ToggleOnPopupText.ToToast(ToastNotifier.ToastType.Info);
                    }
                }
                else
                {
                    // Removal matches by IDataItem Id rather than by reference. Items that are not
                    // IDataItem never match, so they stay in the list.
                    var itemToDelete = SelectedItemsList.FirstOrDefault(x => x is IDataItem && markedItem is IDataItem && ((IDataItem)x).Id == ((IDataItem)markedItem).Id);
                    if (itemToDelete != null)
                    {
                        SelectedItemsList.Remove(itemToDelete);
                    }

                    if (!string.IsNullOrWhiteSpace(ToggleOffPopupText))
                    {
                        ToggleOffPopupText.ToToast(ToastNotifier.ToastType.Info);
                    }
                }

                // The default's mark follows whether the selection is empty. Example: unmarking
                // the last item re-marks the default, and adding one unmarks it.
                if (DefaultValue != null)
                {
                    ((IMarkedNameDataItem)DefaultValue).IsMarked = SelectedItemsList.Count == 0;
                }
            }

            OnSelected?.Invoke(markedItem);
            // Raises the change for the save button colour by name after every selection change.
            this.OnPropertyChanged("SaveBtnColor");
        }

        protected override void OnDataModify(IList<INameDataVm> dataItems)
        {
            foreach (var item in SelectedItemsList)
            {
                // Matching is by IDataItem Id, so selected or given items without IDataItem are
                // not re-marked.
                var defaultItem = dataItems.FirstOrDefault(x => x is IDataItem && item is IDataItem && ((IDataItem)x).Id == ((IDataItem)item).Id);
                if (defaultItem != null)
                {
                    ((IMarkedNameDataItem)defaultItem).IsMarked = true;
                }
            }
        }

        public override async Task Save()
        {
            // ToList hands over a copy, so later edits to SelectedItemsList do not change the
            // passed result.
            await NavigationService.CloseAsync(this, true, SelectedItemsList.ToList(), null, true);
        }
    }
}
