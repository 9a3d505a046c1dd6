/*
 * Custom form as exchanged in JSON: guid, type, name, a definition string, description,
 * confirmation text, redirect, IP, captcha and scoring switches, and its list of field models.
 * Json.NET fills it through the parameterless constructor. Code can also build one in a single
 * call through the constructor whose arguments all default to null.
 */
using Newtonsoft.Json;

namespace ZennoVex.Services.Api.Models
{ 
    
		public class ZennoVexApiModelsCustomFormsCustomFormModel
		{
			public ZennoVexApiModelsCustomFormsCustomFormModel(){}
        		/// <summary>
        		/// The argument order matches the property order below; passing only some named
        		/// arguments leaves the rest null.
        		/// </summary>
        		public ZennoVexApiModelsCustomFormsCustomFormModel(string guid = null, string type = null, string name = null, string definition = null, string description = null, string confirmationMessage = null, bool? isUrlRedirect = default (bool? ), bool? isRestricedtByIP = default (bool? ), string urlRedirect = null, bool? isCaptcha = default (bool? ), bool? isShowScoring = default (bool? ), System.Collections.Generic.IList<ZennoVexApiModelsCustomFormsCustomFieldModel> fields = null)
        		{
        		    Guid = guid;
        		    Type = type;
        		    Name = name;
        		    Definition = definition;
        		    Description = description;
        		    ConfirmationMessage = confirmationMessage;
        		    IsUrlRedirect = isUrlRedirect;
        		    IsRestricedtByIP = isRestricedtByIP;
        		    UrlRedirect = urlRedirect;
        		    IsCaptcha = isCaptcha;
        		    IsShowScoring = isShowScoring;
        		    Fields = fields;
        		}
        		
		[JsonProperty(PropertyName = "guid")]
		public string Guid { get; set; }
		
		
		[JsonProperty(PropertyName = "type")]
		public string Type { get; set; }
		
		
		[JsonProperty(PropertyName = "name")]
		public string Name { get; set; }
		
		
		[JsonProperty(PropertyName = "definition")]
		public string Definition { get; set; }
		
		
		[JsonProperty(PropertyName = "description")]
		public string Description { get; set; }
		
		
		[JsonProperty(PropertyName = "confirmationMessage")]
		public string ConfirmationMessage { get; set; }
		
		
		/// <summary>
		/// IsUrlRedirect and UrlRedirect are set independently, so the flag can be true while the
		/// URL is null, or the other way round.
		/// </summary>
		[JsonProperty(PropertyName = "isUrlRedirect")]
		public bool? IsUrlRedirect { get; set; }
		
		
		/// <summary>
		/// The property name and the JSON key "isRestricedtByIP" are spelled the same, so they must
		/// be changed together or the value stops mapping.
		/// </summary>
		[JsonProperty(PropertyName = "isRestricedtByIP")]
		public bool? IsRestricedtByIP { get; set; }
		
		
		[JsonProperty(PropertyName = "urlRedirect")]
		public string UrlRedirect { get; set; }
		
		
		[JsonProperty(PropertyName = "isCaptcha")]
		public bool? IsCaptcha { get; set; }
		
		
		[JsonProperty(PropertyName = "isShowScoring")]
		public bool? IsShowScoring { get; set; }
		
		
		/// <summary>
		/// Each entry is a full ZennoVexApiModelsCustomFormsCustomFieldModel. It is null, not
		/// empty, when the JSON has no "fields" array.
		/// </summary>
		[JsonProperty(PropertyName = "fields")]
		public System.Collections.Generic.IList<ZennoVexApiModelsCustomFormsCustomFieldModel> Fields { get; set; }
		
		}
}
