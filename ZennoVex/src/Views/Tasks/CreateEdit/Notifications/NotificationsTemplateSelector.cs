/*
 * Picks which view renders each notification item in a templated list: auto-nudge view models get
 * the auto-nudge view, and user notification view models get the plain view.
 */
using Xamarin.Forms;
using ZennoVex.Models.Common;

namespace ZennoVex.Views.Tasks.CreateEdit.Notifications
{
    public class NotificationsTemplateSelector : DataTemplateSelector
    {
        private readonly DataTemplate _simpleNotification;
        private readonly DataTemplate _autoNudgeNotification;

        public NotificationsTemplateSelector()
        {
            // Retain instances!
            _simpleNotification = new DataTemplate(typeof(NotificationView));
            _autoNudgeNotification = new DataTemplate(typeof(AutoNudgeNotificationView));
        }
        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            // This test comes first, so an item matching both types gets the auto-nudge view.
            if (item is AutoNudgeNotificationVm)
                return _autoNudgeNotification;
            if (item is UserNotificationVm)
                return _simpleNotification;
            // Any other item type gets no template.
            return null;
        }
    }
}
