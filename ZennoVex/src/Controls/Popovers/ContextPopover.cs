/*
 * Builds a menu inside the popover from ItemsSource, using ItemsTemplate or else a default label
 * template. The list view and its ScrollView are created once, by the first UpdateItems call that
 * gets past the lazy check, and then reused, so later changes only swap template and source. A
 * single tap recognizer follows AnchorView: when that property changes, the recognizer moves from
 * the old anchor to the new one, and a tap calls Toogle with the anchor. DismissOnFocusLost is
 * only stored by this class.
 */
using System.Collections;
using ZennoVex.Controls.StackListControl;
using Xamarin.Forms;

namespace ZennoVex.Controls.Popovers
{
    /// <summary>
    /// A popover menu over its anchor view: tapping the anchor toggles it, and it lists ItemsSource
    /// with ItemsTemplate (or a label bound through ItemsBindingPath). Tapping an item hides it.
    /// </summary>
    public class ContextPopover : PopoverOverlay
    {
        private StackListView _itemsView;
        private TapGestureRecognizer _anchorTap;

        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IList), typeof(ContextPopover), null,
                propertyChanged: (bindable, oldValue, newValue) => ((ContextPopover)bindable).UpdateItems());

        public IList ItemsSource
        {
            get => (IList)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public static readonly BindableProperty ItemsTemplateProperty =
            BindableProperty.Create(nameof(ItemsTemplate), typeof(DataTemplate), typeof(ContextPopover), null,
                propertyChanged: (bindable, oldValue, newValue) => ((ContextPopover)bindable).UpdateItems());

        public DataTemplate ItemsTemplate
        {
            get => (DataTemplate)GetValue(ItemsTemplateProperty);
            set => SetValue(ItemsTemplateProperty, value);
        }

        public static readonly BindableProperty DismissOnFocusLostProperty =
            BindableProperty.Create(nameof(DismissOnFocusLost), typeof(bool), typeof(ContextPopover), true);

        public bool DismissOnFocusLost
        {
            get => (bool)GetValue(DismissOnFocusLostProperty);
            set => SetValue(DismissOnFocusLostProperty, value);
        }

        /// <summary>
        /// When set, the item list is built the first time the popover is shown.
        /// </summary>
        public bool IsLazy { get; set; }

        /// <summary>
        /// Binding of each item's text, used when no ItemsTemplate is given.
        /// </summary>
        public BindingBase ItemsBindingPath { get; set; }

        public ContextPopover()
        {
            // Each time the popover is shown, UpdateItems(true) runs; this is what builds a lazy
            // popover's list, and for a popover already built it applies template and source
            // again.
            PopupShown += (sender, args) => UpdateItems(true);
            // Listening to PropertyChanged lets the recognizer follow AnchorView without a
            // callback on a property declared by the base class.
            PropertyChanged += (sender, args) =>
            {
                if (args.PropertyName == AnchorViewProperty.PropertyName)
                {
                    AttachAnchor();
                }
            };
        }

        private void AttachAnchor()
        {
            // One recognizer is created and reused, so its Tapped handler is subscribed only once
            // however often the anchor changes.
            if (_anchorTap == null)
            {
                _anchorTap = new TapGestureRecognizer();
                _anchorTap.Tapped += (sender, args) => Toogle(AnchorView);
            }

            // Taking the recognizer off the view it was last added to keeps it on one anchor at a
            // time.
            if (_anchorTap.Parent is View oldAnchor)
            {
                oldAnchor.GestureRecognizers.Remove(_anchorTap);
            }

            if (AnchorView is View anchor)
            {
                anchor.GestureRecognizers.Add(_anchorTap);
            }
        }

        private void UpdateItems(bool showing = false)
        {
            if (_itemsView == null)
            {
                // With IsLazy set, changes made before the first show build nothing; the first
                // show then builds the list with the values current at that moment.
                if (IsLazy && !showing)
                {
                    return;
                }

                _itemsView = new StackListView();
                // Tapping any item hides the popover, whatever the item does.
                _itemsView.ItemTapped += (sender, args) => Hide();
                PopoverContent = new ScrollView { Content = _itemsView };
            }

            // Without ItemsTemplate a new default template is made on every update.
            _itemsView.ItemTemplate = ItemsTemplate ?? CreateDefaultTemplate();
            _itemsView.ItemsSource = ItemsSource;
        }

        private DataTemplate CreateDefaultTemplate()
        {
            return new DataTemplate(() =>
            {
                var label = new Label { Padding = new Thickness(16, 8) };
                // ItemsBindingPath is read when each label is created, not when the template is
                // made; without it the label binds to the item itself.
                label.SetBinding(Label.TextProperty, ItemsBindingPath ?? new Binding("."));
                return label;
            });
        }
    }
}
