/*
 * Page that, in Initialize, binds itself to a new UserSelectorViewModel unless one is already
 * bound.
 */
using ZennoVex.Services.Navigation.Attributes;
using ZennoVex.ViewModels.Login.UserSelector;
using ZennoVex.Views.BaseViews;
using Xamarin.Forms.Xaml;

namespace ZennoVex.Views.Login.UserSelector
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [FullScreen]
    public partial class UserSelectorPage : BasePage
    {
        /// <summary>
        /// The as-cast yields null when BindingContext is unset or of another type.
        /// </summary>
        public UserSelectorViewModel ViewModel => BindingContext as UserSelectorViewModel;

        public UserSelectorPage()
        {
            InitializeComponent();
        }

        public override void Initialize()
        {
            base.Initialize();

            // A view model bound before Initialize is kept; any other context is replaced.
            if (ViewModel == null)
            {
                BindingContext = new UserSelectorViewModel();
            }
        }
    }
}
