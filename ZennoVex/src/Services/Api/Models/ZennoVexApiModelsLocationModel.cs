/*
 * Location record with id, names, parent link, level details and a removeIfUnselected flag.
 * ParentId lets a flat list of these be arranged into a hierarchy.
 */
using Newtonsoft.Json;

namespace ZennoVex.Services.Api.Models
{ 
    
		public class ZennoVexApiModelsLocationModel
		{
			public ZennoVexApiModelsLocationModel(){}
        		/// <summary>
        		/// All eight arguments are optional and map in order onto the properties below.
        		/// </summary>
        		public ZennoVexApiModelsLocationModel(long? id = default (long? ), string name = null, string shortName = null, long? parentId = default (long? ), bool? isLocation = default (bool? ), long? levelId = default (long? ), string levelName = null, bool? removeIfUnselected = default (bool? ))
        		{
        		    Id = id;
        		    Name = name;
        		    ShortName = shortName;
        		    ParentId = parentId;
        		    IsLocation = isLocation;
        		    LevelId = levelId;
        		    LevelName = levelName;
        		    RemoveIfUnselected = removeIfUnselected;
        		}
        		
		[JsonProperty(PropertyName = "id")]
		public long? Id { get; set; }
		
		
		[JsonProperty(PropertyName = "name")]
		public string Name { get; set; }
		
		
		[JsonProperty(PropertyName = "shortName")]
		public string ShortName { get; set; }
		
		
		/// <summary>
		/// Refers to another record's Id; null leaves the parent unknown, and nothing here checks
		/// that the referenced id exists.
		/// </summary>
		[JsonProperty(PropertyName = "parentId")]
		public long? ParentId { get; set; }
		
		
		/// <summary>
		/// Nullable, so a missing key gives null rather than false.
		/// </summary>
		[JsonProperty(PropertyName = "isLocation")]
		public bool? IsLocation { get; set; }
		
		
		[JsonProperty(PropertyName = "levelId")]
		public long? LevelId { get; set; }
		
		
		[JsonProperty(PropertyName = "levelName")]
		public string LevelName { get; set; }
		
		
		[JsonProperty(PropertyName = "removeIfUnselected")]
		public bool? RemoveIfUnselected { get; set; }
		
		}
}
