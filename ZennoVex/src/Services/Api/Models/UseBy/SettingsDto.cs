/*
 * Holds one setting, read from require100CompletionBeforeSubmittingChecklist; it is false when the
 * key is absent.
 */
using Newtonsoft.Json;

namespace ZennoVex.Services.Api.Models.UseBy
{
    public class SettingsDto
    {
        [JsonProperty(PropertyName = "require100CompletionBeforeSubmittingChecklist")]
        public bool IsRequiredFullCompletion { get; set; }
    }
}
