/*
 * Page code-behind that installs a default view model when none is bound, sizes the
 * description/photo scroll area on appearing, focuses the title editor, and on iOS scrolls that
 * area to its end once the description editor gains focus.
 */
using System;
using System.Threading.Tasks;
using ZennoVex.ViewModels.Tasks.CreateEdit.Subtask;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZennoVex.Views.Tasks.CreateEdit.Subtask
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CreateEditSubtaskPage
    {
        /// <summary>
        /// Null when BindingContext is unset or of another type, which Initialize uses to decide
        /// whether to install a fresh view model.
        /// </summary>
        public CreateEditSubtaskViewModel ViewModel => BindingContext as CreateEditSubtaskViewModel;

        #region Lifecycle
        public CreateEditSubtaskPage()
        {
            InitializeComponent();
        }
        #endregion

        #region Methods
        public override void Initialize()
        {
            base.Initialize();

            if (ViewModel == null)
            {
                BindingContext = new CreateEditSubtaskViewModel();
            }
        }
        #endregion

        #region Event Handlers
        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Fills the height from the area's top to the parent's bottom, e.g. parent 800 and Y
            // 200 give 600.
            DescriptionPhotoLayout.HeightRequest = MainLayoutSubtask.Height - DescriptionPhotoLayout.Y;

            TitleEditor?.Focus();
        }

        void HideKeyboard()
        {
            TitleEditor.Unfocus();
        }

        void DescriptionEditor_OnFocused(object sender, FocusEventArgs e)
        {
            if (Device.RuntimePlatform == Device.iOS)
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await Task.Delay(250);
                    // Targets content height minus visible height, clamped at 0 so short content
                    // never scrolls negatively, e.g. 900 - 600 scrolls to 300.
                    await DescriptionPhotoLayout.ScrollToAsync(0, Math.Max(0, DescriptionPhotoLayout.ContentSize.Height - DescriptionPhotoLayout.Height), true);
                });
            }
        }
        #endregion

    }
}
