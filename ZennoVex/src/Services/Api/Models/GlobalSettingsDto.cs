/*
 * Holds organization-wide settings as JSON; QuickTaskAssignedTo is a non-nullable int, so an
 * absent value reads as 0.
 */
namespace ZennoVex.Services.Api.Models
{
    public class GlobalSettingsDto
    {
        public GlobalSettingsDto()
        {
        }

        public GlobalSettingsDto(int quickTaskAssignedTo = default)
        {
            QuickTaskAssignedTo = quickTaskAssignedTo;
        }

        [Newtonsoft.Json.JsonProperty(PropertyName = "quickTaskAssignedTo")]
        public int QuickTaskAssignedTo { get; set; }
    }
}
