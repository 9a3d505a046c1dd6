/*
 * Code-behind for an ahead-of-time compiled XAML page that exposes its binding context as the
 * location-tree view model.
 */
namespace ZennoVex.Views.Tasks.CorporateTasks.CorporateTaskLocationTree
{
    using Xamarin.Forms.Xaml;
    using ZennoVex.ViewModels.Tasks.CorporateTasks.CorporateTaskLocationTree;
    using ZennoVex.Views.BaseViews;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CorporateTaskLocationTreePage : BasePage
    {
        #region Public Properties

        /// <summary>
        /// The as cast yields null when no binding context is set or it holds another type.
        /// </summary>
        public CorporateTaskLocationTreeViewModel ViewModel => this.BindingContext as CorporateTaskLocationTreeViewModel;

        #endregion

        #region Constructors

        public CorporateTaskLocationTreePage()
        {
            InitializeComponent();
        }

        #endregion
    }
}
