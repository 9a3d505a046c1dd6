/*
 * Store-visit form as exchanged in JSON: guid, type, name, a list of sections, and forceCompletion
 * and hideScore switches. Only a parameterless constructor exists, so all values come through
 * properties or Json.NET.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace ZennoVex.Services.Api.Models
{ 
    
		public class ZennoVexApiModelsStoreVisitsCustomFormModel
		{
			public ZennoVexApiModelsStoreVisitsCustomFormModel(){}
		
		[JsonProperty(PropertyName = "guid")]
		public string Guid { get; set; }
		
		[JsonProperty(PropertyName = "type")]
		public string Type { get; set; }
		
		[JsonProperty(PropertyName = "name")]
		public string Name { get; set; }
		
		/// <summary>
		/// Sections are separate section models; the list stays null when the JSON has no
		/// "sections" array.
		/// </summary>
		[JsonProperty(PropertyName = "sections")]
		public System.Collections.Generic.IList<ZennoVexApiModelsStoreVisitsCustomFormSectionModel> Sections { get; set; }
		
		[JsonProperty(PropertyName = "forceCompletion")]
		public bool? ForceCompletion { get; set; }
		
		[JsonProperty(PropertyName = "hideScore")]
		public bool? HideScore { get; set; }
		
		}
}
