/*
 * Page hooks: container bounds, a flag to ignore them, observable child elements, and appearing
 * and disappearing notifications.
 */
namespace ZennoVex.Droid.Utilities
{
    public interface IPageController
    {
        Xamarin.Forms.Rectangle ContainerArea { get; set; }

        bool IgnoresContainerArea { get; set; }

        /// <value>The internal children.</value>
        System.Collections.ObjectModel.ObservableCollection<Xamarin.Forms.Element> InternalChildren { get; }

        void SendAppearing();

        void SendDisappearing();
    }
}
