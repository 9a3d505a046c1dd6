/*
 * Code-behind for a compiled Xamarin.Forms page whose two click handlers move the calendar
 * declared in XAML one step backward or forward, and whose view model is read from the binding
 * context.
 */
using System;
using ZennoVex.Resources;
using ZennoVex.ViewModels.BaseViewModels;
using ZennoVex.ViewModels.StoreVisits.Complete;
using ZennoVex.Views.BaseViews;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZennoVex.Views.StoreVisits.Complete
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StoreVisitCompletePage : BasePage
    {
        /// <summary>
        /// The as-cast yields null when the binding context is unset or of another type.
        /// </summary>
        public StoreVisitCompleteViewModel ViewModel => BindingContext as StoreVisitCompleteViewModel;

        public StoreVisitCompletePage()
        {
            // Must run first, since it creates CompleteDateCalendar, which both handlers use.
            InitializeComponent();
        }

        void Left_OnClicked(object sender, EventArgs e)
        {
            CompleteDateCalendar.Backward();
        }

        void Right_OnClicked(object sender, EventArgs e)
        {
            CompleteDateCalendar.Forward();
        }
    }
}
