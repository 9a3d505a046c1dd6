/*
 * Declares one cancellable call that lists LocationVm entries for the user. Its three boolean
 * options are all true when a caller omits them.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ZennoVex.Models.Common;

namespace ZennoVex.Modules.LocationModule
{
    public interface ILocationModule
    {
        Task<IList<LocationVm>> GetUserLocations(
            bool forEdit = true,
            bool allowManageAlllocations = true,
            bool displayAllReportingLocationsOption = true,
            CancellationToken cancellationToken = default);

    }
}
