/*
 * Code-behind that loads a content view's layout from XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZennoVex.Views.Dashboard.Boards
{
    /// <summary>
    ///  Empty Tool View
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EmptyToolView : ContentView
    {
        public EmptyToolView()
        {
            // Creates the XAML-declared elements.
            InitializeComponent();
        }
    }
}
