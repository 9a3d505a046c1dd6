using Newtonsoft.Json;
namespace ZennoVex.Services.Api.Models
{
    /// <summary>
    /// A light pair of user id and combined display text, for use where the full user profile is
    /// not needed.
    /// </summary>
    public class ZennoVexCommonCoreUserIdEmailDto
    {
        /// <summary>
        /// Initializes a new instance of the <see
        /// cref="ZennoVexCommonCoreUserIdEmailDto" /> class.
        /// </summary>
        public ZennoVexCommonCoreUserIdEmailDto()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see
        /// cref="ZennoVexCommonCoreUserIdEmailDto" /> class.
        /// </summary>
        /// <param name="id">Id.</param>
        /// <param name="nameAndEmail">NameAndEmail.</param>
        public ZennoVexCommonCoreUserIdEmailDto(long? id = default(long?), string nameAndEmail = default(string))
        {
            Id = id;
            NameAndEmail = nameAndEmail;
        }

        [JsonProperty(PropertyName = "id")]
        public long? Id { get; set; }

        /// <summary>
        /// Unlike the same field on the full user DTO, this setter is public, so callers can set it
        /// directly.
        /// </summary>
        [JsonProperty(PropertyName = "nameAndEmail")]
        public string NameAndEmail { get; set; }
    }
}
