using Xamarin.Forms;

namespace ZennoVex.Controls.ViewCells
{
    /// <summary>
    /// ViewCell class for items in a *-Selector picker page
    /// </summary>
    public partial class SelectableViewCell: ViewCell
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public SelectableViewCell()
        {
            // Builds the cell's content from its XAML, so it must run before the cell is used or
            // the row has no children.
            InitializeComponent();
        }

        /// <summary>
        /// Called when the item gets tapped
        /// </summary>
        protected override void OnTapped()
        {
            // Throws if the resource is missing or not a Color; the highlight is never cleared
            // here.
            BackgroundColor = (Color)Application.Current.Resources["GrayLightestColor"];
        }
    }
}
