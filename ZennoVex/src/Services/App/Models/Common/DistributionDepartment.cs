/*
 * Department entity carrying its name, OrId, and arrays of roles and locations.
 */
namespace ZennoVex.Services.App.Models.Common
{
    public class DistributionDepartment : Entity
    {
        public string Name { get; set; }
        public string OrId { get; set; }
        public Role[] Roles { get; set; }
        public Location[] Locations { get; set; }
    }
}
