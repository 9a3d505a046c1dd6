/*
 * Persists events through the generic data service, only narrowing the repository to
 * IEventRepository; no queries beyond the base ones are added.
 */
using ZennoVex.Services.App.Models.Events;
using ZennoVex.Services.App.Models.Tasks;
using ZennoVex.Services.Data.DataSet;
using ZennoVex.Services.Data.Models.Events;
using ZennoVex.Services.Data.Models.Tasks;
using ZennoVex.Services.Data.Repositories.Events;

namespace ZennoVex.Services.Data.Services.Events
{
    internal class EventDataService : DataService<Event, EventData>, IEventDataService
    {
        protected new IEventRepository Repository => (IEventRepository)base.Repository;
        public EventDataService(IEventRepository ticketRepository) : base(ticketRepository)
        { }
    }
}
