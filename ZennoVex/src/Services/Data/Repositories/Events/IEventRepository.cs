using ZennoVex.Services.Data.Models.Events;

namespace ZennoVex.Services.Data.Repositories.Events
{
    /// <summary>
    /// Repository for events.
    /// </summary>
    public interface IEventRepository : IRepository<EventData>
    {
    }
}
