/*
 * Prepares the corporate task detail page: it makes sure a CorporateTaskDetailViewModel is bound,
 * sets the subtask drop-down template, and registers InitDetailViews so the detail layouts run
 * their appearing steps when the view model reports data.
 */
using ZennoVex.Extensions;
using ZennoVex.ViewModels.Tasks.CorporateTasks.CorporateTaskDetail;
using Xamarin.Forms.Xaml;

namespace ZennoVex.Views.Tasks.CorporateTasks.CorporateTaskDetail
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CorporateTaskDetailPage
    {
        #region Properties
        /// <summary>
        /// Null when BindingContext holds no CorporateTaskDetailViewModel.
        /// </summary>
        public CorporateTaskDetailViewModel ViewModel => BindingContext as CorporateTaskDetailViewModel;
        #endregion

        #region C
        public CorporateTaskDetailPage() => InitializeComponent();
        #endregion

        #region Methods
        public override void Initialize()
        {
            // An already bound view model is kept and not replaced.
            if (ViewModel == null)
                BindingContext = new CorporateTaskDetailViewModel();

            CorporateTaskSubtaskDropDown.ItemTemplate = SubtaskItemTemplate;

            if (ViewModel != null)
                ViewModel.OnDataAvailable = InitDetailViews;

            base.Initialize();
        }

        async void InitDetailViews()
        {
            CorporateTaskDetailLayout.ViewAppearing();
            // Called only after the detail layout's ViewAppearing has returned.
            await CorporateTaskPanelsLayout.ViewAppearingDelay(100);
        }
        #endregion
    }
}
