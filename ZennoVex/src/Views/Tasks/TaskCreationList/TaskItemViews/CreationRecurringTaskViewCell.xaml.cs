/*
 * A list cell whose content comes entirely from its compiled XAML.
 */
using ZennoVex.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZennoVex.Views.Tasks.TaskCreationList.TaskItemViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CreationRecurringTaskViewCell : ViewCell
    {
        public CreationRecurringTaskViewCell()
        {
            // Without this call the XAML layout never loads.
            InitializeComponent();
        }
    }
}
