using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZennoVex.Views.Dashboard.Boards
{
    /// <summary>
    /// Empty Task View
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EmptyTaskView : ContentView
    {
        #region  Constructor

        /// <summary>
        /// Initialize Constructor
        /// </summary>
        public EmptyTaskView()
        {
            // Builds the compiled XAML, whose outer layout fills the whole area in white while the
            // image and label stay centred; the text style must resolve from resources.
            InitializeComponent();
        }

        #endregion
    }
}
