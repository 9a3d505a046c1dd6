/*
 * Hosts a page that creates and initializes its own view model when none is bound, then hands that
 * view model a callback to rebuild the page body. Each rebuild clears the body and fills it with a
 * task view or a reporting-location task view, depending on which view-model flag is set; with
 * neither set, the body stays empty.
 */
using ZennoVex.Resources;
using ZennoVex.Services.Navigation;
using ZennoVex.Services.Navigation.Attributes;
using ZennoVex.ViewModels.TaskViews;
using ZennoVex.Views.BaseViews;
using ZennoVex.Views.Tasks.TaskList.TaskListViews;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZennoVex.Views.TaskViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [Master, Root(NavigationStack.NotDefined)]
    public partial class TaskViewsPage : BasePage
    {
        /// <summary>
        /// Null when the binding context is another type, so Initialize treats that the same as
        /// unbound.
        /// </summary>
        public new TaskViewsViewModel ViewModel => base.BindingContext as TaskViewsViewModel;

        public TaskViewsPage()
        {
            InitializeComponent();
        }

        public override void Initialize()
        {
            if (ViewModel == null)
            {
                this.BindingContext = new TaskViewsViewModel();
                ViewModel.Initialize(null);
                ViewModel.OnInitialized();
            }

            ViewModel.IsTitleVisible = true;
            // Each call replaces the previous callback.
            ViewModel.OnInitTaskListUI = OnInitTaskListUi;

            base.Initialize();
        }

        private void OnInitTaskListUi()
        {
            if (IsDisposed || ViewModel == null)
            {
                return;
            }
            // Cleared first so stale content is removed even when neither flag is set.
            PageContent = null;
            if (ViewModel.IsTaskShow)
            {
                var taskView = new TaskView();
                taskView.AddGrouping();
                this.PageContent = taskView.Content;
            }
            else if (ViewModel.IsReportingLocationTaskShow)
            {
                var taskList = new ReportingLocationTaskView();
                taskList.AddGrouping();
                this.PageContent = taskList.Content;
            }
        }
    }

}
