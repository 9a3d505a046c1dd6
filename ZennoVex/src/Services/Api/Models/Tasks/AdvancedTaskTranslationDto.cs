/*
 * Holds one language's version of a task's title, description and four requirement settings.
 * Newtonsoft.Json reads and writes it under the keys given in each JsonProperty attribute, and
 * CorporateTaskDto keeps these entries in its Translations dictionary.
 */
#nullable enable
using Newtonsoft.Json;

namespace ZennoVex.Services.Api.Models.Tasks
{
    public class AdvancedTaskTranslationDto
    {
        [JsonProperty(PropertyName = "title")]
        public string? Title { get; set; }

        [JsonProperty(PropertyName = "description")]
        public string? Description { get; set; }

        /// <summary>
        /// The four requirement keys are PascalCase, unlike title and description, and
        /// serialization writes them exactly so.
        /// </summary>
        [JsonProperty(PropertyName = "CustomFormRequirement")]
        public RequirementDtoShort? CustomFormRequirement { get; set; }

        [JsonProperty(PropertyName = "FileUploadRequirement")]
        public RequirementDtoShort? FileUploadRequirement { get; set; }

        [JsonProperty(PropertyName = "QualityRatingRequirement")]
        public RequirementDtoShort? QualityRatingRequirement { get; set; }

        [JsonProperty(PropertyName = "WorkEffortRequirement")]
        public RequirementDtoShort? WorkEffortRequirement { get; set; }
    }
}
