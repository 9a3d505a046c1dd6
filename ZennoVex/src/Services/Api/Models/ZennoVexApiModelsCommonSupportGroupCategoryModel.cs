/*
 * Category of a support group. It holds its own id, name and description, its parent group's id
 * and name, and whether a custom form is enabled, together with that form's guid. Every value is
 * nullable and optional in the constructor.
 */
using Newtonsoft.Json;

namespace ZennoVex.Services.Api.Models
{ 
    
		public class ZennoVexApiModelsCommonSupportGroupCategoryModel
		{
			public ZennoVexApiModelsCommonSupportGroupCategoryModel(){}
        		/// <summary>
        		/// The arguments map one to one onto the properties in declaration order; any
        		/// argument left out stays null.
        		/// </summary>
        		public ZennoVexApiModelsCommonSupportGroupCategoryModel(long? id = default (long? ), string name = null, string description = null, string supportGroupName = null, long? supportGroupId = default (long? ), bool? isCustomFormsEnabled = default (bool? ), string customFormGuid = null)
        		{
        		    Id = id;
        		    Name = name;
        		    Description = description;
        		    SupportGroupName = supportGroupName;
        		    SupportGroupId = supportGroupId;
        		    IsCustomFormsEnabled = isCustomFormsEnabled;
        		    CustomFormGuid = customFormGuid;
        		}
        		
		[JsonProperty(PropertyName = "id")]
		public long? Id { get; set; }
		
		
		[JsonProperty(PropertyName = "name")]
		public string Name { get; set; }
		
		
		[JsonProperty(PropertyName = "description")]
		public string Description { get; set; }
		
		
		[JsonProperty(PropertyName = "supportGroupName")]
		public string SupportGroupName { get; set; }
		
		
		/// <summary>
		/// The group is referenced by both SupportGroupId and SupportGroupName, and the two are set
		/// independently with no check that they agree.
		/// </summary>
		[JsonProperty(PropertyName = "supportGroupId")]
		public long? SupportGroupId { get; set; }
		
		
		[JsonProperty(PropertyName = "isCustomFormsEnabled")]
		public bool? IsCustomFormsEnabled { get; set; }
		
		
		/// <summary>
		/// A string rather than a Guid type, so any text, including an empty string, passes through
		/// unchanged.
		/// </summary>
		[JsonProperty(PropertyName = "customFormGuid")]
		public string CustomFormGuid { get; set; }
		
		}
}
