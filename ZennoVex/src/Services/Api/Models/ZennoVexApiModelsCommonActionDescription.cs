/*
 * Holds a URL and a method string under the keys "url" and "method"; both constructor arguments
 * default to null.
 */
using Newtonsoft.Json;

namespace ZennoVex.Services.Api.Models
{ 
    
		public class ZennoVexApiModelsCommonActionDescription
		{
			public ZennoVexApiModelsCommonActionDescription(){}
        		public ZennoVexApiModelsCommonActionDescription(string url = null, string method = null)
        		{
        		    Url = url;
        		    Method = method;
        		}
        		
		[JsonProperty(PropertyName = "url")]
		public string Url { get; set; }
		
		
		[JsonProperty(PropertyName = "method")]
		public string Method { get; set; }
		
		}
}
