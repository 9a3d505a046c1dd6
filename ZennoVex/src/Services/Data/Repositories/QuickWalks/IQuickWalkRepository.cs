/*
 * Joins the deferrable and plain repository contracts for QuickWalkData and adds queries by
 * display options or location id. The last-update, delete and id-listing members each take a
 * SynchronizationMode with a location id.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ZennoVex.Services.Api.Services.QuickWalks;
using ZennoVex.Services.App.Models.QuickWalks;
using ZennoVex.Services.Data.Models.QuickWalks;

namespace ZennoVex.Services.Data.Repositories.QuickWalks
{
    public interface IQuickWalkRepository : IDeferrableRepository<QuickWalkData>, IRepository<QuickWalkData>
    {
        Task<IList<QuickWalkData>> GetAll(QuickWalkDisplayOptions displayingOptions);
        Task<IList<QuickWalkData>> GetAllByLocationId(string locationId);
        Task<System.DateTimeOffset?> getLastUpdateDate(SynchronizationMode mode, string locationId);
        Task DeleteAllNotIn(IEnumerable<string> ids, SynchronizationMode mode, string locationId);
        /// <summary>
        /// locationId defaults to null, and the ids come back as a concrete List.
        /// </summary>
        Task<List<string>> GetAddIdsLocal(SynchronizationMode mode, string locationId = null);
    }
}
