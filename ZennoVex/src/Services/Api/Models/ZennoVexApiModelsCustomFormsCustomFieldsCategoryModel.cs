/*
 * Category that groups custom fields, with id, name, deleted and disabled flags, creation and
 * update times and a field count. All are nullable and optional in the constructor.
 */
using Newtonsoft.Json;

namespace ZennoVex.Services.Api.Models
{ 
    
		public class ZennoVexApiModelsCustomFormsCustomFieldsCategoryModel
		{
			public ZennoVexApiModelsCustomFormsCustomFieldsCategoryModel(){}
        		/// <summary>
        		/// The arguments map in order onto the seven properties; any that are omitted stay
        		/// null.
        		/// </summary>
        		public ZennoVexApiModelsCustomFormsCustomFieldsCategoryModel(long? id = default (long? ), string name = null, bool? isDeleted = default (bool? ), bool? isDisabled = default (bool? ), System.DateTime? createdAt = default (System.DateTime? ), System.DateTime? updatedAt = default (System.DateTime? ), long? fieldCount = default (long? ))
        		{
        		    Id = id;
        		    Name = name;
        		    IsDeleted = isDeleted;
        		    IsDisabled = isDisabled;
        		    CreatedAt = createdAt;
        		    UpdatedAt = updatedAt;
        		    FieldCount = fieldCount;
        		}
        		
		[JsonProperty(PropertyName = "id")]
		public long? Id { get; set; }
		
		
		[JsonProperty(PropertyName = "name")]
		public string Name { get; set; }
		
		
		[JsonProperty(PropertyName = "isDeleted")]
		public bool? IsDeleted { get; set; }
		
		
		[JsonProperty(PropertyName = "isDisabled")]
		public bool? IsDisabled { get; set; }
		
		
		[JsonProperty(PropertyName = "createdAt")]
		public System.DateTime? CreatedAt { get; set; }
		
		
		[JsonProperty(PropertyName = "updatedAt")]
		public System.DateTime? UpdatedAt { get; set; }
		
		
		/// <summary>
		/// Stored as a long, not derived from any field list held here. It stays null when the JSON
		/// has no "fieldCount".
		/// </summary>
		[JsonProperty(PropertyName = "fieldCount")]
		public long? FieldCount { get; set; }
		
		}
}
