/*
 * Models push-registration bodies: the base sends provider type and registration token, and the
 * primary-location request inherits both and adds "locationId".
 */
namespace ZennoVex.Services.Api.Models.Notifications
{
    using Newtonsoft.Json;

    public class PushNotificationPrimaryLocationRequest : PushNotificationRegistrationDto
    {
        [JsonProperty(PropertyName = "locationId")]
        public string LocationId { get; set; }
    }

    public class PushNotificationRegistrationDto
    {
        /// <summary>
        /// Pushed Provider Type
        /// </summary>
        [JsonProperty(PropertyName = "providerType")]
        public string ProviderType { get; set; }
        /// <summary>
        /// Registration token for Pusher
        /// </summary>
        [JsonProperty(PropertyName = "registrationToken")]
        public string RegistrationToken { get; set; }
        

    }
}
