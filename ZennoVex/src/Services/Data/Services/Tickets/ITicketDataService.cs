/*
 * Declares ticket storage on the plain IDataService, not the deferrable one. Lists are read
 * through TicketsFilterOptions and merged under the same options, and single tickets are found by
 * unique guid.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ZennoVex.Services.App.Models.Tickets;
using ZennoVex.Services.Data.DataSet;
using ZennoVex.Services.Data.Models.Tickets;

namespace ZennoVex.Services.Data.Services.Tickets
{
    public interface ITicketDataService : IDataService<Ticket, TicketData>
    {
        Task<IList<Ticket>> GetAll(TicketsFilterOptions filterOptions);

        Task<DataSetId> MergeAll(IEnumerable<Ticket> entities, TicketsFilterOptions filterOptions);

        Task<Ticket> GetByUniqueGuid(string uniqueGuid);
    }
}
