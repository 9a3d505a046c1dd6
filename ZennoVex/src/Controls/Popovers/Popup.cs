using Xamarin.Forms;

namespace ZennoVex.Controls.Popovers
{
    /// <summary>
    /// An in-page popup: shown while IsOpen is true, its content hosted in a MultiPopupViewEx
    /// (which is what Content returns). With IsLightDismissEnabled a tap beside the content closes it.
    /// </summary>
    [ContentProperty(nameof(PopupContent))]
    public class Popup : ContentView
    {
        public static readonly BindableProperty IsOpenProperty =
            BindableProperty.Create(nameof(IsOpen), typeof(bool), typeof(Popup), false, BindingMode.TwoWay,
                propertyChanged: (bindable, oldValue, newValue) => ((Popup)bindable).IsVisible = (bool)newValue);

        public bool IsOpen
        {
            get => (bool)GetValue(IsOpenProperty);
            set => SetValue(IsOpenProperty, value);
        }

        public static readonly BindableProperty IsLightDismissEnabledProperty =
            BindableProperty.Create(nameof(IsLightDismissEnabled), typeof(bool), typeof(Popup), true);

        public bool IsLightDismissEnabled
        {
            get => (bool)GetValue(IsLightDismissEnabledProperty);
            set => SetValue(IsLightDismissEnabledProperty, value);
        }

        public bool IsClosed => !IsOpen;

        public View PopupContent
        {
            get => (Content as MultiPopupView)?.Content;
            set => ((MultiPopupView)Content).Content = value;
        }

        public Popup()
        {
            IsVisible = false;
            Content = new MultiPopupViewEx();
            // A tap on the content itself is taken here, so it does not reach the dismiss tap.
            Content.GestureRecognizers.Add(new TapGestureRecognizer());

            var dismissTap = new TapGestureRecognizer();
            dismissTap.Tapped += (sender, args) =>
            {
                if (IsLightDismissEnabled)
                {
                    IsOpen = false;
                }
            };
            GestureRecognizers.Add(dismissTap);
        }
    }
}
