/*
 * Distribution department listing with separate sync and read calls; neither takes arguments or a
 * forced flag.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ZennoVex.Services.App.Models.Common;

namespace ZennoVex.Services.App.Services.Common
{
    public interface IDistributionDepartmentService : INetworkingService, ISynchronizationService
    {
        Task<IList<DistributionDepartment>> SynchronizeAll();
        Task<IList<DistributionDepartment>> GetAll();
    }
}
