/*
 * Rebuilds the page's option controls from the view model each time the view model invokes its
 * update callback, which Initialize hooks up only when the binding context is a
 * CalendarOptionsViewModel. Each option becomes a drop-down fragment if it has fewer than 10
 * values, otherwise a panel fragment.
 */
using ZennoVex.Models.ElasticSearch;
using ZennoVex.ViewModels.Calendar.Options;
using Xamarin.Forms.Xaml;


namespace ZennoVex.Views.Calendar.Options
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CalendarOptionsPage
    {
        /// <summary>
        /// Null whenever the binding context is not a CalendarOptionsViewModel.
        /// </summary>
        public CalendarOptionsViewModel ViewModel => BindingContext as CalendarOptionsViewModel;

        public CalendarOptionsPage()
        {

            InitializeComponent();

        }

        public override void Initialize()
        {
            base.Initialize();

            if (ViewModel != null)
            {
                // Plain assignment replaces any callback already held.
                ViewModel.OnUpdateUI = OnUpdateUi;
            }
        }

        private void OnUpdateUi()
        {
             // Clearing first stops repeated updates from stacking duplicate fragments.
             AvailableOptionsLayout.Children.Clear();

             if (ViewModel.OptionsList == null) return;

             foreach (var option in ViewModel.OptionsList)
             {
                 // For example, 9 values gives a drop-down and 10 gives a panel.
                 if (option.Values.Count < 10)
                 {
                     var optionFragment = new TaskViews.Options.Fragments.DropDownOptionFragment();
                     // Only drop-down fragments receive the scroll view as their anchor.
                     optionFragment.ScrollAnchor = CalendarOptionsScrollView;
                     optionFragment.Source = option;
                     optionFragment.AutomationId = "CalendarOptions" + option.Title + "Id";
                     AvailableOptionsLayout.Children.Add(optionFragment);
                 }
                 else
                 {
                     var option2 = new TaskViews.Options.Fragments.PanelOptionFragment();
                     option2.Source = option;
                     option2.AutomationId = "CalendarOptions" + option.Title + "Id";
                     AvailableOptionsLayout.Children.Add(option2);
                 }
             }
        }
    }
}
