/*
 * Creates and initializes a list view model on first Initialize, but only when no view model is
 * bound yet, then runs the base page initialization.
 */
using ZennoVex.Services.Navigation.Attributes;
using ZennoVex.Services.Navigation;
using ZennoVex.Views.BaseViews;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZennoVex.ViewModels.DeferredActions;

namespace ZennoVex.Views.DeferredActions
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [Master]
    [Root(NavigationStack.NotDefined)]
    public partial class DeferredActionsListPage : BasePage
    {
        /// <summary>
        /// Null when BindingContext is unset or holds another type, so Initialize treats either
        /// case as needing a new view model.
        /// </summary>
        public DeferredActionsListViewModel ViewModel => BindingContext as DeferredActionsListViewModel;

        public DeferredActionsListPage()
        {
            InitializeComponent();
        }

        public override void Initialize()
        {
            if (ViewModel == null)
            {
                BindingContext = new DeferredActionsListViewModel();
                // The binding is set first, so ViewModel is non-null here; both setup calls finish
                // before base.Initialize runs.
                ViewModel.Initialize(null);
                ViewModel.OnInitialized();
            }

            base.Initialize();
        }
    }
}
