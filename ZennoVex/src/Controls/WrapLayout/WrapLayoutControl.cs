/*
 * A layout that builds one view per ItemsSource item and wraps the views into rows or columns.
 * Assigning ItemsSource rebuilds every child from ItemTemplate. If the list raises
 * CollectionChanged, later changes add or remove single views through the _layoutViews map from
 * item to view. OnMeasure and LayoutChildren share one wrapping rule. Horizontal runs children
 * left to right and starts a new row when width runs out. Vertical runs them top to bottom and
 * starts a new column when height runs out. Changing Orientation or Spacing forces a fresh layout.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;

namespace ZennoVex.Controls.WrapLayout
{
    /// <inheritdoc />
    /// <summary>
    /// Control layouts as wrapping rows and columns. Where if it doesn't fit in a row
    /// it will create another row, or similarly with columns. 
    /// </summary>
    public class WrapLayoutControl : Layout<View>
    {
        /// <summary>
        /// Defaults to Vertical, so unless it is set, items fill columns top to bottom rather than
        /// rows.
        /// </summary>
        public static readonly BindableProperty OrientationProperty = BindableProperty.Create(nameof(Orientation),
            typeof(StackOrientation),
            typeof(WrapLayoutControl),
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: (bindable, oldvalue, newvalue) =>
            {
                var control = (WrapLayoutControl)bindable;
                control.OnSizeChanged();
            },
            defaultValue: StackOrientation.Vertical);

        public StackOrientation Orientation
        {
            get => (StackOrientation)GetValue(OrientationProperty);
            set => SetValue(OrientationProperty, value);
        }

        /// <summary>
        /// Bindable property for <see cref="Spacing"/>.
        /// </summary>
        public static readonly BindableProperty SpacingProperty = BindableProperty.Create(nameof(Spacing), typeof(double), typeof(WrapLayoutControl), defaultValue: 6.0, propertyChanged: (bindable, oldvalue, newvalue) =>
        {
            var control = (WrapLayoutControl)bindable;
            control.OnSizeChanged();
        });

        /// <summary>
        /// Distance in between each row or column, depending on orientation.
        /// </summary>
        public double Spacing
        {
            get => (double)GetValue(SpacingProperty);
            set => SetValue(SpacingProperty, value);
        }

        /// <summary>
        /// Bindable property for <see cref="ItemsSource"/>.
        /// </summary>
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IList), typeof(WrapLayoutControl), defaultBindingMode: BindingMode.TwoWay, propertyChanged: (bindable, oldValue, newValue) =>
        {
            var control = (WrapLayoutControl)bindable;
            control.ItemsSourceChanged(bindable, (IList)oldValue, (IList)newValue);
        },
        propertyChanging: (bindable, oldValue, newValue) =>
        {
            var control = (WrapLayoutControl)bindable;
            control.ItemsSourceChanging();
        });


        public IList ItemsSource
        {
            get => (IList)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }
        private void ItemsSourceChanging()
        {
            var currentItemsSource = ItemsSource;
        }

        /// <summary>
        /// Detaches from the old collection first, so its later changes no longer touch this
        /// layout. A null new value stops here and leaves the existing children in place.
        /// </summary>
        private void ItemsSourceChanged(BindableObject bindable, IList oldValue, IList newValue)
        {
            if (oldValue is INotifyCollectionChanged oldNotifyCollection)
                oldNotifyCollection.CollectionChanged -= OnNotifyCollectionOnCollectionChanged;

            if (ItemsSource == null || !(bindable is WrapLayoutControl myControl)) return;

            if (newValue is INotifyCollectionChanged notifyCollection)
            {
                // Removing before adding keeps a single subscription even when the same collection
                // is assigned again.
                notifyCollection.CollectionChanged -= OnNotifyCollectionOnCollectionChanged;
                notifyCollection.CollectionChanged += OnNotifyCollectionOnCollectionChanged;
            }

            _layoutViews.Clear();
            Children.Clear();

            foreach (var item in newValue)
            {
                var view = GetView(item);
                // For a duplicate item, TryAdd keeps only the first view in the map, though both
                // views are still added as children.
                _layoutViews.TryAdd(item, view);
                Children.Add(view);
            }
        }
        /// <summary>
        /// Maps each item to the view built for it, using the item's Equals and GetHashCode, so the
        /// change handler can find and remove that view.
        /// </summary>
        private ConcurrentDictionary<object, View> _layoutViews = new ConcurrentDictionary<object, View>();

        /// <summary>
        /// Reset clears everything. Removed items drop their mapped views, and added items get new
        /// views inserted at their current index in ItemsSource. A Move carries the item in both
        /// lists, so its view is removed and then rebuilt at the new index. Items with no mapped
        /// view are skipped on removal, and already mapped items are skipped on addition.
        /// </summary>
        private void OnNotifyCollectionOnCollectionChanged(object sender, NotifyCollectionChangedEventArgs args)
        {
            if (args.Action == NotifyCollectionChangedAction.Reset)
            {
                _layoutViews.Clear();
                Children.Clear();
            }

            if (args.OldItems != null)
            {
                foreach (var oldItem in args.OldItems)
                {
                    if (_layoutViews.ContainsKey(oldItem) == false)
                        continue;

                    var viewOldItem = _layoutViews[oldItem];
                    Children.Remove(viewOldItem);
                    _layoutViews.TryRemove(oldItem, out viewOldItem);
                }
            }

            if (args.NewItems != null)
            {
                foreach (var newItem in args.NewItems)
                {
                    if (_layoutViews.ContainsKey(newItem))
                        continue;

                    // IndexOf gives the item's position after the change. For example, inserting
                    // at 2 into a list of four puts the new view at child index 2, provided
                    // children mirror ItemsSource one to one.
                    var index = ItemsSource.IndexOf(newItem);
                    var view = GetView(newItem);
                    _layoutViews.TryAdd(newItem, view);
                    Children.Insert(index, view);
                }
            }
        }

        /// <summary>
        /// Bindable property for <see cref="ItemTemplate"/>.
        /// </summary>
        public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(WrapLayoutControl), null, BindingMode.TwoWay);


        public DataTemplate ItemTemplate
        {
            get => (DataTemplate)GetValue(ItemTemplateProperty);
            set => SetValue(ItemTemplateProperty, value);
        }

        public event EventHandler<ItemTappedEventArgs> ItemTapped;
        private void OnItemTapped(ItemTappedEventArgs e)
        {
            ItemTapped?.Invoke(this, e);
        }

        public static BindableProperty ItemTappedCommandProperty = BindableProperty.Create(nameof(ItemTappedCommand), typeof(ICommand), typeof(WrapLayoutControl), null, BindingMode.OneWay);
        public ICommand ItemTappedCommand
        {
            get => (ICommand)GetValue(ItemTappedCommandProperty);
            set => SetValue(ItemTappedCommandProperty, value);
        }


        /// <summary>
        /// Raised once per built view, after its BindingContext is set and before its tap
        /// recognizer is attached. The args carry the view in the group position, along with the
        /// item.
        /// </summary>
        public event EventHandler<ItemTappedEventArgs> ItemCreating;
        private void OnItemCreating(ItemTappedEventArgs e)
        {
            ItemCreating?.Invoke(this, e);
        }
        private void OnSizeChanged()
        {
            this.ForceLayout();
        }

        /// <summary>
        /// A positive WidthRequest or HeightRequest caps the incoming constraint. Infinite
        /// constraints stay infinite and negative ones clamp to 0. The first derived value is the
        /// width bound and the second is the height bound; the orientation then picks which measure
        /// runs.
        /// </summary>
        protected override SizeRequest OnMeasure(double widthConstraint, double heightConstraint)
        {
            if (WidthRequest > 0)
                widthConstraint = Math.Min(widthConstraint, WidthRequest);
            if (HeightRequest > 0)
                heightConstraint = Math.Min(heightConstraint, HeightRequest);

            var underlyingPreferHorizontalheightConstraint = double.IsPositiveInfinity(widthConstraint)
                ? double.PositiveInfinity
                : Math.Max(0, widthConstraint);

            var underlyingPreferVerticalHeightConstraint = double.IsPositiveInfinity(heightConstraint)
                ? double.PositiveInfinity
                : Math.Max(0, heightConstraint);

            return Orientation == StackOrientation.Horizontal ? DoHorizontalMeasure(underlyingPreferHorizontalheightConstraint, underlyingPreferVerticalHeightConstraint) : DoVerticalMeasure(underlyingPreferHorizontalheightConstraint, underlyingPreferVerticalHeightConstraint);
        }

        /// <summary>
        /// Adds each child's height plus Spacing to the current column and opens a new column when
        /// the total would exceed heightConstraint. The width is the widest child times the column
        /// count. Example: height 100, Spacing 6, three 30×40 children give 46, then 92, then 138
        /// &gt; 100, which opens column 2 at 40. The result is 60 wide by max(40, 92) = 92 high.
        /// </summary>
        private SizeRequest DoVerticalMeasure(double widthConstraint, double heightConstraint)
        {
            var rows = 1;
            double rowWidth = 0, rowHeight = 0, minWidth = 0, minHeight = 0;
            double previousHeight = 0;
            foreach (var child in Children)
            {
                var childSizeReq = child.Measure(widthConstraint, heightConstraint);
                rowWidth = Math.Max(rowWidth, childSizeReq.Request.Width);

                var predictedHeight = rowHeight + childSizeReq.Request.Height + Spacing;
                // With an infinite height constraint this never triggers, so everything is
                // measured as one column.
                if (predictedHeight > heightConstraint)
                {
                    rows++;
                    previousHeight = Math.Max(rowHeight, previousHeight);
                    rowHeight = childSizeReq.Request.Height;
                }
                else
                {
                    rowHeight = predictedHeight;
                }

                minHeight = Math.Max(minHeight, childSizeReq.Minimum.Height);
                minWidth = Math.Max(minWidth, childSizeReq.Minimum.Width);
            }

            if (rows > 1)
            {
                rowHeight = Math.Max(rowHeight, previousHeight);
                rowWidth *= rows;
            }
            return new SizeRequest(new Size(rowWidth, rowHeight), new Size(minWidth, minHeight));
        }

        /// <summary>
        /// Mirrors the vertical pass along the width. The height is the tallest child times the row
        /// count, plus Spacing between rows. Example: width 100, Spacing 6, three 40×20 children
        /// give 46, then 92, then 138, which opens row 2. The result is max(40, 92) = 92 wide and
        /// (20 + 6) * 2 - 6 = 46 high.
        /// </summary>
        private SizeRequest DoHorizontalMeasure(double widthConstraint, double heightConstraint)
        {
            var rows = 1;
            double rowWidth = 0, rowHeight = 0, minWidth = 0, minHeight = 0;
            double previousWidth = 0;
            foreach (var child in Children)
            {
                var childSizeReq = child.Measure(widthConstraint, heightConstraint);

                rowHeight = Math.Max(rowHeight, childSizeReq.Request.Height);

                var predictedWidth = rowWidth + childSizeReq.Request.Width + Spacing;
                if (predictedWidth > widthConstraint)
                {
                    rows++;
                    previousWidth = Math.Max(rowWidth, previousWidth);
                    rowWidth = childSizeReq.Request.Width;
                }
                else
                {
                    rowWidth = predictedWidth;
                }

                minHeight = Math.Max(minHeight, childSizeReq.Minimum.Height);
                minWidth = Math.Max(minWidth, childSizeReq.Minimum.Width);
            }

            if (rows > 1)
            {
                rowWidth = Math.Max(rowWidth, previousWidth);
                rowHeight = (rowHeight + Spacing) * rows - Spacing;
            }

            return new SizeRequest(new Size(rowWidth, rowHeight), new Size(minWidth, minHeight));
        }

        /// <summary>
        /// Builds one item's view from its template, taking either a View or the View inside a
        /// ViewCell, and returns null for any other content. The item becomes the BindingContext
        /// before ItemCreating fires, so handlers see a bound view.
        /// </summary>
        private View GetView(object item)
        {
            View view = null;
            var content = GetTemplateFor(item).CreateContent();

            if (!(content is View) && !(content is ViewCell))
                return null;

            view = content is View ? (View)content : ((ViewCell)content).View;
            view.BindingContext = item;
            OnItemCreating(new ItemTappedEventArgs(view, item));

            //handle item tapped
            ICommand tapCommand = new Command(() =>
            {
                OnItemTapped(new ItemTappedEventArgs(view, item));
                ItemTappedCommand?.Execute(item);
            });
            // A tap raises ItemTapped and then executes ItemTappedCommand with the item, without
            // consulting CanExecute.
            view.GestureRecognizers.Add(new TapGestureRecognizer { Command = tapCommand });

            return view;
        }

        /// <summary>
        /// A DataTemplateSelector picks a template per item, with this layout as the container; any
        /// other template is shared by every item.
        /// </summary>
        private DataTemplate GetTemplateFor(object item)
        {
            if (ItemTemplate is DataTemplateSelector)
                return ((DataTemplateSelector)ItemTemplate).SelectTemplate(item, this);

            return ItemTemplate;
        }

        /// <summary>
        /// Places only visible children, each at its requested size. In Vertical mode, a child that
        /// would pass the bottom starts a new column to the right, offset by the widest child of
        /// the finished column plus Spacing. Horizontal mode does the same with rows, moving down
        /// by the tallest child of the finished row.
        /// </summary>
        protected override void LayoutChildren(double x, double y, double width, double height)
        {
            double rowMaxWidth = 0, rowMaxHeight = 0;
            if (Orientation == StackOrientation.Vertical)
            {
                double rowX = x, rowY = y;
                foreach (var child in Children.Where(c => c.IsVisible))
                {
                    var childSizeReq = child.Measure(width, height);

                    var childWidth = childSizeReq.Request.Width;
                    var childHeight = childSizeReq.Request.Height;

                    // The wrap test compares the child's bottom with height and adds no Spacing.
                    // With y at 0, height 100, Spacing 6 and 40-high children, rowY goes 0, 46,
                    // 92. The third child (92 + 40 > 100) moves to a new column.
                    if (rowY + childHeight > height)
                    {
                        rowY = y;
                        rowX += rowMaxWidth + Spacing;
                        rowMaxWidth = 0;
                    }
                    rowMaxWidth = Math.Max(rowMaxWidth, childWidth);

                    var bounds = new Rectangle(rowX, rowY, childWidth, childHeight);
                    LayoutChildIntoBoundingRegion(child, bounds);

                    rowY += bounds.Height + Spacing;
                }
            }
            else
            {
                double rowX = x, rowY = y;
                foreach (var child in Children.Where(c => c.IsVisible))
                {
                    var childSizeReq = child.Measure(width, height);

                    var childHeight = childSizeReq.Request.Height;
                    var childWidth = childSizeReq.Request.Width;

                    if (rowX + childWidth > width)
                    {
                        rowX = x;
                        rowY += rowMaxHeight + Spacing;
                        rowMaxHeight = 0;
                    }
                    rowMaxHeight = Math.Max(rowMaxHeight, childHeight);

                    var bounds = new Rectangle(rowX, rowY, childWidth, childHeight);
                    LayoutChildIntoBoundingRegion(child, bounds);

                    rowX += bounds.Width + Spacing;
                }
            }
        }
    }
}
