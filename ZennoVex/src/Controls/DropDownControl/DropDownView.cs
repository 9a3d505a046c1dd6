/*
 * A collapsible view shows a header and stacks detail views under it: optional drop content, one
 * view per ItemsSource item built from ItemTemplate, and an optional footer. `_detailViews` keeps
 * each detail view with its expanded Y offset, in stacking order. `_minViewHeight` is the header
 * height and `_maxViewHeight` is the running total with all detail views. When collapsed, every
 * detail view is translated up behind the header and HeightRequest equals the header height.
 * Expanding animates each view to its stored offset and the height to the total, then scrolls an
 * anchoring ScrollView so the details show. Collection change events shift the stored offsets in
 * place, and MeasureLayout rebuilds them once the header has a real height.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Linq;
using System.Reflection;
using System.Windows.Input;
using Syncfusion.ListView.XForms.Control.Helpers;
using ZennoVex.Extensions;
using Xamarin.Forms;

namespace ZennoVex.Controls.DropDownControl
{
    public class DropDownView : ContentView
    {
        AbsoluteLayout _detailLayout;
        AbsoluteLayout _mainLayout;

        /// <summary>
        /// Set by MeasureLayout once offsets are computed. Clear and InvalidateMeasurement reset
        /// it, and while it is true MeasureLayout returns at once.
        /// </summary>
        bool _isMeasured;

        /// <summary>
        /// Used by FitInScroll whenever it is called with DropDownScrollFitPosition.None, as the
        /// Expanding animation does.
        /// </summary>
        public DropDownScrollFitPosition ScrollFitPosition { get; set; } = DropDownScrollFitPosition.Top;
        const string ExpandingDetailAnimation = "ExpandingDetailAnimation";
        const string CollapsingDetailAnimation = "CollapsingDetailAnimation";
        public DropDownView()
        {
            // The collapsed height equals the header height, so clipping hides the detail views
            // that still lie within the control's area.
            IsClippedToBounds = true;
            _detailLayout = new AbsoluteLayout();
            // All-proportional bounds (0, 0, 1, 1) make the detail layout fill the main layout at
            // any size.
            AbsoluteLayout.SetLayoutFlags(_detailLayout, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutBounds(_detailLayout, new Rectangle(0, 0, 1, 1));
            _mainLayout = new AbsoluteLayout();
            _mainLayout.Children.Add(_detailLayout);

            Content = _mainLayout;
        }

        View _headerContent;
        public View HeaderContent
        {
            get { return _headerContent; }
            set
            {
                _headerContent = value;
                // Until MeasureLayout runs, the header height is used as both the collapsed and
                // expanded height. A header not yet laid out still reports -1 here.
                _maxViewHeight = _minViewHeight = _headerContent.Height;
                AbsoluteLayout.SetLayoutFlags(_headerContent, AbsoluteLayoutFlags.PositionProportional | AbsoluteLayoutFlags.WidthProportional);
                AbsoluteLayout.SetLayoutBounds(_headerContent, new Rectangle(0, 0, 1, AbsoluteLayout.AutoSize));
                // The header is added after _detailLayout, so it is drawn above it and covers
                // detail views translated up to their collapsed positions.
                _mainLayout.Children.Add(_headerContent);
                ICommand _tapCommand = new Command(HeaderTap);
                _headerContent.GestureRecognizers.Add(new TapGestureRecognizer
                {
                    Command = _tapCommand
                });
                // Expanded before the header had its size, the drop content is measured once it has.
                _headerContent.SizeChanged += (sender, e) =>
                {
                    if (IsExpanded && !_isMeasured)
                        MeasureLayout();
                };
            }
        }
        /// <summary>
        /// Collapsed height, refreshed from the header by MeasureLayout.
        /// </summary>
        double _minViewHeight = -1;
        /// <summary>
        /// Expanded height: the header plus the heights of all measured detail views.
        /// </summary>
        double _maxViewHeight = -1;
        /// <summary>
        /// Item1 is a detail view and Item2 is its TranslationY when expanded. Drop content comes
        /// first when set, then item views, with the footer appended after them.
        /// </summary>
        readonly System.Collections.Generic.List<Tuple<View, double>> _detailViews = new System.Collections.Generic.List<Tuple<View, double>>();

        View _dropContent;
        public View DropContent
        {
            get { return _dropContent; }
            set
            {
                _dropContent = value;
                if (value == null) return;
                // Drop content is only recorded here with the header height as a placeholder
                // offset. MeasureLayout adds it to _detailLayout and recomputes the offset.
                _detailViews.Add(new Tuple<View, double>(_dropContent, _minViewHeight));
            }
        }

        View _footerContent;
        public View FooterContent
        {
            get { return _footerContent; }
            set
            {
                _footerContent = value;
                if (value == null) return;
                _detailViews.Add(new Tuple<View, double>(_footerContent, _minViewHeight));
            }

        }

        public View ScrollAnchor { get; set; }
        public double ScrollOffsetY { get; set; }
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource),
            typeof(IList),
            typeof(DropDownView),
            propertyChanged: ((bindable, oldValue, newValue) => ((DropDownView)bindable).ItemsSourceChanged(bindable, (IList)oldValue, (IList)newValue)),
            defaultValue: null,
            defaultBindingMode: BindingMode.TwoWay);

        public IList ItemsSource
        {
            get { return (IList)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        /// <summary>
        /// Handlers are moved from the old collection to the new one, and the view is collapsed and
        /// rebuilt. A new list that does not raise change notifications leaves the current detail
        /// views as they are.
        /// </summary>
        void ItemsSourceChanged(BindableObject bindable, IList oldValue, IList newValue)
        {
            if (oldValue is INotifyCollectionChanged oldCollection)
                oldCollection.CollectionChanged -= NotifyCollection_CollectionChanged;

            // Check that ItemsSource is set
            if (ItemsSource == null) return;

            if (!(bindable is DropDownView dropDown)) return;

            // Removing before adding keeps a single subscription when the same collection is
            // passed again, as the Reset path does.
            if (newValue is INotifyCollectionChanged notifyCollection)
            {
                // Remove if exists
                notifyCollection.CollectionChanged -= NotifyCollection_CollectionChanged;
                // Add
                notifyCollection.CollectionChanged += NotifyCollection_CollectionChanged;

                // Offsets accumulate from the header height. With a header of 50 and items of 40
                // and 30, the offsets are 50 and 90 and _maxViewHeight ends at 120.
                double startingHeight = _minViewHeight;
                IsExpanded = false;
                Clear();
                foreach (var item in newValue)
                {
                    View dynamicView = GetView(item);
                    if (dynamicView == null) continue;

                    double heightRequest = dynamicView.Height;

                    // A view not yet laid out reports Height -1. It is recorded in _detailViews
                    // but not placed in _detailLayout here.
                    if (heightRequest > 0)
                    {
                        AbsoluteLayout.SetLayoutFlags(dynamicView, AbsoluteLayoutFlags.PositionProportional | AbsoluteLayoutFlags.WidthProportional);
                        AbsoluteLayout.SetLayoutBounds(dynamicView, new Rectangle(0, 0, 1, heightRequest));
                        _detailLayout.Children.Add(dynamicView);
                    }
                    // Collapsed position: a view shorter than the header stays at 0, hidden behind
                    // it. A taller one moves up so its bottom meets the header's bottom; an
                    // 80-high view under a 50 header gets -30.
                    dynamicView.TranslationY = Math.Min(0, _minViewHeight - heightRequest);
                    _detailViews.Add(new Tuple<View, double>(dynamicView, startingHeight));
                    startingHeight += heightRequest;
                    ForceLayout();

                }
                _maxViewHeight = startingHeight;

                if (FooterContent != null)
                {
                    // The footer goes last, at the offset just past the final item.
                    _detailViews.Add(new Tuple<View, double>(_footerContent, startingHeight));
                }

                // Rebuilding always leaves the control collapsed at the header height.
                HeightRequest = _minViewHeight;
            }
        }
        void UpdateFooter()
        {
            var newList = new Tuple<View, double>(_footerContent, _maxViewHeight);
            bool addedNew = false;
            for (int i = 0; i > _detailViews.Count; i++)
            {
                if (_detailViews[i].Item1 == _footerContent)
                {
                    _detailViews.RemoveAt(i);
                    _detailViews.Insert(i, newList);
                    addedNew = true;
                    break;
                }
            }

            if (!addedNew)
            {
                _detailViews.Add(new Tuple<View, double>(_footerContent, _maxViewHeight));
            }

            _footerContent.TranslationY = _maxViewHeight;
        }
        /// <summary>
        /// Reset rebuilds everything through ItemsSourceChanged. Otherwise the removal branch runs
        /// before the insertion branch, so an event carrying both old and new items is handled as a
        /// removal followed by an insert.
        /// </summary>
        void NotifyCollection_CollectionChanged(object sender, NotifyCollectionChangedEventArgs args)
        {
            try
            {
                if (args?.Action == NotifyCollectionChangedAction.Reset)
                {
                    ItemsSourceChanged(this, ItemsSource, ItemsSource);
                    return;
                }
                if (args?.OldItems != null)
                {
                    try
                    {
                        int index = args.OldStartingIndex;
                        // When drop content holds the first _detailViews slot, item entries follow
                        // it, so the list index is shifted by one.
                        if (_dropContent != null && _detailViews.FirstOrDefault()?.Item1 == _dropContent) index++;
                        // An index at or past the layout's child count is ignored and nothing is
                        // removed.
                        if (index >= _detailLayout.Children?.Count) return;

                        // With _maxViewHeight at 120, removing a 40-high row leaves 80.
                        _maxViewHeight -= _detailLayout.Children[index].Height;

                        // Only the row at OldStartingIndex is taken out here.
                        _detailLayout.Children.RemoveAt(index);
                        // Each following entry moves up by the height of the removed row.
                        for (int i = index+ 1; i < _detailViews.Count; i++)
                        {
                            double removedHeight = _detailViews[index].Item1.Height;
                            var tup = _detailViews[i];
                            _detailViews[i] = new Tuple<View, double>(tup.Item1, tup.Item2 - removedHeight);
                            if (IsExpanded)
                            {
                                _detailViews[i].Item1.TranslationY = _detailViews[i].Item2;
                            }
                        }

                        _detailViews.RemoveAt(index);

                        // The height follows the current state, so a collapsed control keeps the
                        // header height.
                        HeightRequest = IsExpanded ? _maxViewHeight : _minViewHeight;
                    }catch(Exception e)
                    {
                        e.TrackError();
                    }
                    
                }

                if (args?.NewItems != null)
                {
                    // The insert position is clamped to the layout's child count, so inserts past
                    // the end become appends.
                    var listIndex = args.NewStartingIndex;
                    if (listIndex >= _detailLayout.Children.Count)
                    {
                        listIndex = _detailLayout.Children.Count;
                    }
                    foreach (var item in args.NewItems)
                    {
                        View dynamicView = GetView(item);
                        if (dynamicView == null) continue;
                        AbsoluteLayout.SetLayoutFlags(dynamicView, AbsoluteLayoutFlags.PositionProportional | AbsoluteLayoutFlags.WidthProportional);
                        AbsoluteLayout.SetLayoutBounds(dynamicView, new Rectangle(0, 0, 1, dynamicView.Height));

                        _detailLayout.Children.Insert(listIndex, dynamicView);
                        // The first slot starts at the header height. Any other slot starts at the
                        // previous entry's offset plus its height: an entry at 50 with height 40
                        // gives 90.
                        var startingHeight = _minViewHeight;
                        if (listIndex > 0)
                            startingHeight = _detailViews[listIndex - 1].Item1.Height + _detailViews[listIndex - 1].Item2;
                        // Only an expanded control moves the new view at once. When collapsed, the
                        // offset is just stored for the next Expanding animation.
                        if (IsExpanded)
                        {
                            dynamicView.TranslationY = startingHeight;
                        }
                        _detailViews.Insert(listIndex, new Tuple<View, double>(dynamicView, startingHeight));
                        listIndex++;
                        // Every entry after the insert point moves down by the height of the
                        // inserted row.
                        for (int i = listIndex; i < _detailViews.Count; i++)
                        {
                            double insertedHeight = dynamicView.Height;
                            var tup = _detailViews[i];
                            _detailViews[i] = new Tuple<View, double>(tup.Item1, tup.Item2 + insertedHeight);
                            if (IsExpanded)
                            {
                                _detailViews[i].Item1.TranslationY = _detailViews[i].Item2;
                            }
                        }

                        // The expanded total grows by the inserted row, for example from 120 to
                        // 150 for a 30-high row.
                        _maxViewHeight += dynamicView.Height;
                        HeightRequest = IsExpanded ? _maxViewHeight : _minViewHeight;
                        ForceLayout();
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        public DataTemplate ItemTemplate
        {
            get { return (DataTemplate)GetValue(ItemTemplateProperty); }
            set { SetValue(ItemTemplateProperty, value); }
        }
        public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create(nameof(ItemTemplate),
           typeof(DataTemplate),
           typeof(DropDownView),
           default(DataTemplate), BindingMode.TwoWay);

        public event EventHandler<ItemTappedEventArgs> ItemTapped;


        void OnItemTapped(ItemTappedEventArgs e)
        {
            ItemTapped?.Invoke(this, e);
        }
        public ICommand ItemTappedCommand
        {
            get { return (ICommand)GetValue(ItemTappedCommandProperty); }
            set { SetValue(ItemTappedCommandProperty, value); }
        }
        public static readonly BindableProperty ItemTappedCommandProperty = BindableProperty.Create(nameof(ItemTappedCommand),
           typeof(ICommand),
           typeof(DropDownView),
           default(ICommand), BindingMode.TwoWay);

        public double ItemHeight
        {
            get { return (double)GetValue(ItemHeightProperty); }
            set { SetValue(ItemHeightProperty, value); }
        }
        public static readonly BindableProperty ItemHeightProperty = BindableProperty.Create(nameof(ItemHeight),
           typeof(double),
           typeof(DropDownView),
           -1.0, BindingMode.OneWay);

        public double ItemMaxCountView
        {
            get { return (double)GetValue(ItemMaxCountViewProperty); }
            set { SetValue(ItemMaxCountViewProperty, value); }
        }
        public static readonly BindableProperty ItemMaxCountViewProperty = BindableProperty.Create(nameof(ItemMaxCountView),
           typeof(double),
           typeof(DropDownView),
           0.0, BindingMode.OneWay);

        public event EventHandler<ItemTappedEventArgs> HeaderTapped;

        /// <summary>
        /// The command and the HeaderTapped event fire on every tap, with ItemsSource and index -1.
        /// The toggle then goes through IsExpanded's change callbacks, which run the animations.
        /// </summary>
        void HeaderTap()
        {
            HeaderTappedCommand?.Execute(null);
            OnHeaderTapped(new ItemTappedEventArgs(this, ItemsSource, -1));
            if(IsHeaderExpandAvailible)
                IsExpanded = !IsExpanded;
        }
        void OnHeaderTapped(ItemTappedEventArgs e)
        {
            HeaderTapped?.Invoke(this, e);
        }
        public static BindableProperty HeaderTappedCommandProperty = BindableProperty.Create(nameof(HeaderTappedCommand),
           typeof(ICommand),
           typeof(DropDownView),
           default(ICommand), BindingMode.OneWay);
        public ICommand HeaderTappedCommand
        {
            get { return (ICommand)GetValue(HeaderTappedCommandProperty); }
            set { SetValue(HeaderTappedCommandProperty, value); }
        }
        /// <summary>
        /// Returns null when the template gives neither a View nor a ViewCell, and callers skip
        /// such items. A ViewCell is unwrapped to its View.
        /// </summary>
        View GetView(object item)
        {
            View dynamicView = null;

            object content = GetTemplateFor(item)?.CreateContent();

            if (!(content is View || content is ViewCell))
                return null;
            dynamicView = content is View ? content as View : ((ViewCell)content).View;
            try
            {
                dynamicView.BindingContext = item;
                // ItemTappedCommand is read when the view is built. A command set later does not
                // reach views already created.
                dynamicView.GestureRecognizers.Add(new TapGestureRecognizer
                {
                    Command = ItemTappedCommand,
                    CommandParameter = item
                });
            }catch(Exception e)
            {
                Console.WriteLine(e);
            }

            // A second recognizer raises ItemTapped with the item, so a tap reaches both the
            // command and the event.
            ICommand tapCommand = new Command(() => {

                OnItemTapped(new ItemTappedEventArgs(null, item, -1));
            });
            dynamicView.GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = tapCommand
            });
            return dynamicView;
        }

        /// <summary>
        /// A DataTemplateSelector picks a template per item. Any other template is used for every
        /// item, and a null ItemTemplate makes GetView return null.
        /// </summary>
        DataTemplate GetTemplateFor(object item)
        {
            if (ItemTemplate is DataTemplateSelector selector)
            {
                return selector.SelectTemplate(item, this);
            }
            return ItemTemplate;
        }

        public static readonly BindableProperty IsAvailibleProperty = BindableProperty.Create(nameof(IsAvailible),
            typeof(bool),
            typeof(DropDownView),
            true, BindingMode.TwoWay);

        public bool IsAvailible
        {
            get { return (bool)GetValue(IsAvailibleProperty); }
            set { SetValue(IsAvailibleProperty, value); }
        }

        public static readonly BindableProperty IsHeaderExpandAvailibleProperty = BindableProperty.Create(nameof(IsHeaderExpandAvailible),
            typeof(bool),
            typeof(DropDownView),
            true, BindingMode.TwoWay);

        public bool IsHeaderExpandAvailible
        {
            get { return (bool)GetValue(IsHeaderExpandAvailibleProperty); }
            set { SetValue(IsHeaderExpandAvailibleProperty, value); }
        }
        /// <summary>
        /// Runs from the IsFooterVisible property. The footer entry is removed from _detailViews or
        /// appended again, then InvalidateMeasurement rebuilds the offsets and heights.
        /// </summary>
        void IsFooterVisibleChanged(BindableObject bindable, bool oldValue, bool newValue)
        {
            if (!(bindable is DropDownView dropDownView)) return;

            if (dropDownView.FooterContent == null) return;

            FooterContent.IsVisible = newValue;
            // Before measurement _maxViewHeight is not final, so it is adjusted only afterwards,
            // by the footer's HeightRequest.
            if (_isMeasured)
                _maxViewHeight = FooterContent.IsVisible ? _maxViewHeight + FooterContent.HeightRequest : _maxViewHeight - FooterContent.HeightRequest;
            if (IsExpanded)
                HeightRequest = _maxViewHeight;

            if (!newValue)
            {
                var item = _detailViews.FirstOrDefault(x => x.Item1 == _footerContent);
                if (item != null)
                    _detailViews.Remove(item);
            }
            else
            if (_detailViews.All(x => x.Item1 != _footerContent))
            {
                // The re-added footer goes at the end with a placeholder offset, which
                // MeasureLayout replaces.
                _detailViews.Add(new Tuple<View, double>(_footerContent, _minViewHeight));
            }

            InvalidateMeasurement();
        }

        public static readonly BindableProperty IsFooterVisibleProperty = BindableProperty.Create(nameof(IsFooterVisible),
          typeof(bool),
          typeof(DropDownView),
          true, BindingMode.TwoWay,
          propertyChanged: ((bindable, oldValue, newValue) => ((DropDownView)bindable).IsFooterVisibleChanged(bindable, (bool)oldValue, (bool)newValue)));

        public bool IsFooterVisible
        {
            get { return (bool)GetValue(IsFooterVisibleProperty); }
            set { SetValue(IsFooterVisibleProperty, value); }
        }

        /// <summary>
        /// The propertyChanging callback runs before the new value is stored and starts the
        /// animation. It does nothing when IsAvailible is false, or when ItemsSource has no items
        /// and there is no footer. A null ItemsSource does not count as empty here, because null ==
        /// 0 is false.
        /// </summary>
        static void IsExpandedChanging(BindableObject bindable, object oldValue, object newValue)
        {
            if (!(oldValue is bool) || !(newValue is bool) || oldValue == newValue)
                return;

            if (!((DropDownView)bindable).IsAvailible)
                return;

            if (((DropDownView)bindable).ItemsSource?.Count == 0 && ((DropDownView)bindable).FooterContent == null) return;
            if ((bool)newValue)
                ((DropDownView)bindable).Expanding();
            else
                ((DropDownView)bindable).Collapsing();
        }

        /// <summary>
        /// The propertyChanged callback resets the value to false under the same conditions. The
        /// changing callback then returns early again, so no animation runs.
        /// </summary>
        static void IsExpandedChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (!(oldValue is bool) || !(newValue is bool) || oldValue == newValue)
                return;

            if (!((DropDownView)bindable).IsAvailible)
            {
                ((DropDownView)bindable).IsExpanded = false;
                return;
            }


            if (((DropDownView)bindable).ItemsSource?.Count == 0 && ((DropDownView)bindable).FooterContent == null)
            {
                ((DropDownView)bindable).IsExpanded = false;
                return;
            }
        }
        /// <summary>
        /// The positional arguments are validateValue null, propertyChanged IsExpandedChanged and
        /// propertyChanging IsExpandedChanging.
        /// </summary>
        public static readonly BindableProperty IsExpandedProperty = BindableProperty.Create(nameof(IsExpanded),
            typeof(bool),
            typeof(DropDownView),
            false, BindingMode.TwoWay, null, IsExpandedChanged, IsExpandedChanging);

        public bool IsExpanded
        {
            get { return (bool)GetValue(IsExpandedProperty); }
            set { SetValue(IsExpandedProperty, value); }
        }

        public event EventHandler Expanded;

        void OnExpanded()
        {
            Expanded?.Invoke(this, EventArgs.Empty);
        }
        public static BindableProperty ExpandedCommandProperty = BindableProperty.Create(nameof(ExpandedCommand),
           typeof(ICommand),
           typeof(DropDownView),
           default(ICommand), BindingMode.OneWay);
        public ICommand ExpandedCommand
        {
            get { return (ICommand)GetValue(ExpandedCommandProperty); }
            set { SetValue(ExpandedCommandProperty, value); }
        }

        public event EventHandler Collapsed;

        void OnCollapsed()
        {
            Collapsed?.Invoke(this, EventArgs.Empty);
        }
        public static BindableProperty CollapsedCommandProperty = BindableProperty.Create(nameof(CollapsedCommand),
           typeof(ICommand),
           typeof(DropDownView),
           default(ICommand), BindingMode.OneWay);
        public ICommand CollapsedCommand
        {
            get { return (ICommand)GetValue(CollapsedCommandProperty); }
            set { SetValue(CollapsedCommandProperty, value); }
        }


        /// <summary>
        /// A running collapse is stopped and the layout remeasured so offsets and _maxViewHeight
        /// are current. Every visible view with a positive height then animates from its collapsed
        /// position to its stored offset, in step with the height going from collapsed to expanded.
        /// On finish, Expanded fires, ExpandedCommand runs and FitInScroll scrolls using
        /// ScrollFitPosition.
        /// </summary>
        void Expanding()
        {
            this.AbortAnimation(CollapsingDetailAnimation);
            InvalidateMeasurement();
            Animation animation = new Animation();

            foreach (Tuple<View, double> keyPair in _detailViews)
            {
                if (!keyPair.Item1.IsVisible || keyPair.Item1.Height <= 0)
                    continue;
                // Each foreach iteration has its own keyPair, so each lambda moves its own view.
                Animation childAnimation = new Animation(x => keyPair.Item1.TranslationY = x, Math.Min(0, _minViewHeight - keyPair.Item1.Height), keyPair.Item2);
                animation.Add(0, 1, childAnimation);
            }
            Animation mainAnimation = new Animation(x => HeightRequest = x, _minViewHeight, _maxViewHeight);
            animation.Add(0, 1, mainAnimation);


            // The parts run together over 250 ms, with a 16 ms frame step.
            animation.Commit(this, ExpandingDetailAnimation, 16, 250, finished: (d, b) =>
            {
                OnExpanded();
                ExpandedCommand?.Execute(null);
                FitInScroll();
            });
        }


        /// <summary>
        /// This reverses Expanding with the offsets already stored, without remeasuring or
        /// scrolling.
        /// </summary>
        void Collapsing()
        {
            this.AbortAnimation(ExpandingDetailAnimation);
            Animation animation = new Animation();
            foreach (Tuple<View, double> keyPair in _detailViews)
            {
                if (!keyPair.Item1.IsVisible || keyPair.Item1.Height <= 0)
                    continue;
                Animation childAnimation = new Animation(x => keyPair.Item1.TranslationY = x, keyPair.Item2, Math.Min(0, _minViewHeight - keyPair.Item1.Height));
                animation.Add(0, 1, childAnimation);
            }

            Animation mainAnimation = new Animation(x => HeightRequest = x, _maxViewHeight, _minViewHeight);
            animation.Add(0, 1, mainAnimation);


            animation.Commit(this, CollapsingDetailAnimation, 16, 250, finished: (d, b) =>
            {
                OnCollapsed();
                CollapsedCommand?.Execute(null);
            });
        }

        /// <summary>
        /// Drop content is put back as the first entry, which the index shift in the removal branch
        /// relies on. The footer is not re-added here; ItemsSourceChanged appends it after the
        /// items.
        /// </summary>
        void Clear()
        {
            _isMeasured = false;
            _detailViews.Clear();
            _detailLayout.Children.Clear();
            if (_dropContent != null)
                _detailViews.Add(new Tuple<View, double>(_dropContent, _minViewHeight));
        }

        /// <summary>
        /// Runs only once the header has a positive height and the layout is not already measured.
        /// It walks _detailViews in order, assigning cumulative offsets from the header height and
        /// placing each view at its collapsed or expanded position. It also sets _maxViewHeight to
        /// the final total.
        /// </summary>
        void MeasureLayout(bool forceReMeasure = false)
        {
            if (HeaderContent.Height <= 0 || _isMeasured)
                return;


            ForceLayout();
            _minViewHeight = HeaderContent.Height;
            double startHeight = _minViewHeight;
            for (int i = 0; i < _detailViews.Count; i++)
            {
                var pair = _detailViews[i];
                var dynamicView = pair.Item1;
                // The offset is the running total before this view's height is added, so the first
                // entry sits just below the header.
                pair = new Tuple<View,double>(dynamicView, startHeight);
                _detailViews[i] = pair;

                double heightRequest = dynamicView.Height;

                // Clearing HeightRequest and measuring at this control's width with unbounded
                // height gives the view's natural height, which is then kept as its HeightRequest.
                if (forceReMeasure)
                {
                    dynamicView.HeightRequest = -1;
                    var measurement = dynamicView.Measure(Width, double.PositiveInfinity);
                    dynamicView.HeightRequest = measurement.Request.Height;
                    heightRequest = measurement.Request.Height;
                }

                AbsoluteLayout.SetLayoutFlags(dynamicView, AbsoluteLayoutFlags.PositionProportional | AbsoluteLayoutFlags.WidthProportional);
                AbsoluteLayout.SetLayoutBounds(dynamicView, new Rectangle(0, 0, 1, heightRequest));
                _detailLayout.Children.Add(dynamicView);

                // The list's height comes from its visual container's TotalExtent, read by
                // reflection, after provisional bounds of item count times ItemSize with at least
                // 60 per row.
                if (dynamicView is Syncfusion.ListView.XForms.SfListView listView)
                {
                    var h = listView.DataSource.Items.Count * Math.Max(listView.ItemSize, 60);
                    AbsoluteLayout.SetLayoutBounds(dynamicView, new Rectangle(0, 0, 1, h));

                    var visualContainer = SfListViewHelper.GetVisualContainer(listView);
                    var visual = visualContainer.GetType().GetRuntimeProperties().FirstOrDefault(x => x.Name == "TotalExtent")
                        .GetValue(visualContainer);
                    heightRequest = (double)visual;
                    listView.HeightRequest = heightRequest;
                    AbsoluteLayout.SetLayoutBounds(dynamicView, new Rectangle(0, 0, 1, heightRequest));
                }
                else
                {
                    heightRequest = dynamicView.Height;
                }
                // A view not laid out reports -1. Treating that as 0 keeps later offsets from
                // moving up.
                if (heightRequest < 0) heightRequest = 0;

                if (IsExpanded == false)
                {
                    // This uses the same collapsed rule as ItemsSourceChanged: min(0, header
                    // height - view height).
                    dynamicView.TranslationY = Math.Min(0, _minViewHeight - heightRequest);
                }
                else
                {
                    dynamicView.TranslationY = pair.Item2;
                }

                startHeight += heightRequest;
            }

            if (FooterContent != null && IsExpanded)
            {
                // The footer is normally the last entry, so this puts it at its own computed
                // offset.
                _footerContent.TranslationY = _detailViews.LastOrDefault()?.Item2 ?? 0;
            }

            _maxViewHeight = startHeight;

            if (IsExpanded)
                HeightRequest = _maxViewHeight;
            _isMeasured = true;
        }

        /// <summary>
        /// If the header has no height yet, nothing is measured here. The header's SizeChanged
        /// handler measures later if the control is expanded by then.
        /// </summary>
        public void InvalidateMeasurement(bool forceReMeasure = false)
        {
            _isMeasured = false;
            MeasureLayout(forceReMeasure);

        }

        /// <summary>
        /// Does nothing unless ScrollAnchor is a ScrollView. The work is queued on the main thread
        /// so it reads positions after the current layout pass.
        /// </summary>
        public void FitInScroll(DropDownScrollFitPosition fitPosition = DropDownScrollFitPosition.None)
        {
            var baseView = ScrollAnchor;
            if(!(baseView is ScrollView scrollView))
                return;

            if (fitPosition == DropDownScrollFitPosition.None)
                fitPosition = ScrollFitPosition;

            Device.BeginInvokeOnMainThread(async () => {

                // The detail layout's Y within the scroll content is built by adding the Y and any
                // Layout's top padding of each ancestor above its parent, up to the ScrollView.
                var absoluteY = _detailLayout.Y + _detailLayout.Margin.Top;
                var parent = _detailLayout.Parent;
                while (parent != null && parent != scrollView)
                {
                    parent = parent.Parent;
                    if (parent == scrollView) break;
                    if(parent is Layout parentLayout)
                        absoluteY += parentLayout.Padding.Top;

                    if(parent is View parentView)
                        absoluteY += parentView.Y;
                }

                // If the detail layout's bottom is already above the visible bottom (viewport
                // height less bottom padding), no scroll is needed.
                if ((absoluteY + _detailLayout.Height) - scrollView.ScrollY < scrollView.Height - scrollView.Padding.Bottom)
                {
                    return;
                }

                var maxScroll = scrollView.Content.Height - scrollView.Height + scrollView.Padding.Bottom;

                // This computes the distance that brings the bottom plus ScrollOffsetY to the
                // visible bottom. With the top at 300, height 400, ScrollY 0, a viewport of 500
                // and no padding, it is 200, so y is 200.
                double destinationScrollPosition = (absoluteY + _detailLayout.Height + ScrollOffsetY) - scrollView.ScrollY - scrollView.Height  + scrollView.Padding.Bottom ;
                var y = scrollView.ScrollY + destinationScrollPosition;
                
                // The target is capped at the furthest scroll the content allows.
                if (y > maxScroll) y = maxScroll;
                
                // With Top, a drop-down taller than the viewport stops with its top at the
                // viewport top. With the top at 300 and height 900, y would be 700 but is capped
                // to 300.
                if (fitPosition == DropDownScrollFitPosition.Top && y > absoluteY)
                        y = absoluteY;

                await scrollView.ScrollToAsync(0, y, true);
            });
        }
    }
}
