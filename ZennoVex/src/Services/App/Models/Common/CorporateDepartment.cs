/*
 * Department entity with a name and an OrId string.
 */
namespace ZennoVex.Services.App.Models.Common
{
    public class CorporateDepartment : Entity
    {
        public string Name { get; set; }
        public string OrId { get; set; }
    }
}
