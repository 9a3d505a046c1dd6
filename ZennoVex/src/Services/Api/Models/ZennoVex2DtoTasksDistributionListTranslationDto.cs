using Newtonsoft.Json;
namespace ZennoVex.Services.Api.Models
{
    /// <summary>
    /// Text of a distribution list in one language, each text paired with its translation record
    /// id.
    /// </summary>
    public class ZennoVex2DtoTasksDistributionListTranslationDto 
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ZennoVex2DtoTasksDistributionListTranslationDto" /> class.
        /// </summary>
        public ZennoVex2DtoTasksDistributionListTranslationDto()
        {
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="ZennoVex2DtoTasksDistributionListTranslationDto" /> class.
        /// </summary>
        /// <param name="id">Gets or Sets Id</param>
        /// <param name="name">Gets or Sets Name</param>
        /// <param name="nameTranslationId">Gets or Sets NameTranslationId</param>
        /// <param name="description">Gets or Sets Description</param>
        /// <param name="descriptionTranslationId">Gets or Sets DescriptionTranslationId</param>
        public ZennoVex2DtoTasksDistributionListTranslationDto(long? id = null, string name = null, long? nameTranslationId = null, string description = null, long? descriptionTranslationId = null)
        {
            // Every value is stored as given. No check ties a text to its translation id, so
            // either can be null on its own.
            Id = id;
            Name = name;
            NameTranslationId = nameTranslationId;
            Description = description;
            DescriptionTranslationId = descriptionTranslationId;
        }

        /// <summary>
        /// Gets or Sets Id
        /// </summary>
        [JsonProperty(PropertyName = "id")]
        public long? Id { get; set; }

        /// <summary>
        /// Gets or Sets Name
        /// </summary>
        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }

        /// <summary>
        /// Gets or Sets NameTranslationId
        /// </summary>
        [JsonProperty(PropertyName = "name_Translation_Id")]
        public long? NameTranslationId { get; set; }

        /// <summary>
        /// Gets or Sets Description
        /// </summary>
        [JsonProperty(PropertyName = "description")]
        public string Description { get; set; }

        /// <summary>
        /// Gets or Sets DescriptionTranslationId
        /// </summary>
        [JsonProperty(PropertyName = "description_Translation_Id")]
        public long? DescriptionTranslationId { get; set; }
    }
}
