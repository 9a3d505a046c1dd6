/*
 * Shows the task creation list, creating its view model on first initialization and letting the
 * view model call back to rebuild the page body. Each Initialize call re-registers that callback,
 * which sets the body to the content of either the recurring-task view or the plain task view,
 * depending on the selected tab.
 */
using ZennoVex.Services.Navigation.Attributes;
using ZennoVex.Services.Navigation;
using ZennoVex.ViewModels.Tasks.TaskCreationList;
using ZennoVex.Views.BaseViews;
using Xamarin.Forms.Xaml;
using ZennoVex.Views.Tasks.TaskCreationList.TaskItemViews;

namespace ZennoVex.Views.Tasks.TaskCreationList
{
    [Master]
    [Root(NavigationStack.NotDefined)]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TaskCreationListPage : BasePage
    {
        /// <summary>
        /// Null when the binding context is unset or of another type.
        /// </summary>
        public TaskCreationListViewModel ViewModel => BindingContext as TaskCreationListViewModel;

        public TaskCreationListPage()
        {    
            InitializeComponent();
        }

        public override void Initialize()
        {
            // A matching binding context set earlier is kept, so both view model initialization
            // calls are skipped.
            if (ViewModel == null)
            {
                BindingContext = new TaskCreationListViewModel();
                ViewModel.Initialize();
                ViewModel.OnInitialized();
            }

            ViewModel.OnInitTaskListUI = OnInitTaskListUi;

            base.Initialize();
        }

        void OnInitTaskListUi()
        {
            // Ignores callbacks that arrive after disposal or when there is no view model.
            if (IsDisposed || ViewModel == null)
            {
                return;
            }

            PageContent = null;

            if (ViewModel.IsRecurringTasksTabSelected)
            {
                // Only the new view's Content is kept as the page body.
                var taskListView = new CreationRecurringTaskView();
                PageContent = taskListView.Content;
            }
            else
            {
                var taskListView = new CreationTaskView();
                PageContent = taskListView.Content;
            }
        }

    }
}
