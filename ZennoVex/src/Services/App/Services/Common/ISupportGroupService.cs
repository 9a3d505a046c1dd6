/*
 * Support group lookup and sync with an optional forced flag; GetAll also takes an onlyUserSupport
 * flag that defaults to false.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ZennoVex.Services.App.Models.Common;

namespace ZennoVex.Services.App.Services.Common
{
    public interface ISupportGroupService : INetworkingService, ISynchronizationService
    {
        Task<SupportGroup> Get(string id, bool forced = false);
        Task<IList<SupportGroup>> GetAll(bool onlyUserSupport = false, bool forced = false);

        /// <summary>
        /// The ticket-scoped lookup requires a ticket id, a ticket location id and a filter string,
        /// none of them defaulted.
        /// </summary>
        Task<IList<SupportGroup>> GetSupportGroupsForTicket(string ticketId, string ticketLocationId, string filter);

        Task<IList<SupportGroup>> SynchronizeAll(bool forced = false);
    }
}
