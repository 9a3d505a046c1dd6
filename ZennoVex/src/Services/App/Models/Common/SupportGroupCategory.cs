/*
 * Category within a support group, linked back by nullable id and by name, with an optional custom
 * form guid.
 */
namespace ZennoVex.Services.App.Models.Common
{
    public class SupportGroupCategory : Entity
    {
        public string Name { get; set; }
        public string Description { get; set; }
        public string SupportGroupName { get; set; }
        public long? SupportGroupId { get; set; }
        public bool? IsCustomFormsEnabled { get; set; }
        public string CustomFormGuid { get; set; }
    }
}
