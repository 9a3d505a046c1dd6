/*
 * Task category with a name and a default flag.
 */
namespace ZennoVex.Services.App.Models.Common
{
    public class TaskCategory : Entity
    {
        public string Name { get; set; }
        public bool IsDefault { get; set; }
    }
}
