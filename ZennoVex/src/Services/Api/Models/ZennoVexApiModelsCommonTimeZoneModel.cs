/*
 * Time zone entry keyed by a string Id rather than a number, with a display name; both map to JSON
 * by the keys shown.
 */
using Newtonsoft.Json;

namespace ZennoVex.Services.Api.Models
{ 
    
		public class ZennoVexApiModelsCommonTimeZoneModel
		{
			public ZennoVexApiModelsCommonTimeZoneModel(){}
        		public ZennoVexApiModelsCommonTimeZoneModel(string id = null, string displayName = null)
        		{
        		    Id = id;
        		    DisplayName = displayName;
        		}
        		
		[JsonProperty(PropertyName = "id")]
		public string Id { get; set; }
		
		
		[JsonProperty(PropertyName = "displayName")]
		public string DisplayName { get; set; }
		
		}
}
