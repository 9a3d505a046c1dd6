/*
 * Extends the generic data service for Location with queries by parent id and by a set of ids.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Services.Data.Models.Common;

namespace ZennoVex.Services.Data.Services.Common
{
    public interface ILocationDataService : IDataService<Location, LocationData>
    {
        /// <summary>
        /// isAllHierarchy defaults to true when omitted.
        /// </summary>
        Task<IList<Location>> GetAllByParent(string id, bool isAllHierarchy = true);

        Task<IList<Location>> GetAllByIds(IEnumerable<string> ids);
    }
}
