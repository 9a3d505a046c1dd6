/*
 * Code-behind for a compiled XAML page that shows validation task details and fills its subtasks
 * layout with items built from a code-defined template.
 */
using ZennoVex.Helpers;
using ZennoVex.Views.BaseViews;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZennoVex.ViewModels.Tasks.ValidationTask.ValidationTaskDetails;
using ZennoVex.Converters;

namespace ZennoVex.Views.Tasks.ValidationTask.ValidationTaskDetails
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ValidationTaskDetailsPage : BasePage
    {
        /// <summary>
        /// Yields null whenever BindingContext is unset or of another type.
        /// </summary>
        public ValidationTaskDetailsViewModel ViewModel => BindingContext as ValidationTaskDetailsViewModel;

        public ValidationTaskDetailsPage()
        {
            InitializeComponent();
            // Must follow InitializeComponent, which assigns the SubtasksLayout field.
            BindableLayout.SetItemTemplate(SubtasksLayout, CreateSubtaskTitleTemplate());
        }
    }
}
