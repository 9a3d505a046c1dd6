using System.Net.Http;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace ZennoVex.Services.Api.Models
{
    /// <summary>
    /// An event's title and detail in a single language, each with the id of its translation
    /// record.
    /// </summary>
    public class ZennoVexCommonEventEventTranslation
    {
        /// <summary>
        /// Used by Newtonsoft.Json; members stay null for keys that are absent.
        /// </summary>
        public ZennoVexCommonEventEventTranslation() { }

        /// <summary>
        /// A null translation id means the text is not tied to a stored translation record.
        /// </summary>
        public ZennoVexCommonEventEventTranslation(long? id = default(long?), string title = default(string), long? titleTranslationId = default(long?), string detail = default(string), long? detailTranslationId = default(long?))
        {
            Id = id;
            Title = title;
            TitleTranslationId = titleTranslationId;
            Detail = detail;
            DetailTranslationId = detailTranslationId;
        }
        
        /// <summary>
        /// event id
        /// </summary>
        /// <value>event id</value>
        [JsonProperty(PropertyName = "id")]
        public long? Id { get; set; }

        /// <summary>
        /// Gets or Sets Title
        /// </summary>
        [JsonProperty(PropertyName = "title")]
        public string Title { get; set; }

        /// <summary>
        /// Gets or Sets TitleTranslationId
        /// </summary>
        [JsonProperty(PropertyName = "title_Translation_Id")]
        public long? TitleTranslationId { get; set; }

        /// <summary>
        /// Gets or Sets Detail
        /// </summary>
        [JsonProperty(PropertyName = "detail")]
        public string Detail { get; set; }

        /// <summary>
        /// Gets or Sets DetailTranslationId
        /// </summary>
        [JsonProperty(PropertyName = "detail_Translation_Id")]
        public long? DetailTranslationId { get; set; }
   }
}
