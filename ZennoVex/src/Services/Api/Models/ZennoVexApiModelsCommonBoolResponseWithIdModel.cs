/*
 * Carries an id and a success flag. Both are nullable, so a key missing from the JSON leaves null
 * rather than 0 or false, and callers can tell "absent" from "false".
 */
using Newtonsoft.Json;

namespace ZennoVex.Services.Api.Models
{ 
    
		public class ZennoVexApiModelsCommonBoolResponseWithIdModel
		{
			public ZennoVexApiModelsCommonBoolResponseWithIdModel(){}
        		public ZennoVexApiModelsCommonBoolResponseWithIdModel(long? id = default (long? ), bool? success = default (bool? ))
        		{
        		    Id = id;
        		    Success = success;
        		}
        		
		[JsonProperty(PropertyName = "id")]
		public long? Id { get; set; }
		
		
		[JsonProperty(PropertyName = "success")]
		public bool? Success { get; set; }
		
		}
}
