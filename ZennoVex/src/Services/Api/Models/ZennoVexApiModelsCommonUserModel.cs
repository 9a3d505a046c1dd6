/*
 * User record as exchanged in JSON: id, organization, names, email, photo, task count and location
 * assignments. It has no explicit constructor, so Json.NET uses the implicit parameterless one and
 * sets properties by key.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace ZennoVex.Services.Api.Models
{ 
    
		public class ZennoVexApiModelsCommonUserModel
		{
			
		[JsonProperty(PropertyName = "id")]
		public long? Id { get; set; }
		
		[JsonProperty(PropertyName = "organizationId")]
		public long? OrganizationId { get; set; }
		
		[JsonProperty(PropertyName = "name")]
		public string Name { get; set; }
		
		[JsonProperty(PropertyName = "fullName")]
		public string FullName { get; set; }
		
		[JsonProperty(PropertyName = "email")]
		public string Email { get; set; }
		
		[JsonProperty(PropertyName = "photo")]
		public string Photo { get; set; }
		
		/// <summary>
		/// Nullable, so a response without "taskCount" leaves null rather than zero.
		/// </summary>
		[JsonProperty(PropertyName = "taskCount")]
		public int? TaskCount { get; set; }
		
        [JsonProperty(PropertyName = "primaryLocationId")]
		public long? PrimaryLocationId { get; set; }
		
		[JsonProperty(PropertyName = "primaryLocationName")]
		public string PrimaryLocationName { get; set; }
		
		/// <summary>
		/// The JSON key "additionalLocationsId" differs from the property name, so renaming either
		/// side breaks the mapping. A missing key leaves the list null rather than empty.
		/// </summary>
		[JsonProperty(PropertyName = "additionalLocationsId")]
		public List<long> AdditionalLocationIds { get; set; }
		
		}
}
