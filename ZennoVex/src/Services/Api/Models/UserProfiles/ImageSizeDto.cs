/*
 * Optional height and width ints; either may be null independently, so check both before use.
 */
using Newtonsoft.Json;

namespace ZennoVex.Services.Api.Models.UserProfiles
{
    public class ImageSizeDto
    {
        [JsonProperty(PropertyName = "height")]
        public int? Height { get; set; }

        [JsonProperty(PropertyName = "width")]
        public int? Width { get; set; }
    }
}
