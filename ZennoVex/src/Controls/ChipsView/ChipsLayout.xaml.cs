/*
 * Shows a list of chips and keeps a private Items collection that the view displays. Items is
 * built from an optional title label, the entries of ItemsSource and, when IsActionEnabled is set,
 * a trailing add-more entry. Changing ChipsTitle, IsActionEnabled or ItemsSource rebuilds Items,
 * and later changes inside an observable ItemsSource are applied to Items one item at a time. Taps
 * either run AddMoreCommand or become the new SelectedItem, and the chip view found at the same
 * position in ChipsContainer is marked as selected.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZennoVex.Controls.ChipsView.ItemTemplates;
using ZennoVex.Controls.ChipsView.Models;
using ZennoVex.Resources;
using ZennoVex.Styles.StyleControls;
using ZennoVex.Templates.Chips;
using ZennoVex.ViewModels.Popups.Selectors.Models;

namespace ZennoVex.Controls.ChipsView
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChipsLayout : ContentView
    {
        /// <summary>
        /// The chip view currently shown as selected. It is found by position in ChipsContainer,
        /// and only SelectedItemChanging sets it.
        /// </summary>
        private ChipsSelectableTagView _selectedView;
        private System.Collections.ObjectModel.ObservableCollection<INameDataVm> _items;

        public ChipsLayout()
        {
            InitializeComponent();
        }

        public ChipsSelectableTagView SelectedView
        {
            get => _selectedView;
            set
            {
                _selectedView = value;
                OnPropertyChanged(nameof(SelectedView));
            }
        }

        /// <summary>
        /// A title change rebuilds Items. It passes a null old value, so no handler is removed
        /// here, and InitItems keeps the ItemsSource subscription single.
        /// </summary>
        public static readonly BindableProperty ChipsTitleProperty = BindableProperty.Create(
            nameof(ChipsTitle),
            typeof(string),
            typeof(ChipsLayout),
            null,
            BindingMode.OneWay,
            null,
            (bindable, oldValue, newValue) => ((ChipsLayout)bindable).ItemsChanged(bindable, null, null));

        public string ChipsTitle
        {
            get => (string)GetValue(ChipsTitleProperty);
            set => SetValue(ChipsTitleProperty, value);
        }

        /// <summary>
        /// The default is read from Application.Current.Resources when the static fields
        /// initialize. Application.Current and that style resource must therefore be in place
        /// before ChipsLayout is first used.
        /// </summary>
        public static readonly BindableProperty TextStyleProperty = BindableProperty.Create(
            nameof(TextStyle),
            typeof(Style),
            typeof(ChipsLayout),
            Application.Current.Resources[LabelStyle.DarkSmallStyle],
            BindingMode.OneWay,
            propertyChanged: (bindable, oldValue, newValue) =>
                ((ChipsLayout)bindable).TextStylePropertyChanged(bindable, (Style)oldValue, (Style)newValue));

        /// <summary>
        /// The style is handed to each chip view only in ChipsContainer_ItemCreating, so views that
        /// already exist keep the style they received.
        /// </summary>
        private void TextStylePropertyChanged(BindableObject bindable, Style oldValue, Style newValue) { }

        public Style TextStyle
        {
            get => (Style)GetValue(TextStyleProperty);
            set => SetValue(TextStyleProperty, value);
        }

        public static readonly BindableProperty IsActionEnabledProperty = BindableProperty.Create(nameof(IsActionEnabled), typeof(bool), typeof(ChipsLayout), false, BindingMode.OneWay, propertyChanged:(bindable, oldValue, newValue) => ((ChipsLayout)bindable).ItemsChanged(bindable, null, null));

        public bool IsActionEnabled
        {
            get => (bool)GetValue(IsActionEnabledProperty);
            set => SetValue(IsActionEnabledProperty, value);
        }

        public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create(
            nameof(SelectedItem),
            typeof(INameDataVm),
            typeof(ChipsLayout),
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanging: (bindable, oldValue, newValue) => ((ChipsLayout)bindable).SelectedItemChanging(bindable, (INameDataVm)oldValue, (INameDataVm)newValue));

        /// <summary>
        /// This runs as a propertyChanging callback, so SelectedItem still holds oldValue here. The
        /// position of newValue in Items is used as the index into ChipsContainer.Children, which
        /// relies on the children being in the same order as Items, title label included. If
        /// newValue is not in Items, or the view at that index is not selectable, the previous
        /// SelectedView stays selected.
        /// </summary>
        private void SelectedItemChanging(BindableObject bindable, INameDataVm oldValue, INameDataVm newValue)
        {
            if (!(bindable is ChipsLayout chips) || Equals(oldValue, newValue))
            {
                return;
            }


            if (newValue == null)
            {
                ClearSelection();
                return;
            }

            var selectedIndex = chips.Items.IndexOf(newValue);
            if (selectedIndex >= 0 && ChipsContainer.Children.Count > selectedIndex &&
                ChipsContainer.Children[selectedIndex] is ChipsSelectableTagView selectableView)
            {
                // Re-selecting the view that is already current only re-asserts IsSelected.
                // Otherwise the previous view is deselected first, so at most one chip shows as
                // selected.
                if (selectableView == SelectedView)
                {
                    SelectedView.IsSelected = true;
                    return;
                }

                if (SelectedView != null)
                {
                    SelectedView.IsSelected = false;
                }
                SelectedView = selectableView;
                SelectedView.IsSelected = true;
            }
        }

        public INameDataVm SelectedItem
        {
            get => (INameDataVm)GetValue(SelectedItemProperty);
            set => SetValue(SelectedItemProperty, value);
        }

        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(
            nameof(ItemsSource),
            typeof(IList),
            typeof(ChipsLayout),
            null,
            BindingMode.TwoWay,
            propertyChanged: (bindable, oldValue, newValue) => ((ChipsLayout)bindable).ItemsChanged(bindable, oldValue, newValue));

        public IList ItemsSource
        {
            get => (IList)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public System.Collections.ObjectModel.ObservableCollection<INameDataVm> Items
        {
            get => _items;
            set
            {
                _items = value;
                OnPropertyChanged(nameof(Items));
            }
        }

        /// <summary>
        /// Only a replaced ItemsSource arrives with an old value, so only then is the handler taken
        /// off the previous collection.
        /// </summary>
        private void ItemsChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            if (oldvalue is INotifyCollectionChanged oldCol)
            {
                oldCol.CollectionChanged -= OnNotifyCollectionOnCollectionChanged;
            }

            InitItems();
        }

        /// <summary>
        /// Builds a fresh list on every call. For example, with title "Tags", source [A, B] and
        /// actions enabled, the list is [label "Tags", A, B, add-more]. Source entries that are not
        /// INameDataVm are dropped.
        /// </summary>
        private void InitItems()
        {
            var items = new List<INameDataVm>();

            if (!string.IsNullOrEmpty(ChipsTitle))
            {
                items.Insert(0, new ChipsLabelItem { Name = ChipsTitle });
            }

            if (ItemsSource != null)
            {
                items.AddRange(ItemsSource.OfType<INameDataVm>());

                //Start Tracking Collection
                if (ItemsSource is INotifyCollectionChanged col)
                {
                    // Removing before adding keeps exactly one subscription, because this method
                    // also runs for title and action changes on the same collection.
                    col.CollectionChanged -= OnNotifyCollectionOnCollectionChanged;
                    col.CollectionChanged += OnNotifyCollectionOnCollectionChanged;
                }
            }

            //Check Visibility
            if (IsActionEnabled)
            {
                items.Add(new ChipsAddMoreItem { Name = AppStrings.AddMoreMultiDots });
            }

            Items = new System.Collections.ObjectModel.ObservableCollection<INameDataVm>(items);
        }

        /// <summary>
        /// An empty source, for example after Clear, is handled by a full rebuild. The title and
        /// add-more entries stay, and no per-item bookkeeping is needed.
        /// </summary>
        private void OnNotifyCollectionOnCollectionChanged(object sender, NotifyCollectionChangedEventArgs args)
        {
            if (sender is IList col && col.Count == 0)
            {
                InitItems();
                return;
            }

            if (args.OldItems != null)
            {
                foreach (var item in args.OldItems)
                {
                    // The item is typed as object here, so LINQ Contains<object> is used. Items
                    // that are no longer present are skipped.
                    if (Items.Contains<object>(item))
                    {
                        if (item is INameDataVm itemVm) Items.Remove(itemVm);
                    }
                }
            }

            if (args.NewItems != null)
            {
                foreach (var item in args.NewItems)
                {
                    if (!Items.Contains<object>(item) && item is INameDataVm newItemVm)
                    {
                        // The source index is shifted by one when a title label occupies Items[0].
                        // For example, a new item at source index 2 with a title goes to Items
                        // index 3. The index is null only when ItemsSource is null, and then the
                        // item is inserted at 0.
                        var itemIndex = ItemsSource?.IndexOf(newItemVm);
                        if (!string.IsNullOrEmpty(ChipsTitle)) itemIndex = itemIndex + 1;
                        Items.Insert(itemIndex ?? 0, newItemVm);
                    }
                }
            }
        }

        public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create(
            nameof(ItemTemplate),
            typeof(DataTemplate),
            typeof(ChipsLayout),
            new ChipsItemTemplateSelector());

        public DataTemplate ItemTemplate
        {
            get => (DataTemplate)GetValue(ItemTemplateProperty);
            set => SetValue(ItemTemplateProperty, value);
        }

        public static BindableProperty ItemTappedCommandProperty = BindableProperty.Create(
            nameof(ItemTappedCommand),
            typeof(ICommand),
            typeof(ChipsLayout));

        public ICommand ItemTappedCommand
        {
            get => (ICommand)GetValue(ItemTappedCommandProperty);
            set => SetValue(ItemTappedCommandProperty, value);
        }

        public event EventHandler<ItemTappedEventArgs> ItemTapped;

        private void OnItemTapped(ItemTappedEventArgs e)
        {
            ItemTapped?.Invoke(this, e);
        }

        public static readonly BindableProperty AddMoreCommandProperty = BindableProperty.Create(
            nameof(AddMoreCommand),
            typeof(ICommand),
            typeof(ChipsLayout));

        public ICommand AddMoreCommand
        {
            get => (ICommand)GetValue(AddMoreCommandProperty);
            set => SetValue(AddMoreCommandProperty, value);
        }

        public void ClearSelection()
        {
            if (SelectedView != null)
            {
                SelectedView.IsSelected = false;
            }

            SelectedItem = null;
        }


        /// <summary>
        /// Inside a ContentView parent, scrolls to the bottom. The offset is the content height
        /// minus the larger of Height and HeightRequest, clamped to zero. For example, content 300,
        /// Height 120 and HeightRequest 100 give 180, and content 80 gives 0. In any other parent,
        /// scrolls to the top.
        /// </summary>
        private void ChipsLayout_OnSizeChanged(object sender, EventArgs e)
        {
            if (Parent is ContentView)
            {
                var scroll = ChipsScroll.Content.Height - Math.Max(ChipsScroll.Height, ChipsScroll.HeightRequest);
                ChipsScroll.ScrollToAsync(0, Math.Max(scroll, 0), true);
            }
            else
            {
                ChipsScroll.ScrollToAsync(0, 0, true);
            }
        }

        /// <summary>
        /// The add-more chip only runs AddMoreCommand with the event args and never becomes the
        /// selection. For other chips, SelectedItem is set before the event and the command run, so
        /// their handlers see the new selection.
        /// </summary>
        private void ChipsLayout_OnItemTapped(object sender, ItemTappedEventArgs e)
        {
            if (e.Item is ChipsAddMoreItem)
            {
                AddMoreCommand?.Execute(e);
                return;
            }

            SelectedItem = e.Item as INameDataVm;
            OnItemTapped(e);
            ItemTappedCommand?.Execute(e.Item);
        }

        /// <summary>
        /// The view being created arrives in e.Group. Each of the three chip view kinds receives
        /// the current TextStyle, and any other view kind is left unchanged.
        /// </summary>
        private void ChipsContainer_ItemCreating(object sender, ItemTappedEventArgs e)
        {
            if (e.Group is ChipsTagView selectableTag)
            {
                selectableTag.TextStyle = TextStyle;
                return;
            }

            if (e.Group is SmallTitleView smallTitle)
            {
                smallTitle.TextStyle = TextStyle;
                return;
            }

            if (e.Group is AddMoreView addMoreView)
            {
                addMoreView.TextStyle = TextStyle;
            }
        }
    }
}
