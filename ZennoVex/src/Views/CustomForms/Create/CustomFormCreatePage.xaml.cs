/*
 * Code-behind for a form-building page. Initialize makes sure a view model exists and gives it a
 * callback that scrolls to the bottom. Panel cross taps remove the tapped field through the view
 * model. The round button saves the question only while one of the three question entries has
 * focus.
 */
using System;
using ZennoVex.ViewModels.CustomForms.Create;
using ZennoVex.Views.BaseViews;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZennoVex.Models.CustomForms.Fields;
using ZennoVex.Templates.Panels;

namespace ZennoVex.Views.CustomForms.Create {    
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CustomFormCreatePage : BasePage {
        /// <summary>
        /// Null when BindingContext holds another type; Initialize depends on this to create its
        /// own view model.
        /// </summary>
        public CustomFormCreateViewModel ViewModel => BindingContext as CustomFormCreateViewModel;

        public CustomFormCreatePage() {
            InitializeComponent();
        }

        public override void Initialize() {
            base.Initialize();
            if (ViewModel == null)
                BindingContext = new CustomFormCreateViewModel();
            ViewModel.OnBottomScroll = OnBottomScroll;
        }

        void OnBottomScroll()
        {
            HideKeyboard();
            // Scroll offset is content height minus viewport height, e.g. 1200 − 800 = 400;
            // shorter content gives a negative value, clamped to 0 below.
            var height = Math.Max(ScrollLayout.ContentSize.Height, ScrollLayout.Content.Height) -
                         Math.Max(ScrollLayout.Height, ScrollLayout.HeightRequest);
            ScrollLayout.ScrollToAsync(0, Math.Max(height, 0), false);
        }
        
        async void IconHeaderDescriptionPanel_OnCrossTapped(object sender, PanelTappedEventArgs e) {
            // Taps whose context is not a field view model are ignored.
            if (e.Context is BaseFieldVm fieldVm)
                await ViewModel.RemoveField(fieldVm);
        }

        void ScrollLayout_OnScrolled(object sender, ScrolledEventArgs e) {
        }

        void HideKeyboard() {
            QuestionTitleEntry.Unfocus();
            QuestionDefaultValueEntry.Unfocus();
            QuestionDefaultNumberValueEntry.Unfocus();
        }

        void ButtonRound_OnHitEvent(object sender, EventArgs e) {
            // With no entry focused, the tap does nothing.
            if (QuestionTitleEntry.IsFocused || QuestionDefaultValueEntry.IsFocused || QuestionDefaultNumberValueEntry.IsFocused) {
                HideKeyboard();
                ViewModel.SaveQuestionCommand.Execute(null);
            }
        }
    }
}
