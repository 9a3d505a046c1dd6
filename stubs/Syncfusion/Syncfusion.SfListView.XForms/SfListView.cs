// Stand-in for Syncfusion's SfListView: a plain Xamarin.Forms view that builds one child per display item from its templates.
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Input;
using Syncfusion.DataSource.Extensions;
using Syncfusion.ListView.XForms.Control.Helpers;
using Xamarin.Forms;

namespace Syncfusion.ListView.XForms
{
    /// <summary>
    /// Unlike the real SfListView, which makes views only for the rows in sight and recycles them
    /// while scrolling, this stub builds a view for every display item on each rebuild and keeps
    /// them all in one StackLayout.
    /// </summary>
    public class SfListView : ContentView
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(SfListView), null, propertyChanged: (b, o, n) => ((SfListView)b).OnItemsSourceChanged(o, n));
        public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(SfListView), null, propertyChanged: Rebuild);
        public static readonly BindableProperty HeaderTemplateProperty = BindableProperty.Create(nameof(HeaderTemplate), typeof(DataTemplate), typeof(SfListView), null, propertyChanged: Rebuild);
        public static readonly BindableProperty FooterTemplateProperty = BindableProperty.Create(nameof(FooterTemplate), typeof(DataTemplate), typeof(SfListView), null, propertyChanged: Rebuild);
        public static readonly BindableProperty GroupHeaderTemplateProperty = BindableProperty.Create(nameof(GroupHeaderTemplate), typeof(DataTemplate), typeof(SfListView), null, propertyChanged: Rebuild);
        public static readonly BindableProperty LoadMoreTemplateProperty = BindableProperty.Create(nameof(LoadMoreTemplate), typeof(DataTemplate), typeof(SfListView), null);
        public static readonly BindableProperty RightSwipeTemplateProperty = BindableProperty.Create(nameof(RightSwipeTemplate), typeof(DataTemplate), typeof(SfListView), null);
        public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(SfListView), null, BindingMode.TwoWay);
        public static readonly BindableProperty SelectionModeProperty = BindableProperty.Create(nameof(SelectionMode), typeof(SelectionMode), typeof(SfListView), SelectionMode.Single);
        public static readonly BindableProperty SelectionBackgroundColorProperty = BindableProperty.Create(nameof(SelectionBackgroundColor), typeof(Color), typeof(SfListView), Color.Default);
        public static readonly BindableProperty TapCommandProperty = BindableProperty.Create(nameof(TapCommand), typeof(ICommand), typeof(SfListView), null);
        /// <summary>
        /// HoldCommand, LoadMoreCommand and the load-more settings are stored but never used here,
        /// and no load-more view is shown; the real control runs these commands on a long press and
        /// when more items are requested at the list's end.
        /// </summary>
        public static readonly BindableProperty HoldCommandProperty = BindableProperty.Create(nameof(HoldCommand), typeof(ICommand), typeof(SfListView), null);
        public static readonly BindableProperty LoadMoreCommandProperty = BindableProperty.Create(nameof(LoadMoreCommand), typeof(ICommand), typeof(SfListView), null);
        public static readonly BindableProperty LoadMoreCommandParameterProperty = BindableProperty.Create(nameof(LoadMoreCommandParameter), typeof(object), typeof(SfListView), null);
        public static readonly BindableProperty LoadMoreOptionProperty = BindableProperty.Create(nameof(LoadMoreOption), typeof(LoadMoreOption), typeof(SfListView), LoadMoreOption.None);
        public static readonly BindableProperty IsBusyProperty = BindableProperty.Create(nameof(IsBusy), typeof(bool), typeof(SfListView), false);
        public static readonly BindableProperty AutoFitModeProperty = BindableProperty.Create(nameof(AutoFitMode), typeof(AutoFitMode), typeof(SfListView), AutoFitMode.None);
        public static readonly BindableProperty ItemSizeProperty = BindableProperty.Create(nameof(ItemSize), typeof(double), typeof(SfListView), 40d);
        public static readonly BindableProperty ItemSpacingProperty = BindableProperty.Create(nameof(ItemSpacing), typeof(Thickness), typeof(SfListView), default(Thickness));
        public static readonly BindableProperty SectionSpacingProperty = BindableProperty.Create(nameof(SectionSpacing), typeof(Thickness), typeof(SfListView), default(Thickness));
        public static readonly BindableProperty HeaderSizeProperty = BindableProperty.Create(nameof(HeaderSize), typeof(double), typeof(SfListView), 40d);
        public static readonly BindableProperty FooterSizeProperty = BindableProperty.Create(nameof(FooterSize), typeof(double), typeof(SfListView), 40d);
        public static readonly BindableProperty GroupHeaderSizeProperty = BindableProperty.Create(nameof(GroupHeaderSize), typeof(double), typeof(SfListView), 40d);
        public static readonly BindableProperty AllowSwipingProperty = BindableProperty.Create(nameof(AllowSwiping), typeof(bool), typeof(SfListView), false);
        /// <summary>
        /// The sticky header, scroll bar and group footer settings are only stored in this stub and
        /// change nothing on screen, unlike the real control.
        /// </summary>
        public static readonly BindableProperty IsStickyGroupHeaderProperty = BindableProperty.Create(nameof(IsStickyGroupHeader), typeof(bool), typeof(SfListView), false);
        public static readonly BindableProperty IsStickyHeaderProperty = BindableProperty.Create(nameof(IsStickyHeader), typeof(bool), typeof(SfListView), false);
        public static readonly BindableProperty IsScrollBarVisibleProperty = BindableProperty.Create(nameof(IsScrollBarVisible), typeof(bool), typeof(SfListView), true);
        public static readonly BindableProperty GroupShowHeadersProperty = BindableProperty.Create(nameof(GroupShowHeaders), typeof(bool), typeof(SfListView), true, propertyChanged: Rebuild);
        public static readonly BindableProperty GroupShowFootersProperty = BindableProperty.Create(nameof(GroupShowFooters), typeof(bool), typeof(SfListView), true);
        public static readonly BindableProperty DataSourceProperty = BindableProperty.Create(nameof(DataSource), typeof(Syncfusion.DataSource.DataSource), typeof(SfListView), null, propertyChanged: (b, o, n) => ((SfListView)b).OnDataSourceChanged((Syncfusion.DataSource.DataSource)o, (Syncfusion.DataSource.DataSource)n));
        public static readonly BindableProperty LayoutManagerProperty = BindableProperty.Create(nameof(LayoutManager), typeof(LayoutBase), typeof(SfListView), null, propertyChanged: (b, o, n) => { if (n is LayoutBase layout) layout.ListView = (SfListView)b; });

        private readonly StackLayout _itemsLayout = new StackLayout { Spacing = 0 };
        private readonly ScrollView _scrollView;
        private INotifyCollectionChanged _observedSource;
        private View _swipeView;
        private View _header;
        private DataTemplate _headerTemplate;

        public SfListView()
        {
            _scrollView = new ScrollView { Content = _itemsLayout };
            Content = _scrollView;
            SelectedItems = new ObservableCollection<object>();
            VisualContainer = new VisualContainer(_itemsLayout);
            LayoutManager = new LinearLayout();
            DataSource = new Syncfusion.DataSource.DataSource();
        }

        public event EventHandler<ItemTappedEventArgs> ItemTapped;
        public event EventHandler<ItemSelectionChangedEventArgs> SelectionChanged;
        public event EventHandler<ItemAppearingEventArgs> ItemAppearing;
        public event EventHandler<ItemDisappearingEventArgs> ItemDisappearing;
        public event EventHandler<QueryItemSizeEventArgs> QueryItemSize;
        /// <summary>
        /// ScrollStateChanged is never raised in this stub, unlike the real control, which raises
        /// it as scrolling starts, moves and stops.
        /// </summary>
        public event EventHandler<ScrollStateChangedEventArgs> ScrollStateChanged;
        public event EventHandler<SwipeStartedEventArgs> SwipeStarted;

        public IEnumerable ItemsSource { get => (IEnumerable)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
        public DataTemplate ItemTemplate { get => (DataTemplate)GetValue(ItemTemplateProperty); set => SetValue(ItemTemplateProperty, value); }
        public DataTemplate HeaderTemplate { get => (DataTemplate)GetValue(HeaderTemplateProperty); set => SetValue(HeaderTemplateProperty, value); }
        public DataTemplate FooterTemplate { get => (DataTemplate)GetValue(FooterTemplateProperty); set => SetValue(FooterTemplateProperty, value); }
        public DataTemplate GroupHeaderTemplate { get => (DataTemplate)GetValue(GroupHeaderTemplateProperty); set => SetValue(GroupHeaderTemplateProperty, value); }
        public DataTemplate LoadMoreTemplate { get => (DataTemplate)GetValue(LoadMoreTemplateProperty); set => SetValue(LoadMoreTemplateProperty, value); }
        public DataTemplate RightSwipeTemplate { get => (DataTemplate)GetValue(RightSwipeTemplateProperty); set => SetValue(RightSwipeTemplateProperty, value); }
        public object SelectedItem { get => GetValue(SelectedItemProperty); set => SetValue(SelectedItemProperty, value); }
        public ObservableCollection<object> SelectedItems { get; set; }
        public SelectionMode SelectionMode { get => (SelectionMode)GetValue(SelectionModeProperty); set => SetValue(SelectionModeProperty, value); }
        public Color SelectionBackgroundColor { get => (Color)GetValue(SelectionBackgroundColorProperty); set => SetValue(SelectionBackgroundColorProperty, value); }
        public ICommand TapCommand { get => (ICommand)GetValue(TapCommandProperty); set => SetValue(TapCommandProperty, value); }
        public ICommand HoldCommand { get => (ICommand)GetValue(HoldCommandProperty); set => SetValue(HoldCommandProperty, value); }
        public ICommand LoadMoreCommand { get => (ICommand)GetValue(LoadMoreCommandProperty); set => SetValue(LoadMoreCommandProperty, value); }
        public object LoadMoreCommandParameter { get => GetValue(LoadMoreCommandParameterProperty); set => SetValue(LoadMoreCommandParameterProperty, value); }
        public LoadMoreOption LoadMoreOption { get => (LoadMoreOption)GetValue(LoadMoreOptionProperty); set => SetValue(LoadMoreOptionProperty, value); }
        public bool IsBusy { get => (bool)GetValue(IsBusyProperty); set => SetValue(IsBusyProperty, value); }
        public AutoFitMode AutoFitMode { get => (AutoFitMode)GetValue(AutoFitModeProperty); set => SetValue(AutoFitModeProperty, value); }
        public double ItemSize { get => (double)GetValue(ItemSizeProperty); set => SetValue(ItemSizeProperty, value); }
        public Thickness ItemSpacing { get => (Thickness)GetValue(ItemSpacingProperty); set => SetValue(ItemSpacingProperty, value); }
        public Thickness SectionSpacing { get => (Thickness)GetValue(SectionSpacingProperty); set => SetValue(SectionSpacingProperty, value); }
        public double HeaderSize { get => (double)GetValue(HeaderSizeProperty); set => SetValue(HeaderSizeProperty, value); }
        public double FooterSize { get => (double)GetValue(FooterSizeProperty); set => SetValue(FooterSizeProperty, value); }
        public double GroupHeaderSize { get => (double)GetValue(GroupHeaderSizeProperty); set => SetValue(GroupHeaderSizeProperty, value); }
        public bool AllowSwiping { get => (bool)GetValue(AllowSwipingProperty); set => SetValue(AllowSwipingProperty, value); }
        public bool IsStickyGroupHeader { get => (bool)GetValue(IsStickyGroupHeaderProperty); set => SetValue(IsStickyGroupHeaderProperty, value); }
        public bool IsStickyHeader { get => (bool)GetValue(IsStickyHeaderProperty); set => SetValue(IsStickyHeaderProperty, value); }
        public bool IsScrollBarVisible { get => (bool)GetValue(IsScrollBarVisibleProperty); set => SetValue(IsScrollBarVisibleProperty, value); }
        public bool GroupShowHeaders { get => (bool)GetValue(GroupShowHeadersProperty); set => SetValue(GroupShowHeadersProperty, value); }
        public bool GroupShowFooters { get => (bool)GetValue(GroupShowFootersProperty); set => SetValue(GroupShowFootersProperty, value); }
        public Syncfusion.DataSource.DataSource DataSource { get => (Syncfusion.DataSource.DataSource)GetValue(DataSourceProperty); set => SetValue(DataSourceProperty, value); }
        public LayoutBase LayoutManager { get => (LayoutBase)GetValue(LayoutManagerProperty); set => SetValue(LayoutManagerProperty, value); }

        internal VisualContainer VisualContainer { get; }

        /// <summary>The scroll view that holds the rows.</summary>
        public ScrollView GetScrollView() => _scrollView;

        public void RefreshView() => BuildItems();

        /// <summary>Closes the open swipe: its view goes from under the row.</summary>
        public void ResetSwipe(bool animate = true)
        {
            if (_swipeView != null)
            {
                _itemsLayout.Children.Remove(_swipeView);
                _swipeView = null;
            }
        }

        public void SelectItems(System.Collections.Generic.IEnumerable<object> items)
        {
            SelectedItems.Clear();
            foreach (var item in items)
            {
                SelectedItems.Add(item);
            }

            SelectedItem = SelectedItems.LastOrDefault();
        }

        public void ScrollTo(double offset, bool animated = false) => _scrollView.ScrollToAsync(0, offset, animated);

        internal void ScrollToRow(int index, ScrollToPosition position, bool animated)
        {
            var rows = _itemsLayout.Children.Where(x => x.BindingContext != null && !(x.BindingContext is GroupResult) && x != _swipeView).ToList();
            if (index >= 0 && index < rows.Count)
            {
                _scrollView.ScrollToAsync(rows[index], ToXamarinPosition(position), animated);
            }
        }

        private static Xamarin.Forms.ScrollToPosition ToXamarinPosition(ScrollToPosition position)
        {
            switch (position)
            {
                case ScrollToPosition.Center: return Xamarin.Forms.ScrollToPosition.Center;
                case ScrollToPosition.End: return Xamarin.Forms.ScrollToPosition.End;
                case ScrollToPosition.MakeVisible: return Xamarin.Forms.ScrollToPosition.MakeVisible;
                default: return Xamarin.Forms.ScrollToPosition.Start;
            }
        }

        private static void Rebuild(BindableObject bindable, object oldValue, object newValue) => ((SfListView)bindable).BuildItems();

        private void OnItemsSourceChanged(object oldValue, object newValue)
        {
            if (DataSource != null)
            {
                DataSource.Source = newValue;
            }
            else
            {
                BuildItems();
            }
        }

        private void OnDataSourceChanged(Syncfusion.DataSource.DataSource oldValue, Syncfusion.DataSource.DataSource newValue)
        {
            if (_observedSource != null)
            {
                _observedSource.CollectionChanged -= OnDisplayItemsChanged;
                _observedSource = null;
            }

            if (newValue != null)
            {
                _observedSource = newValue.DisplayItems;
                _observedSource.CollectionChanged += OnDisplayItemsChanged;
                newValue.Source = ItemsSource;
            }

            BuildItems();
        }

        private void OnDisplayItemsChanged(object sender, NotifyCollectionChangedEventArgs e) => BuildItems();

        /// <summary>
        /// ItemAppearing is raised here for every item on each rebuild, not as rows scroll into
        /// view as in the real control.
        /// </summary>
        private void BuildItems()
        {
            // The header view stays while its template does, as the list's own header stays: one made anew (or
            // taken out and put back) takes its bindings' values afresh and writes the TwoWay ones back to the
            // source; the calendar page's landscape calendar wrote back its SelectedDate, whose setter rebuilds
            // the list, without end.
            var header = HeaderTemplate != null && HeaderTemplate == _headerTemplate ? _header : null;
            foreach (var old in _itemsLayout.Children.Where(x => x != header).ToList())
            {
                ItemDisappearing?.Invoke(this, new ItemDisappearingEventArgs(old.BindingContext));
                _itemsLayout.Children.Remove(old);
            }

            _swipeView = null;
            VisualContainer.RowHeights.Clear();

            if (HeaderTemplate != null)
            {
                _headerTemplate = HeaderTemplate;
                _header = header ?? CreateView(HeaderTemplate);
                AddRow(_header, HeaderSize);
            }

            var displayItems = DataSource != null
                ? DataSource.DisplayItems.ToList()
                : ItemsSource?.Cast<object>().ToList() ?? new System.Collections.Generic.List<object>();
            var index = 0;
            foreach (var item in displayItems)
            {
                if (item is GroupResult group)
                {
                    if (GroupShowHeaders && GroupHeaderTemplate != null)
                    {
                        AddRow(CreateView(GroupHeaderTemplate, group), GroupHeaderSize);
                    }

                    continue;
                }

                var template = ItemTemplate is DataTemplateSelector selector ? selector.SelectTemplate(item, this) : ItemTemplate;
                var view = template != null ? CreateView(template, item) : new Label { Text = item?.ToString() };
                if (ItemSpacing != default(Thickness))
                {
                    view.Margin = ItemSpacing;
                }

                var rowIndex = index++;
                var tap = new TapGestureRecognizer { Command = new Command(() => OnItemTapped(item, rowIndex)) };
                view.GestureRecognizers.Add(tap);
                if (AllowSwiping && RightSwipeTemplate != null)
                {
                    // A row swiped from right to left shows the right swipe template's view under it.
                    var swipe = new SwipeGestureRecognizer { Direction = SwipeDirection.Left };
                    swipe.Swiped += (sender, e) => OnSwiped(view, item);
                    view.GestureRecognizers.Add(swipe);
                }

                var size = AutoFitMode == AutoFitMode.None ? ItemSize : -1;
                var query = new QueryItemSizeEventArgs { ItemData = item, ItemIndex = rowIndex, ItemSize = size > 0 ? size : ItemSize };
                QueryItemSize?.Invoke(this, query);
                if (query.Handled)
                {
                    size = query.ItemSize;
                }

                AddRow(view, size);
                ItemAppearing?.Invoke(this, new ItemAppearingEventArgs(item));
            }

            if (FooterTemplate != null)
            {
                AddRow(CreateView(FooterTemplate), FooterSize);
            }
        }

        private void AddRow(View view, double size)
        {
            if (size > 0)
            {
                view.HeightRequest = size;
            }

            if (view.Parent != _itemsLayout)
            {
                _itemsLayout.Children.Add(view);
            }

            VisualContainer.RowHeights.Add(size > 0 ? size : ItemSize);
        }

        /// <summary>A view from the template; header and footer views take the list's binding context.</summary>
        private View CreateView(DataTemplate template, object context = null)
        {
            var content = template.CreateContent();
            var view = content is ViewCell cell ? cell.View : content as View ?? new ContentView();
            if (context != null)
            {
                view.BindingContext = context;
            }

            return view;
        }

        private void OnSwiped(View row, object item)
        {
            var args = new SwipeStartedEventArgs { ItemData = item };
            SwipeStarted?.Invoke(this, args);
            if (args.Cancel)
            {
                return;
            }

            ResetSwipe();
            _swipeView = CreateView(RightSwipeTemplate, item);
            _itemsLayout.Children.Insert(_itemsLayout.Children.IndexOf(row) + 1, _swipeView);
        }

        private void OnItemTapped(object item, int position)
        {
            // Position holds 0 and the tapped item's row number among item rows, not the tapped
            // point in the list that the real control reports.
            var args = new ItemTappedEventArgs { ItemData = item, ItemType = ItemType.Record, Position = new Point(0, position) };
            ItemTapped?.Invoke(this, args);
            if (args.Handled)
            {
                return;
            }

            if (SelectionMode != SelectionMode.None)
            {
                var removed = new System.Collections.Generic.List<object>();
                var added = new System.Collections.Generic.List<object>();
                if (SelectionMode == SelectionMode.Multiple && SelectedItems.Contains(item))
                {
                    SelectedItems.Remove(item);
                    removed.Add(item);
                }
                else
                {
                    // In SingleDeselect mode, tapping the selected item again selects it anew
                    // here, so it appears in both the removed and the added lists; the real
                    // control deselects it instead.
                    if (SelectionMode != SelectionMode.Multiple)
                    {
                        removed.AddRange(SelectedItems);
                        SelectedItems.Clear();
                    }

                    SelectedItems.Add(item);
                    added.Add(item);
                }

                SelectedItem = SelectedItems.LastOrDefault();
                SelectionChanged?.Invoke(this, new ItemSelectionChangedEventArgs(added, removed));
            }

            if (TapCommand?.CanExecute(args) == true)
            {
                TapCommand.Execute(args);
            }
        }
    }

    public enum SelectionMode
    {
        None,
        Single,
        SingleDeselect,
        Multiple
    }

    public enum AutoFitMode
    {
        None,
        Height,
        DynamicHeight
    }

    public enum LoadMoreOption
    {
        None,
        Manual,
        Auto,
        AutoOnScroll
    }

    public enum ItemType
    {
        Record,
        Header,
        Footer,
        GroupHeader,
        LoadMore
    }

    public enum ScrollToPosition
    {
        MakeVisible,
        Start,
        Center,
        End
    }
}
