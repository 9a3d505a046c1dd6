/*
 * Holds a push provider type and a registration token as plain strings under the keys shown; both
 * constructor arguments default to null.
 */
using Newtonsoft.Json;

namespace ZennoVex.Services.Api.Models
{ 
    
		public class ZennoVexApiModelsMobilePushNotificationsMobilePushRegistrationModel
		{
			public ZennoVexApiModelsMobilePushNotificationsMobilePushRegistrationModel(){}
        		public ZennoVexApiModelsMobilePushNotificationsMobilePushRegistrationModel(string providerType = null, string registrationToken = null)
        		{
        		    ProviderType = providerType;
        		    RegistrationToken = registrationToken;
        		}
        		
		[JsonProperty(PropertyName = "providerType")]
		public string ProviderType { get; set; }
		
		
		/// <summary>
		/// Kept as an unvalidated string; an empty or null token passes through as is.
		/// </summary>
		[JsonProperty(PropertyName = "registrationToken")]
		public string RegistrationToken { get; set; }
		
		}
}
