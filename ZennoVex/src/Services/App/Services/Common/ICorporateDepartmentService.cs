/*
 * Corporate department lookup and sync. Both list calls take a forced flag that defaults to false,
 * while Get by id takes none.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ZennoVex.Services.App.Models.Common;

namespace ZennoVex.Services.App.Services.Common
{
    public interface ICorporateDepartmentService : INetworkingService, ISynchronizationService
    {
        Task<IList<CorporateDepartment>> GetAll(bool forced = false);
        Task<IList<CorporateDepartment>> SynchronizeAll(bool forced = false);
        Task<CorporateDepartment> Get(string id);
    }
}
