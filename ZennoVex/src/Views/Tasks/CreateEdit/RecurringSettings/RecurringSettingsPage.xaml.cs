/*
 * Code-behind for a compiled XAML page that reads its view model from the binding context and, on
 * each item tap, moves a popup's anchor to the layout's selected view.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZennoVex.ViewModels.Tasks.CreateEdit.RecurringSettings;
using ZennoVex.Views.BaseViews;

namespace ZennoVex.Views.Tasks.CreateEdit.RecurringSettings
{
    /// <summary>
    /// Page which represents recurring settings for creating and editing task page.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RecurringSettingsPage : BasePage
    {
        #region -- Public properties --

        /// <summary>
        /// Yields null if the binding context is unset or another type, because of the as cast.
        /// </summary>
        public RecurringSettingsViewModel ViewModel { get { return BindingContext as RecurringSettingsViewModel; } }

        #endregion

        #region -- Constructor --

        public RecurringSettingsPage()
        {
            InitializeComponent();
        }

        #endregion

        void OccuringPanel_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            OccuringRemovePopup.AnchorView = FrequencyOccurringLayout.SelectedView;
        }
    }
}
