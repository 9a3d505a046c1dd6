/*
 * Constructs the task-creation page, whose layout comes from compiled XAML loaded in the
 * constructor.
 */
using CarouselView.FormsPlugin.Abstractions;
using ZennoVex.Resources;
using ZennoVex.ViewModels.BaseViewModels;
using ZennoVex.ViewModels.Tasks.CreateEdit;
using ZennoVex.Views.BaseViews;
using Xamarin.CommunityToolkit.UI.Views.Options;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZennoVex.Views.Tasks.CreateEdit
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CreateTaskPage : BasePage
    {
        public CreateTaskPage()
        {
            // Elements named in the XAML stay null until this call.
            InitializeComponent();
        }
    }
}
