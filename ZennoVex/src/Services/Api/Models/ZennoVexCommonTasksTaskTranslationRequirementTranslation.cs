namespace ZennoVex.Services.Api.Models
{
    using Microsoft.Rest;
    using Newtonsoft.Json;
    using System;

    /// <summary>
    /// translation
    /// </summary>
    public class ZennoVexCommonTasksTaskTranslationRequirementTranslation
    {
        /// <summary>
        /// Initializes a new instance of the
        /// ZennoVexCommonTasksTaskTranslationRequirementTranslation class.
        /// </summary>
        public ZennoVexCommonTasksTaskTranslationRequirementTranslation()
        {
        }

        /// <summary>
        /// Initializes a new instance of the
        /// ZennoVexCommonTasksTaskTranslationRequirementTranslation class.
        /// </summary>
        /// <param name="id">Id</param>
        /// <param name="type">Type</param>
        /// <param name="title">Id</param>
        /// <param name="titleTranslationId">Title Translation</param>
        public ZennoVexCommonTasksTaskTranslationRequirementTranslation(long? id = default(long?), string type = default(string), string title = default(string), long? titleTranslationId = default(long?))
        {
            // All four fields are optional; a caller can build a translation with only some of
            // them set.
            Id = id;
            Type = type;
            Title = title;
            // This property maps to "title_Translation_Id", unlike the camelCase names elsewhere,
            // so changing the property name would break the link to the JSON field.
            TitleTranslationId = titleTranslationId;
        }

        /// <summary>
        /// Get: Id
        /// </summary>
        [JsonProperty(PropertyName = "id")]
        public long? Id { get; set; }

        /// <summary>
        /// Get: Type
        /// </summary>
        [JsonProperty(PropertyName = "type")]
        public string Type { get; set; }

        /// <summary>
        /// Get: Id
        /// </summary>
        [JsonProperty(PropertyName = "title")]
        public string Title { get; set; }

        /// <summary>
        /// Get: Title Translation
        /// </summary>
        [JsonProperty(PropertyName = "title_Translation_Id")]
        public long? TitleTranslationId { get; set; }
    }
}
