/*
 * Code-behind for a Xamarin.Forms page that forwards taps on its subtask and attachment lists to
 * view-model commands, passing the tapped item as the command parameter.
 */
using ZennoVex.ViewModels.Export;
using ZennoVex.Views.BaseViews;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZennoVex.Views.Export
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ExportOptionsPage : BasePage
    {
        /// <summary>
        /// Null unless BindingContext is an ExportOptionsViewModel, in which case both tap handlers
        /// do nothing.
        /// </summary>
        public ExportOptionsViewModel ViewModel => BindingContext as ExportOptionsViewModel;
        public ExportOptionsPage()
        {
            InitializeComponent();
        }

        void Subtasks_OnItemTapped(object sender, ItemTappedEventArgs e)
        {
            ViewModel?.GetSubtaskContentCommand.Execute(e.Item);
        }

        void Attachments_OnItemTapped(object sender, ItemTappedEventArgs e)
        {
            ViewModel?.GetAttachmentCommand.Execute(e.Item);
        }
    }
}
