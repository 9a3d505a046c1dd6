/*
 * Code-behind for a list cell whose layout comes from XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZennoVex.Views.Tasks.TaskCreationList.TaskItemViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CreationTaskViewCell : ViewCell
    {
        public CreationTaskViewCell()
        {
            // Builds the cell's content from that XAML; without this call the cell stays empty.
            InitializeComponent();
        }
    }
}
