using Xamarin.Forms;

namespace ZennoVex.Controls.ViewCells
{
    /// <summary>
    /// A ViewCell whose view is handed in through ContentView by the code that builds it.
    /// </summary>
    public class BaseViewCell : ViewCell
    {
        public View ContentView
        {
            get => View;
            set => View = value;
        }
    }
}
