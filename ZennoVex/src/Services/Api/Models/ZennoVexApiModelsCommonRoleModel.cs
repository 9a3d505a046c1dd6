/*
 * Role record with id, name and a removeIfUnselected flag, all nullable and filled by JSON key or
 * by the optional constructor arguments.
 */
using Newtonsoft.Json;

namespace ZennoVex.Services.Api.Models
{ 
    
		public class ZennoVexApiModelsCommonRoleModel
		{
			public ZennoVexApiModelsCommonRoleModel(){}
        		public ZennoVexApiModelsCommonRoleModel(long? id = default (long? ), string name = null, bool? removeIfUnselected = default (bool? ))
        		{
        		    Id = id;
        		    Name = name;
        		    RemoveIfUnselected = removeIfUnselected;
        		}
        		
		[JsonProperty(PropertyName = "id")]
		public long? Id { get; set; }
		
		
		[JsonProperty(PropertyName = "name")]
		public string Name { get; set; }
		
		
		[JsonProperty(PropertyName = "removeIfUnselected")]
		public bool? RemoveIfUnselected { get; set; }
		
		
		/// <summary>
		/// Not a constructor parameter, so LevelId stays null unless it is assigned afterwards or
		/// read from JSON.
		/// </summary>
		[JsonProperty(PropertyName = "levelId")]
		public long? LevelId { get; set; }
		
		}
}
