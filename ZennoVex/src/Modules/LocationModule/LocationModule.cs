/*
 * Fetches the locations the current user may report on from the web API and wraps each returned
 * location in a LocationVm. Any failure, or a response with no data, gives null instead of a list.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Splat;
using ZennoVex.Models.Common;
using ZennoVex.Services.Api.Core.WebService;
using ZennoVex.Services.Api.Models;
using ZennoVex.Services.Api.Models.Common;

namespace ZennoVex.Modules.LocationModule
{
    public class LocationModule : ILocationModule
    {
        /// <summary>
        /// Resolved from the Splat locator on every access, so the web service must be registered
        /// before any call.
        /// </summary>
        private IWebService _webService => Locator.Current.GetService<IWebService>();

        #region Location Methods

        public async Task<IList<LocationVm>> GetUserLocations(
            bool forEdit = true,
            bool allowManageAlllocations = true,
            bool displayAllReportingLocationsOption = true,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            try
            {
                // Values go in as "True"/"False".
                var url = $"api/locations/userreporting?forEdit={forEdit}&allowManageAlllocations={allowManageAlllocations}&displayAllReportingLocationsOption={displayAllReportingLocationsOption}";
                var dataResponse =
                    await _webService.ApiClient.GetAsync<BaseResponseDto<IList<LocationDto>>>(url, cancellationToken);
                // A missing payload gives null, an empty one gives an empty list.
                if (dataResponse?.ResponseObject?.Data == null)
                {
                    return null;
                }
                // Keeps the order of the API list, with one view model per returned location.
                IList<LocationVm> retVal = new List<LocationVm>();
                foreach (var l in dataResponse.ResponseObject?.Data)
                {
                    retVal.Add(new LocationVm(l));
                }
                return retVal;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.StackTrace);
                // Unless this call throws, the method returns null after logging, and a cancelled
                // request ends here too.
                TokenUtility.CheckApiException(ex);
                return null;
            }
        }

        #endregion
    }
}
