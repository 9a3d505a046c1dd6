/*
 * Shows a modal page's header as an icon followed by a bold title in one horizontal row. Each
 * bindable property's change callback writes the new value straight into the child Image or Label,
 * so those children carry no bindings of their own. The callbacks read the fields that the
 * constructor fills, so they rely on the constructor having run first.
 */
using ZennoVex.Resources;
using Xamarin.Forms;

namespace ZennoVex.Templates.Views
{
    /// <summary>
    /// The header of a modal page: the page's icon beside its title.
    /// </summary>
    public class ModalHeaderView : ContentView
    {
        /// <summary>
        /// The string.Empty default raises no change callback, so the label keeps its own default
        /// text until Title is first changed.
        /// </summary>
        public static readonly BindableProperty TitleProperty =
            BindableProperty.Create(nameof(Title), typeof(string), typeof(ModalHeaderView), string.Empty,
                propertyChanged: (bindable, oldValue, newValue) => ((ModalHeaderView)bindable)._titleView.Text = (string)newValue);

        public static readonly BindableProperty IconSourceProperty =
            BindableProperty.Create(nameof(IconSource), typeof(ImageSource), typeof(ModalHeaderView), null,
                propertyChanged: (bindable, oldValue, newValue) => ((ModalHeaderView)bindable)._iconView.Source = (ImageSource)newValue);

        private readonly Image _iconView;
        private readonly Label _titleView;

        public ModalHeaderView()
        {
            _iconView = new Image
            {
                AutomationId = AutomationIds.ModalHeaderViewIconImageId,
                VerticalOptions = LayoutOptions.Center
            };
            // Tail truncation keeps a long title on a single line and cuts off its end instead of
            // wrapping.
            _titleView = new Label
            {
                AutomationId = AutomationIds.ModalHeaderViewTitleLabelId,
                VerticalOptions = LayoutOptions.Center,
                LineBreakMode = LineBreakMode.TailTruncation,
                FontAttributes = FontAttributes.Bold
            };
            // The 8-unit spacing is the gap between the icon and the title.
            Content = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 8,
                Children = { _iconView, _titleView }
            };
        }

        public string Title
        {
            get => (string)GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }

        public ImageSource IconSource
        {
            get => (ImageSource)GetValue(IconSourceProperty);
            set => SetValue(IconSourceProperty, value);
        }
    }
}
