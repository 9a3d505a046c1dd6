/*
 * Pairs a pre-distributed task model under "data" with an untyped "additional" value, in the same
 * response envelope shape as the other wrapper classes.
 */
using Newtonsoft.Json;

namespace ZennoVex.Services.Api.Models
{ 
    
		public class ZennoVexApiInfrastructureCodeApiResponseZennoVexApiModelsTasksPreDistributedTaskModel
		{
			public ZennoVexApiInfrastructureCodeApiResponseZennoVexApiModelsTasksPreDistributedTaskModel(){}
        		/// <summary>
        		/// Both parameters default to null, so a property whose argument is left out stays
        		/// unset.
        		/// </summary>
        		public ZennoVexApiInfrastructureCodeApiResponseZennoVexApiModelsTasksPreDistributedTaskModel(ZennoVexApiModelsTasksPreDistributedTaskModel data = null, object additional = null)
        		{
        		    Data = data;
        		    Additional = additional;
        		}
        		
		[JsonProperty(PropertyName = "data")]
		public ZennoVexApiModelsTasksPreDistributedTaskModel Data { get; set; }
		
		
		[JsonProperty(PropertyName = "additional")]
		public object Additional { get; set; }
		
		}
}
