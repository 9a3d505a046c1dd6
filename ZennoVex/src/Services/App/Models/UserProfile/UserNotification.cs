/*
 * One notification subscription of the user, tying an event, entity, recipient and category to a
 * location, with the channels it is delivered on. NotificationType and NotificationRecipientType
 * drive the filters in AppSettings.
 */
using System.Collections.Generic;
using System.Linq;

namespace ZennoVex.Services.App.Models.UserProfile
{
    public class UserNotification
    {
        public long Id { get; set; }
        public long LocationId { get; set; }
        public string LocationName { get; set; }
        public long EventId { get; set; }
        public string EventName { get; set; }
        public string EventDescription { get; set; }
        public long EntityId { get; set; }
        public string EntityName { get; set; }
        public string EntityDescription { get; set; }
        public long RecipientId { get; set; }
        public string RecipientName { get; set; }
        public string RecipientDescription { get; set; }
        public long CategoryId { get; set; }
        public string СategoryName { get; set; }
        public string СategoryDescription { get; set; }
        public IList<NotificationChannel> Channels { get; set; }

        public NotificationType NotificationType { get; set; }
        public NotificationRecipientType NotificationRecipientType { get; set; }
        /// <summary>
        /// True when any channel is enabled. A null channel list gives false, and null entries are
        /// skipped, so a subscription with no channels never passes AppSettings' filters.
        /// </summary>
        public bool IsEnable => Channels?.Any(channel => channel?.Enabled ?? false) ?? false;   
    }

    /// <summary>
    /// A delivery channel of a notification. Its Enabled flag feeds IsEnable.
    /// </summary>
    public class NotificationChannel
    {
        public bool Enabled { get; set; }
        public long Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public NotificationDestinationType ChannelType { get; set; }
    }
}
