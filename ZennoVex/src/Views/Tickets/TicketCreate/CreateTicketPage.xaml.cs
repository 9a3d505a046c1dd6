/*
 * Hosts the ticket creation form and ties it to a CreateTicketViewModel. Initialize supplies a
 * view model when none is bound and arms a one-shot flag, and the next OnAppearing uses that flag
 * to focus the title editor. Each appearance also hands the view model a callback that unfocuses
 * both editors, and tapping a priority forwards the choice to the view model and closes the
 * popover.
 */
using System.Diagnostics.CodeAnalysis;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZennoVex.Controls.PhotoCarouselView;
using ZennoVex.ViewModels.Tickets.TicketCreate;
using ZennoVex.Views.BaseViews;

namespace ZennoVex.Views.Tickets.TicketCreate
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CreateTicketPage : BasePage
    {
        /// <summary>
        /// Set by Initialize and cleared on the next appearance, so the title gets focus only once
        /// per Initialize.
        /// </summary>
        private bool firstTime = false;

        /// <summary>
        /// Null whenever BindingContext is not a CreateTicketViewModel.
        /// </summary>
        public CreateTicketViewModel ViewModel => BindingContext as CreateTicketViewModel;

        public CreateTicketPage()
        {
            InitializeComponent();

            // Each carousel item is built with a reference to this page.
            PhotoCarouselView.ItemTemplate = new DataTemplate(() => new CarouselImageView(this));
        }

        public override void Initialize()
        {
            base.Initialize();

            // Moves the popover up by the bar's requested height, not its measured height.
            ActionPopover.TranslationY = -BarView.HeightRequest;

            // A view model that is already bound is kept; a new one is created only when none is
            // present.
            if (ViewModel == null)
            {
                BindingContext = new CreateTicketViewModel();
            }

            firstTime = true;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            if (ViewModel != null)
            {
                // Assigned again on every appearance, replacing the previous callback.
                ViewModel.OnHideKeyboard = () =>
                {
                    HideKeyboard();
                };
            }

            if (firstTime == true)
            {
                TitleEditor?.Focus();
                firstTime = false;
            }
        }

        private void PriorityPopoverList_OnItemTapped(object sender, ItemTappedEventArgs e)
        {
            // Taps on items of any other type are ignored and leave the popover open.
            if (e.Item is ViewModels.Popups.Selectors.DataProvider.Tickets.TicketPriorityVM item)
            {
                ViewModel.SelectPriority(item);
                ActionPopover.Hide();
            }
        }

        private void HideKeyboard()
        {
            TitleEditor.Unfocus();
            DescriptionEditor.Unfocus();
        }
    }
}
