/*
 * Wraps a store visit calendar result for JSON, with the typed payload under "data" and a loosely
 * typed "additional" value. Json.NET creates it through the parameterless constructor and then
 * sets both properties by key.
 */
using Newtonsoft.Json;

namespace ZennoVex.Services.Api.Models
{ 
    
		public class ZennoVexApiInfrastructureCodeApiResponseZennoVexApiModelsStoreVisitsStoreVisitCalendarModel
		{
			public ZennoVexApiInfrastructureCodeApiResponseZennoVexApiModelsStoreVisitsStoreVisitCalendarModel(){}
        		public ZennoVexApiInfrastructureCodeApiResponseZennoVexApiModelsStoreVisitsStoreVisitCalendarModel(ZennoVexApiModelsStoreVisitsStoreVisitCalendarModel data = null, object additional = null)
        		{
        		    Data = data;
        		    Additional = additional;
        		}
        		
		[JsonProperty(PropertyName = "data")]
		public ZennoVexApiModelsStoreVisitsStoreVisitCalendarModel Data { get; set; }
		
		
		/// <summary>
		/// Declared as object, so Json.NET turns a nested JSON object or array here into a JToken
		/// rather than a typed model.
		/// </summary>
		[JsonProperty(PropertyName = "additional")]
		public object Additional { get; set; }
		
		}
}
