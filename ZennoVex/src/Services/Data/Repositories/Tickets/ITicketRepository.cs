/*
 * Extends IRepository for TicketData with a filtered list query and a lookup by unique guid.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ZennoVex.Services.App.Models.Tickets;
using ZennoVex.Services.Data.Models.Tickets;

namespace ZennoVex.Services.Data.Repositories.Tickets
{
    public interface ITicketRepository : IRepository<TicketData>
    {
        /// <summary>
        /// onlyFulls defaults to false when the caller omits it.
        /// </summary>
        Task<IList<TicketData>> GetAll(TicketsFilterOptions filterOptions, bool onlyFulls = false);
        Task<TicketData> GetByUniqueGuid(string uniqueGuid);
    }
}
