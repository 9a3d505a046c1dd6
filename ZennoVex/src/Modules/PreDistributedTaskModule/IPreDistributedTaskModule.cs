/*
 * Declares one asynchronous lookup of user models by a filter string. Its cancellation token has
 * no default and must be passed.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ZennoVex.Services.Api.Models;

namespace ZennoVex.Modules.PreDistributedTaskModule
{
    public interface IPreDistributedTaskModule
    {
        Task<IList<ZennoVexApiModelsCommonUserModel>> GetOwners(string filter, CancellationToken cancellationToken);
    }
}
