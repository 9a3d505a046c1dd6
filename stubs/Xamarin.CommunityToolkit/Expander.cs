// Stand-in for Xamarin.CommunityToolkit's Expander: a header that, when tapped, shows or hides its content.
using Xamarin.Forms;

[assembly: XmlnsDefinition("http://xamarin.com/schemas/2020/toolkit", "Xamarin.CommunityToolkit.UI.Views")]

namespace Xamarin.CommunityToolkit.UI.Views
{
    [ContentProperty(nameof(Content))]
    public class Expander : StackLayout
    {
        public static readonly BindableProperty HeaderProperty =
            BindableProperty.Create(nameof(Header), typeof(View), typeof(Expander), propertyChanged: OnPartChanged);

        public static readonly BindableProperty ContentProperty =
            BindableProperty.Create(nameof(Content), typeof(View), typeof(Expander), propertyChanged: OnPartChanged);

        public static readonly BindableProperty IsExpandedProperty =
            BindableProperty.Create(nameof(IsExpanded), typeof(bool), typeof(Expander), false, BindingMode.TwoWay, propertyChanged: OnIsExpandedChanged);

        private readonly TapGestureRecognizer _headerTap = new TapGestureRecognizer();

        public Expander()
        {
            Spacing = 0;
            // Tapping the header flips IsExpanded, and the content then shows or hides at once in
            // this stub. The toolkit's Expander animates the change and also raises its Tapped
            // event and runs its Command.
            _headerTap.Tapped += (sender, e) => IsExpanded = !IsExpanded;
        }

        public View Header
        {
            get => (View)GetValue(HeaderProperty);
            set => SetValue(HeaderProperty, value);
        }

        public View Content
        {
            get => (View)GetValue(ContentProperty);
            set => SetValue(ContentProperty, value);
        }

        public bool IsExpanded
        {
            get => (bool)GetValue(IsExpandedProperty);
            set => SetValue(IsExpandedProperty, value);
        }

        /// <summary>Measures the expander again after its content changed size.</summary>
        public void ForceUpdateSize()
        {
            Content?.InvalidateMeasureNonVirtual(Xamarin.Forms.Internals.InvalidationTrigger.MeasureChanged);
            InvalidateLayout();
        }

        private static void OnPartChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var expander = (Expander)bindable;
            if (oldValue is View oldView)
            {
                oldView.GestureRecognizers.Remove(expander._headerTap);
            }

            expander.Children.Clear();
            if (expander.Header != null)
            {
                if (!expander.Header.GestureRecognizers.Contains(expander._headerTap))
                {
                    expander.Header.GestureRecognizers.Add(expander._headerTap);
                }

                expander.Children.Add(expander.Header);
            }

            if (expander.Content != null)
            {
                expander.Content.IsVisible = expander.IsExpanded;
                expander.Children.Add(expander.Content);
            }
        }

        private static void OnIsExpandedChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var expander = (Expander)bindable;
            if (expander.Content != null)
            {
                expander.Content.IsVisible = (bool)newValue;
            }

            expander.ForceUpdateSize();
        }
    }
}
