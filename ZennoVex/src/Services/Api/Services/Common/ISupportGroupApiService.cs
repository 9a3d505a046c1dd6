/*
 * Contract for support group calls: the full list, or the groups for a ticket given a ticket id, a
 * location id and a filter string.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ZennoVex.Services.Api.Models;
using ZennoVex.Services.App.Models.Common;

namespace ZennoVex.Services.Api.Services.Common
{
    public interface ISupportGroupApiService : IApiService
    {
        Task<ResponseMetaData<IList<SupportGroup>>> GetAll();

        Task<ResponseMetaData<IList<SupportGroup>>> GetSupportGroupsForTicket(string ticketId, string locationId,
            string filter);
    }
}
