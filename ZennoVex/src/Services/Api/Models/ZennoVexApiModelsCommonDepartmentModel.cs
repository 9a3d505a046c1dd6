/*
 * Department record with two identifiers, a string OrId and a numeric Id, plus a name. The
 * constructor takes them in that order, all optional.
 */
using Newtonsoft.Json;

namespace ZennoVex.Services.Api.Models
{ 
    
		public class ZennoVexApiModelsCommonDepartmentModel
		{
			public ZennoVexApiModelsCommonDepartmentModel(){}
        		public ZennoVexApiModelsCommonDepartmentModel(string orId = null, long? id = default (long? ), string name = null)
        		{
        		    OrId = orId;
        		    Id = id;
        		    Name = name;
        		}
        		
		[JsonProperty(PropertyName = "orId")]
		public string OrId { get; set; }
		
		
		[JsonProperty(PropertyName = "id")]
		public long? Id { get; set; }
		
		
		[JsonProperty(PropertyName = "name")]
		public string Name { get; set; }
		
		}
}
