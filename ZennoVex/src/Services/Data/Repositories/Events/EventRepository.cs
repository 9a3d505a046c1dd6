/*
 * Repository for event records, adding nothing to the base Repository.
 */
using ZennoVex.Services.Data.Models.Events;

namespace ZennoVex.Services.Data.Repositories.Events
{
    internal class EventRepository : Repository<EventData>, IEventRepository
    {
    }
}
