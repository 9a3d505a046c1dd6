/*
 * Location record whose parent, organization and level ids are strings, unlike the long ids on
 * Location.
 */
namespace ZennoVex.Services.App.Models.Common
{
    public class OrganizationLocation : Entity
    {
        public string Name { get; set; }
        public string ShortName { get; set; }
        public string ParentId { get; set; }
        public string OrganizationId { get; set; }
        public string LevelId { get; set; }
        public string LevelName { get; set; }
    }
}
