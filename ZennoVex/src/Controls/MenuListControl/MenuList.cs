/*
 * Builds its menu entries itself inside a ScrollView instead of using a ListView. Setting
 * ItemsSource or ItemTemplate, or any change raised by an observable source, clears the stack and
 * creates every entry again from the template. Visibility, spacing and padding are pushed straight
 * from their property-changed callbacks onto the view and the inner StackLayout, so these
 * callbacks and the constructor's starting values together keep the view in step with the
 * properties.
 */
using System.Collections;
using System.Collections.Specialized;
using Xamarin.Forms;

namespace ZennoVex.Controls.MenuListControl
{
    /// <summary>
    /// A scrollable column of menu entries, one per item of ItemsSource, each made from
    /// ItemTemplate with the item as its BindingContext. The list shows only while IsOpened.
    /// </summary>
    public class MenuList : ContentView
    {
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(MenuList), null,
                propertyChanged: (bindable, oldValue, newValue) => ((MenuList)bindable).OnItemsSourceChanged(oldValue as IEnumerable, newValue as IEnumerable));

        public static readonly BindableProperty ItemTemplateProperty =
            BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(MenuList), null,
                propertyChanged: (bindable, oldValue, newValue) => ((MenuList)bindable).BuildItems());

        /// <summary>
        /// IsVisible follows IsOpened only when IsOpened changes; setting IsVisible directly leaves
        /// IsOpened as it was.
        /// </summary>
        public static readonly BindableProperty IsOpenedProperty =
            BindableProperty.Create(nameof(IsOpened), typeof(bool), typeof(MenuList), false,
                propertyChanged: (bindable, oldValue, newValue) => ((MenuList)bindable).IsVisible = (bool)newValue);

        /// <summary>
        /// Reaches the private stack from the static callback; the stack already exists because the
        /// constructor creates it before any value can be set.
        /// </summary>
        public static readonly BindableProperty ItemSpaceProperty =
            BindableProperty.Create(nameof(ItemSpace), typeof(double), typeof(MenuList), 0d,
                propertyChanged: (bindable, oldValue, newValue) => ((MenuList)bindable)._itemsStack.Spacing = (double)newValue);

        public static readonly BindableProperty TopPaddingProperty =
            BindableProperty.Create(nameof(TopPadding), typeof(double), typeof(MenuList), 0d,
                propertyChanged: (bindable, oldValue, newValue) => ((MenuList)bindable).UpdatePadding());

        public static readonly BindableProperty BottomPaddingProperty =
            BindableProperty.Create(nameof(BottomPadding), typeof(double), typeof(MenuList), 0d,
                propertyChanged: (bindable, oldValue, newValue) => ((MenuList)bindable).UpdatePadding());

        private readonly StackLayout _itemsStack;

        /// <summary>
        /// The stack starts with zero spacing and the list starts hidden, matching the defaults of
        /// ItemSpace and IsOpened, because a property's changed callback does not run for its
        /// default value.
        /// </summary>
        public MenuList()
        {
            _itemsStack = new StackLayout { Spacing = 0 };
            Content = new ScrollView { Content = _itemsStack };
            IsVisible = false;
        }

        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public DataTemplate ItemTemplate
        {
            get => (DataTemplate)GetValue(ItemTemplateProperty);
            set => SetValue(ItemTemplateProperty, value);
        }

        public bool IsOpened
        {
            get => (bool)GetValue(IsOpenedProperty);
            set => SetValue(IsOpenedProperty, value);
        }

        public double ItemSpace
        {
            get => (double)GetValue(ItemSpaceProperty);
            set => SetValue(ItemSpaceProperty, value);
        }

        public double TopPadding
        {
            get => (double)GetValue(TopPaddingProperty);
            set => SetValue(TopPaddingProperty, value);
        }

        public double BottomPadding
        {
            get => (double)GetValue(BottomPaddingProperty);
            set => SetValue(BottomPaddingProperty, value);
        }

        /// <summary>
        /// Unsubscribing from the old collection stops a replaced source from still rebuilding this
        /// list; a source that does not raise change events is shown as it is when set and not
        /// followed afterwards.
        /// </summary>
        private void OnItemsSourceChanged(IEnumerable oldValue, IEnumerable newValue)
        {
            if (oldValue is INotifyCollectionChanged oldCollection)
            {
                oldCollection.CollectionChanged -= OnCollectionChanged;
            }
            if (newValue is INotifyCollectionChanged newCollection)
            {
                newCollection.CollectionChanged += OnCollectionChanged;
            }
            BuildItems();
        }

        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            BuildItems();
        }

        /// <summary>
        /// Each call rebuilds everything: for example, adding one item to a source of five clears
        /// five views and creates six new ones, each from a fresh template instance.
        /// </summary>
        private void BuildItems()
        {
            _itemsStack.Children.Clear();
            // With no source or no template the list stays empty; whichever of the two is set last
            // triggers the build.
            if (ItemsSource == null || ItemTemplate == null)
            {
                return;
            }
            foreach (var item in ItemsSource)
            {
                // A DataTemplateSelector picks a template for each item, with the list itself as
                // the container.
                var template = ItemTemplate is DataTemplateSelector selector ? selector.SelectTemplate(item, this) : ItemTemplate;
                // Template content that is not a View, such as a cell, is skipped and no entry is
                // made for that item.
                if (template.CreateContent() is View view)
                {
                    view.BindingContext = item;
                    _itemsStack.Children.Add(view);
                }
            }
        }

        /// <summary>
        /// Only the vertical padding is set; the left and right sides are always zero.
        /// </summary>
        private void UpdatePadding()
        {
            _itemsStack.Padding = new Thickness(0, TopPadding, 0, BottomPadding);
        }
    }
}
