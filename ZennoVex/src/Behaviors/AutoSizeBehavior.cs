/*
 * Sizes an SfListView to its content: whenever a row appears or disappears, the list's
 * HeightRequest becomes 60 units per item in ItemsSource, capped at half the screen height.
 * OnAttachedTo subscribes to both events and stores the list in _ListView, which UpdateHeight and
 * SetHeight read. OnDetachingFrom unsubscribes and clears it.
 */
using System.Collections;

using Syncfusion.ListView.XForms;

using Xamarin.Forms;

using Xamarin.Essentials;
using CarouselView.FormsPlugin.Abstractions;

namespace ZennoVex.Behaviors
{
    public class AutoSizeBehavior : Behavior<SfListView>
    {
        private SfListView _ListView;

        protected override void OnAttachedTo(SfListView bindable)
        {
            bindable.ItemAppearing += AppearanceChanged;
            bindable.ItemDisappearing += AppearanceChanged;

            _ListView = bindable;
        }

        private void AppearanceChanged(object sender, ItemAppearingEventArgs e)
        {
            UpdateHeight(e.ItemData);
        }

        protected override void OnDetachingFrom(SfListView bindable)
        {
            bindable.ItemAppearing -= AppearanceChanged;
            bindable.ItemDisappearing -= AppearanceChanged;

            _ListView = null;
        }

        private void AppearanceChanged(object sender, ItemDisappearingEventArgs e)
        {
            UpdateHeight(e.ItemData);
        }

        private void UpdateHeight(object item)
        {
            if (item is null)
            {
                return;
            }

            var itemHeight = 60d;
            var proposedHeight = itemHeight * _ListView.ItemsSource.GetCount();

            SetHeight(proposedHeight);
        }

        void SetHeight(double height)
        {
            // Raw pixel height divided by density gives device-independent units. A 2400-pixel
            // screen at density 3 yields 800, so the cap is 400, and 10 items (600) are clamped to
            // it.
            var maxHeight = DeviceDisplay.MainDisplayInfo.Height / DeviceDisplay.MainDisplayInfo.Density;

            _ListView.HeightRequest = System.Math.Min(height, maxHeight / 2);
        }
    }
}
