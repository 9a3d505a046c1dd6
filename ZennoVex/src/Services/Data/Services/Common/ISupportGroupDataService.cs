/*
 * Extends the generic data service for SupportGroup with one GetAll overload whose onlyUserSupport
 * flag defaults to false.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ZennoVex.Services.App.Models.Common;

namespace ZennoVex.Services.Data.Services.Common
{
    public interface ISupportGroupDataService : IDataService<SupportGroup, Data.Models.Common.SupportGroupData> {
        Task<IList<SupportGroup>> GetAll(bool onlyUserSupport = false);
    }
}
