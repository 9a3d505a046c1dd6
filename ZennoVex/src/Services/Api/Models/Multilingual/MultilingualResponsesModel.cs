/*
 * Models translation resource payloads. TranslationResourcesDto holds a list of DbStringModel
 * entries, and each of those holds a list of ResourceStringModel strings with id, resource id,
 * value, locale and resource set. The last two classes carry no JsonProperty attributes, so with
 * default settings they serialize under their C# names.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace ZennoVex.Services.Api.Models.Multilingual
{
    #region ResourceStringModel

    public class ResourceStringModel
    {
        [JsonProperty(PropertyName = "id")]
        public int Id { get; set; }

        [JsonProperty(PropertyName = "resourceId")]
        public string ResourceId { get; set; }

        [JsonProperty(PropertyName = "value")]
        public string Value { get; set; }

        [JsonProperty(PropertyName = "localeId")]
        public string LocaleId { get; set; }

        [JsonProperty(PropertyName = "resourceSet")]
        public string ResourceSet { get; set; }
    }

    #endregion

    #region TranslationResourceDto

    public class TranslationResourcesDto
    {
        /// <summary>
        /// The list starts empty, not null, so code can add or iterate at once; a payload with
        /// "dbStrings": null still sets it to null.
        /// </summary>
        public TranslationResourcesDto()
        {
            this.DbStrings = new List<DbStringModel>();
        }

        /// <summary>
        /// Typed object, so Newtonsoft.Json fills it with whatever JSON token arrives (object,
        /// array or value) and readers must check the shape.
        /// </summary>
        [JsonProperty(PropertyName = "languages")]
        public object Languages { get; set; }

        [JsonProperty(PropertyName = "dbStrings")]
        public List<DbStringModel> DbStrings { get; set; }
    }

    public class DbStringModel
    {
        /// <summary>
        /// As with DbStrings, Strings starts as an empty list.
        /// </summary>
        public DbStringModel()
        {
            this.Strings = new List<ResourceStringModel>();
        }

        [JsonProperty(PropertyName = "strings")]
        public List<ResourceStringModel> Strings { get; set; }

        [JsonProperty(PropertyName = "database")]
        public object Database { get; set; }
    }

    #endregion

    public class LoadingMultilingualStatus
    {
        public bool IsLoaded { get; set; }
    }

    public class TsvMultilingualModel
    {
        public string Key { get; set; }

        public string String { get; set; }

        public string Category { get; set; }
    }
}
