using Xamarin.Forms;

namespace ZennoVex.Templates.Views
{
    /// <summary>
    /// The picture above an empty list's message (no requirements, no attachments), drawn without
    /// the arrow that points at an add button.
    /// </summary>
    public class NoRequirementsWithoutArrowGraphics : ContentView
    {
        public NoRequirementsWithoutArrowGraphics()
        {
            Content = new Image
            {
                Source = "no_requirements.png",
                HorizontalOptions = LayoutOptions.Center,
                Margin = new Thickness(0, 16)
            };
        }
    }
}
