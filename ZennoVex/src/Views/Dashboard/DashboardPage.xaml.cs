/*
 * Hosts the dashboard: a board strip, a floating popup menu and a detail area whose content is
 * chosen by flags on the view model. Initialize creates the view model if none is bound, then
 * hands it the subtasks popup and the OnInitTaskListUi callback so the view model can ask the page
 * to rebuild the detail area. Size changes and taps both call UpdatePopupMenu, which sizes and
 * anchors the popup from the current board height. Orientation changes reapply the floating view's
 * horizontal offset.
 */
using System;
using System.Runtime.CompilerServices;
using ZennoVex.Controls.ButtonRoundControl;
using ZennoVex.Controls.Popovers;
using ZennoVex.Services.Navigation;
using ZennoVex.Services.Navigation.Attributes;
using ZennoVex.Services.Utilities.Device;
using ZennoVex.ViewModels.Dashboard;
using ZennoVex.ViewModels.Dashboard.Boards;
using ZennoVex.Views.BaseViews;
using ZennoVex.Views.Dashboard.Boards;
using ZennoVex.Views.Tasks.TaskList;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZennoVex.Views.Tasks.TaskList.TaskListViews;

namespace ZennoVex.Views.Dashboard
{
    [Master]
    [Root(NavigationStack.NotDefined)]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DashboardPage : BasePage
    {
        /// <summary>
        /// Null whenever BindingContext is not a DashboardViewModel, so callers below guard against
        /// null.
        /// </summary>
        public DashboardViewModel ViewModel => BindingContext as DashboardViewModel;

        public DashboardPage()
        {
            InitializeComponent();
        }

        public override void Initialize()
        {
            // Only creates and initializes a view model when none is bound; an existing one is
            // reused as is, but the popup and callback are still reassigned every time.
            if (ViewModel == null)
            {
                BindingContext = new DashboardViewModel();
                ViewModel.Initialize(null);
                ViewModel.OnInitialized();
            }

            //assign action to View Model
            ViewModel.SubtaskPopup = subtasksDashboardPopup;
            ViewModel.OnInitTaskListUI = OnInitTaskListUi;
            // The same offset rule runs again in PageOrientationChanged so it stays correct after
            // rotation.
            FloatContentView.TranslationX = DeviceService.IsLandscapePhoneMode ? -76 : -16;
            base.Initialize();
        }

        private void NavigationButton_OnClicked(object sender, EventArgs e)
        {
            if (sender is ButtonRound buttonRound)
            {
                // CommandParameter becomes null if it is not a BaseBoardViewModel, and that null
                // is passed on as is.
                ViewModel?.NavigateToBoard(buttonRound.CommandParameter as BaseBoardViewModel);
            }
        }

        private void BoardView_OnSizeChanged(object sender, EventArgs e)
        {
            UpdatePopupMenu();
        }

        /// <summary>
        /// Returns without changes while the active board has no height yet. For example, a 500
        /// board in a 900 grid gives Overlapping 400 and MaxHeight 900 − 100 − 26 = 774.
        /// </summary>
        private void UpdatePopupMenu()
        {
            if (ViewModel==null)
            {
                return;
            }

            var boardHeight = (double)0;

            if (!ViewModel.IsLandscapePhoneMode)
            {
                if (BoardView.Height > 0)
                {
                    boardHeight = BoardView.Height;
                    PopupMenu.Overlapping = boardHeight * 0.8;
                }
            }
            else
            {
                if (BoardViewLandscapePhone.Height > 0)
                {
                    boardHeight = BoardViewLandscapePhone.Height;
                    // In landscape phone mode the overlap is a fixed 4, whatever the board height.
                    PopupMenu.Overlapping = 4;
                }
            }

            if (boardHeight>0)
            {
                PopupMenu.MaxHeight = MainGrid.Height - boardHeight * 0.2 - 26;

                if (!ViewModel.IsLandscapePhoneMode)
                {
                    PopupMenu.AnchorView = BoardView;
                }
                else
                {
                    PopupMenu.AnchorView = TitlePhoneLandscape;
                }
            }
        }

        private void TapGestureRecognizer_OnTapped(object sender, EventArgs e)
        {
            UpdatePopupMenu();
        }

        private void OnInitTaskListUi()
        {
            // The callback can fire after the page is disposed or before the detail view exists.
            if (DetailContentView == null || IsDisposed || ViewModel == null)
            {
                return;
            }

            //Dispose task binding
            if (DetailContentView.Content != null)
            {
                // Clears the old view's binding context before it is dropped, so it stops
                // following the view model.
                DetailContentView.Content.BindingContext = null;
            }

            DetailContentView.Content = null;

            // Checks run in order, so IsTaskShow wins over the tool and knowledge-base flags, and
            // department wins over reporting location. If no flag is set, the detail area stays
            // empty.
            if (ViewModel.IsTaskShow)
            {
                if (ViewModel.IsDepartmentView)
                {
                    var view = new DepartmentView();
                    // Each new view is built only for its Content, which is moved into this page's
                    // detail area.
                    DetailContentView.Content = view.Content;
                }
                else if (ViewModel.IsReportingLocationShow)
                {
                    var locationView = new ReportingLocationTaskView();
                    DetailContentView.Content = locationView.Content;
                }
                else
                {
                    var taskView = new TaskView();
                    DetailContentView.Content = taskView.Content;
                }
            }
            else if (ViewModel.IsToolListShow)
            {
                var toolView = new ToolView();
                DetailContentView.Content = toolView.Content;
            }
            else if (ViewModel.IsToolCategoryShow)
            {
                var toolCategoryView = new ToolCategoryView();
                DetailContentView.Content = toolCategoryView.Content;
            }
            else if (ViewModel.IsKbBoardActive)
            {
                var kbView = new KbView();
                DetailContentView.Content = kbView.Content;
            }
        }

        public override void PageOrientationChanged()
        {
            base.PageOrientationChanged();
            FloatContentView.TranslationX = DeviceService.IsLandscapePhoneMode ? -76 : -16;
        }
    }
}
