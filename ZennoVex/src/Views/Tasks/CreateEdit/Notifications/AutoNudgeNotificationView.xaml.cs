/*
 * Gives the whole view one screen-reader name, made of the visible label's text followed by the
 * word for selected or not selected from the switch's state. The two property-changed handlers
 * rebuild that name when the switch toggles or the label's formatted text changes, so the name
 * follows the screen.
 */
using System.ComponentModel;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZennoVex.Resources;

namespace ZennoVex.Views.Tasks.CreateEdit.Notifications
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AutoNudgeNotificationView : ContentView
    {
        public AutoNudgeNotificationView()
        {
            InitializeComponent();
        }

        private void Switch_OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Every other property change is ignored, so the name is only rebuilt on a toggle.
            if (e.PropertyName == nameof(Switch.IsToggled))
            {
                SetAccessibilityText();
            }
        }

        private void Label_OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(Label.FormattedText))
            {
                SetAccessibilityText();
            }
        }

        private void SetAccessibilityText()
        {
            AutomationProperties.SetIsInAccessibleTree(this, true);
            // The name comes from whichever label is visible: txtEnabled's formatted text if it is
            // shown, otherwise txtDisabled's plain text.
            AutomationProperties.SetName(this,
                txtEnabled.IsVisible
                    ? $"{txtEnabled.FormattedText} {(Switch.IsToggled ? AppStrings.Selected : AppStrings.NotSelected)}"
                    : txtDisabled.Text + " " + (Switch.IsToggled ? AppStrings.Selected : AppStrings.NotSelected));
        }
    }
}
