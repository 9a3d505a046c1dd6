/*
 * Hierarchy level entity with a name, Hlevel text, an optional parent id and a flag for whether it
 * can have departments.
 */
namespace ZennoVex.Services.App.Models.Common
{
    public class Level : Entity
    {
        public string Name { get; set; }
        public string Hlevel { get; set; }
        public long? ParentId { get; set; }
        public bool CanHaveDepartments { get; set; }
    }
}
