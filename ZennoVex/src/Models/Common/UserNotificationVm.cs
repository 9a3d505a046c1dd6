/*
 * Base for a notification setting row. It tracks whether the row is selected and whether its
 * settings are deactivated, each raising a change notice, and carries a notification type.
 */
using ZennoVex.Resources;

namespace ZennoVex.Models.Common
{
    public class UserNotificationVm : BaseVm
    {  
        public UserNotificationVm()
        {
        }

        private bool _isSettingsDeactivated;
        public bool IsSettingsDeactivated
        {
            get => _isSettingsDeactivated;
            set
            {
                _isSettingsDeactivated = value;
                OnPropertyChanged(nameof(IsSettingsDeactivated));
            }
        }
        /// <summary>
        /// Auto-property, so changes made after binding are not announced.
        /// </summary>
        public NotificationTypeVm NotificationType { get; set; }

        private bool _isSelected;

        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                _isSelected = value;
                OnPropertyChanged(nameof(IsSelected));
            } 
        }
    }
}
