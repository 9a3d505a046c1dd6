/*
 * Result of a change to an inspection: success and modified flags, error text, a completion value
 * and an error code.
 */
using Newtonsoft.Json;

namespace ZennoVex.Services.Api.Models.UseBy
{
    public class InspectionModificationDto
    {
        [JsonProperty(PropertyName = "lastModificationDate")]
        public string LastModificationDate { get; set; }

        [JsonProperty(PropertyName = "isModified")]
        public bool IsModified { get; set; }

        [JsonProperty(PropertyName = "isSuccess")]
        public bool IsSuccess { get; set; }

        /// <summary>
        /// Mapped from the key error, not errorMessage.
        /// </summary>
        [JsonProperty(PropertyName = "error")]
        public string ErrorMessage { get; set; }

        [JsonProperty(PropertyName = "percentCompleted")]
        public double PercentCompleted { get; set; }

        /// <summary>
        /// An absent key leaves the enum at its zero value, just as the bools read false and the
        /// percentage reads 0.
        /// </summary>
        [JsonProperty(PropertyName = "useByErrorCode")]
        public UseByErrorCode UseByErrorCode { get; set; }
    }
}
