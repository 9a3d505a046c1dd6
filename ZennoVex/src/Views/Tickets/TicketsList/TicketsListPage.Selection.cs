/*
 * Hosts an SfListView as the page's content and clears the list's selection shortly after every
 * change, so no row stays selected. It also turns the menu back on when a back navigation involves
 * a details or popup page.
 */
using System;
using System.Threading.Tasks;
using Syncfusion.ListView.XForms;
using ZennoVex.Services.Navigation;
using ZennoVex.Services.Navigation.Attributes;
using ZennoVex.Views.BaseViews;
using Xamarin.Forms.Xaml;

namespace ZennoVex.Views.Tickets.TicketsList
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [Master]
    [Root(NavigationStack.NotDefined)]
    public partial class TicketsListPage : BasePage
    {
        #region -- Public properties --

        public new SfListView PageContent
        {
            // The `as` cast yields null when the base content is not an SfListView.
            get => base.PageContent as SfListView;
            set => base.PageContent = value;
        }
        
        #endregion
        
        #region -- Constructors --

        public TicketsListPage ()
        {
            InitializeComponent();
        }

        #endregion
        #region -- Overrides --
        
        /// <summary>
        /// Processes the OnSelectionChanged event of the ListView.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The ItemSelectionChangedEventArgs.</param>
        public async void ListView_OnSelectionChanged(object sender, ItemSelectionChangedEventArgs e)
        {
            // The selection is cleared after a short awaited delay rather than inside the event
            // itself. Being async void, the handler's exceptions cannot be awaited by whoever
            // raised the event.
            await Task.Delay(10);
            TicketsListPageListView.SelectedItem = null;
        }
        
            /// <summary>
        /// Processes the OnForceCloseMenu event from the base master detail page.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The StackNavigationEventArgs.</param>
        protected override void OnForceCloseMenu(object sender, StackNavigationEventArgs e)
        {
            // Only Back navigation is handled; any other navigation type leaves IsMenuAvailable
            // unchanged.
            switch (e.NavigationType)
            {
                case StackNavigationType.Back:
                    // A back navigation involving any other page type also leaves the menu state
                    // as it was.
                    if (e.PageType == PageType.Details || e.PageType == PageType.Popup)
                    {
                        IsMenuAvailable = true;
                    }

                    break;
            }
        }

        #endregion
    }
}
