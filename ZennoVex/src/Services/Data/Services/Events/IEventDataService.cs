using ZennoVex.Services.App.Models.Events;
using ZennoVex.Services.Data.Models.Events;

namespace ZennoVex.Services.Data.Services.Events
{
    /// <summary>
    /// Data service for events.
    /// </summary>
    public interface IEventDataService : IDataService<Event, EventData>
    {
    }
}
