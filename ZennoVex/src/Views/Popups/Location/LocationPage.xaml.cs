/*
 * Code-behind for a location popup page. Initialize hands the view model two callbacks that scale
 * the remove bubble in or out. When the location layout resizes, the scroll view switches between
 * 40 and 64 high and scrolls to its bottom. A tapped item moves the bubble below it, and list
 * selection is always cleared.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZennoVex.Resources;
using ZennoVex.Controls.ScaledCachedImage;
using ZennoVex.ViewModels.Popups.Location;
using ZennoVex.ViewModels.BaseViewModels;
using ZennoVex.Views.BaseViews;

namespace ZennoVex.Views.Popups.Location
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LocationPopupPage : BasePage
    {
        public LocationPopupViewModel ViewModel => BindingContext as LocationPopupViewModel;

        public LocationPopupPage()
        {
            InitializeComponent();
        }

        public override void Initialize()
        {
            // ViewModel is a cast of BindingContext, so the binding context must be a
            // LocationPopupViewModel before this runs or the assignments throw.
            base.Initialize();
            ViewModel.OnShowLocationRemovePopup = ShowLocationRemovePopup;
            ViewModel.OnHideLocationRemovePopup = HideLocationRemovePopup;
        }

        private async Task ShowLocationRemovePopup()
        {
            await LocationRemoveBubbleLayout.ScaleTo(1, 250, Easing.SpringOut);
        }

        private async Task HideLocationRemovePopup()
        {
            await LocationRemoveBubbleLayout.ScaleTo(0, 250, Easing.SpringIn);
        }

        private void LocationLayout_OnSizeChanged(object sender, EventArgs e)
        {
            // Layouts taller than 64 get the 64-high scroll view; others get 40.
            if (LocationLayout.Height > 64)
            {
                LocationScroll.MinimumHeightRequest = 64;
                LocationScroll.HeightRequest = 64;
            }
            else
            {
                LocationScroll.MinimumHeightRequest = 40;
                LocationScroll.HeightRequest = 40;
            }

            if (LocationLayout.Height > 64)
            {
                // Scrolls to the bottom: content 100 high in a 64-high view gives offset 36,
                // clamped at 0.
                var scrollValue = Math.Max(LocationScroll.ContentSize.Height, LocationScroll.Content.Height)
                    - Math.Max(LocationScroll.Height, LocationScroll.HeightRequest);

                LocationScroll.ScrollToAsync(0, Math.Max(scrollValue, 0), true);
            }
            else
            {
                LocationScroll.ScrollToAsync(0, 0, true);
            }
        }

        private void LocationLayout_OnItemTapped(object sender, ItemTappedEventArgs e)
        {
            // The tapped element is read from Group; anything that is not a View is ignored.
            if (!(e.Group is View frame))
                return;

            // Centres the bubble under the tapped view, e.g. X 10, width 80, bubble 40, padding 8
            // gives 38.
            double newX = frame.X + (frame.Width / 2) - (LocationRemoveBubble.WidthRequest / 2) + LocationScrollLayout.Padding.Left;
            // Subtracting ScrollY keeps the bubble beside the visible item after scrolling.
            double newY = frame.Y + frame.Height - LocationScroll.ScrollY + LocationScrollLayout.Padding.Top;

            LocationRemoveBubbleLayout.TranslationX = Math.Max(0, newX);
            LocationRemoveBubbleLayout.TranslationY = Math.Max(0, newY);
        }

        private void ListView_OnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            (sender as ListView).SelectedItem = null;
        }
    }
}
