/*
 * A multi-choice selector: taps add items to SelectedItemsList instead of closing the popup, and
 * Save closes it with a list copy of the selection. Initialize preloads the selection from an
 * IMultiSelectorDataProvider. With ClearOnDefault on, tapping the default value clears the
 * selection, and any other tap drops the default. In single mode, a tap replaces the selection and
 * saves at once. ActiveSelectedItem is the item shown in a popover, and DeleteItemCommand removes
 * it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using ZennoVex.Helpers;
using ZennoVex.Providers;
using ZennoVex.Resources;
using ZennoVex.ViewModels.Popups.Selectors.DataProvider;
using ZennoVex.ViewModels.Popups.Selectors.Models;
using Xamarin.Forms;
using ToastNotifier = ZennoVex.Providers.ToastNotifier;

namespace ZennoVex.ViewModels.Popups.Selectors
{
    public class MultipleItemsSelectorViewModel : CommonItemSelectorViewModel
    {
        private INameDataVm _activeSelectedItem;
        private ObservableCollection<INameDataVm> _selectedItemsList = new ObservableCollection<INameDataVm>();

        public Action<INameDataVm> OnSelected;

        public MultipleItemsSelectorViewModel()
        {
            SaveBtnText = AppStrings.Done;
            IsCancelBtnVisible = true;
            IsSaveBtnVisible = true;
        }

        public bool ClearOnDefault
        {
            get => _clearOnDefault;
            set
            {
                _clearOnDefault = value;
                OnPropertyChanged(nameof(ClearOnDefault));
            }
        }

        public INameDataVm ActiveSelectedItem
        {
            get => _activeSelectedItem;
            set
            {
                _activeSelectedItem = value;
                OnPropertyChanged(nameof(ActiveSelectedItem));
                OnPropertyChanged(nameof(IsPopoverVisible));
            }
        }

        /// <summary>
        /// Derived from ActiveSelectedItem. Setting false clears that item; setting true does
        /// nothing.
        /// </summary>
        public override bool IsPopoverVisible
        {
            get => ActiveSelectedItem != null;
            set
            {
                if (!value)
                {
                    ActiveSelectedItem = null;
                }
            }
        }

        public ObservableCollection<INameDataVm> SelectedItemsList
        {
            get => _selectedItemsList;
            set
            {
                _selectedItemsList = value;
                OnPropertyChanged(nameof(SelectedItemsList));
                // Raised together with the list, so the bound save button re-reads its state after
                // the whole list is replaced.
                OnPropertyChanged(nameof(SaveBtnColor));
            }
        }

        public ICommand DeleteItemCommand => new LockedCommand(OnDeleteActiveItem);

        public bool IsSingleMode { get; set; }

        public bool _clearOnDefault = true;

        public override void Initialize(object navigationData = null)
        {
            base.Initialize(navigationData);
            if (DataProvider is IMultiSelectorDataProvider multiSelector)
            {
                // The provider's values are copied into a new collection, so edits here do not
                // change the provider's collection; null gives an empty selection.
                SelectedItemsList = multiSelector.SelectedValues != null 
                                ? new ObservableCollection<INameDataVm>(multiSelector.SelectedValues) 
                                : new ObservableCollection<INameDataVm>();
            }
        }

        public override bool IsSaveBtnAvailable()
        {
            return SelectedItemsList.Count > 0;
        }

        public override async Task Save()
        {
            // An empty selection shows ErrorMessage as an error toast and keeps the popup open.
            if (SelectedItemsList.Count == 0)
            {
                ErrorMessage.ToToast(ToastNotifier.ToastType.Error);
                return;
            }
            await NavigationService.CloseAsync(this, true, SelectedItemsList.ToList());
        }

        public override async Task OnStarted()
        {
            await base.OnStarted();
            OnPropertyChanged(nameof(SaveBtnColor));
        }

        private void OnDeleteActiveItem()
        {
            // Removing an item that is not in the list, or null, just returns false.
            // ActiveSelectedItem is left as it was.
            SelectedItemsList.Remove(ActiveSelectedItem);
            OnPropertyChanged(nameof(SaveBtnColor));
        }

        protected override async void ItemSelected(object param)
        {
            if (param is ItemTappedEventArgs args)
            {
                var selectedItem = args.Item;

                // Example with default "All" and selection [A, B]: tapping "All" clears the list
                // and then adds "All", giving ["All"]; tapping C next removes "All", giving [C].
                if (ClearOnDefault)
                {
                    if (selectedItem.Equals(DataProvider.DefaultValue))
                    {
                        SelectedItemsList.Clear();
                    }
                    else
                    {
                        SelectedItemsList.Remove(DataProvider.DefaultValue);
                    }
                }

                // An item that is already selected is neither added twice nor toggled off, so
                // tapping it again leaves the selection unchanged.
                if (selectedItem is INameDataVm vm && !SelectedItemsList.Contains(vm))
                {
                    if (IsSingleMode)
                    {
                        SelectedItemsList = new ObservableCollection<INameDataVm>() { vm };
                        // Save closes the popup with this one-item list.
                        Save();
                    }
                    else
                    {
                        SelectedItemsList.Add(vm);
                    }
                }

                //This line needs to enable the button if user selected an item
                OnPropertyChanged(nameof(SaveBtnColor));

                // Unlike the base, the callback's result is ignored, and the popup stays open
                // either way.
                if (OnUpdateCallback != null)
                {
                    await OnUpdateCallback.Invoke(selectedItem);
                }

                OnPropertyChanged(nameof(SaveBtnColor));
            }
        }
    }
}
