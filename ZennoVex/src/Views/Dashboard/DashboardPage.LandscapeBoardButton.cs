/*
 * Builds the item template for the dashboard's landscape board list. Each item becomes a round,
 * transparent button bound to its board item. Its icon switches from the deactivated to the
 * activated image while the item's IsActivated is true, and clicks go to
 * NavigationButton_OnClicked.
 */
using Xamarin.Forms;
using ZennoVex.Controls.ButtonRoundControl;
using ZennoVex.Resources;

namespace ZennoVex.Views.Dashboard
{
    public partial class DashboardPage
    {
        private DataTemplate CreateLandscapeBoardButtonTemplate()
        {
            return new DataTemplate(() =>
            {
                // CornerRadius 21 is half the 42 height, so the ends are fully rounded.
                var button = new ButtonRound
                {
                    AutomationId = AutomationIds.DashboardLandscapeBoardListItemButtonId,
                    HeightRequest = 42,
                    CornerRadius = 21,
                    BackgroundColor = Color.Transparent,
                    Padding = new Thickness(0)
                };

                button.SetBinding(AutomationProperties.NameProperty, "BoardName");
                button.SetBinding(Button.ImageSourceProperty, "DeactivatedIcon");
                // "." binds the whole list item, so the parameter is the board item itself.
                button.SetBinding(Button.CommandParameterProperty, ".");

                button.Clicked += NavigationButton_OnClicked;

                var activatedTrigger = new DataTrigger(typeof(ButtonRound))
                {
                    Binding = new Binding("IsActivated"),
                    Value = "True"
                };

                // While the trigger holds, this setter overrides the DeactivatedIcon binding,
                // which applies again once IsActivated stops matching.
                activatedTrigger.Setters.Add(new Setter
                {
                    Property = Button.ImageSourceProperty,
                    Value = new Binding("ActivatedIcon")
                });

                button.Triggers.Add(activatedTrigger);

                return button;
            });
        }
    }
}
