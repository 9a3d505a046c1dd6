/*
 * Supplies location choices for a selector popup: LoadData synchronizes all locations, reads them
 * back from local storage and maps them to LocationVm items, and the base class reaches it through
 * LoadDataDelegate. The popup's default is whatever the caller assigns to DefaultLocation.
 */
using AutoMapper;
using System.Collections.Generic;
using System.Threading.Tasks;
using Splat;
using ZennoVex.Models.Common;
using ZennoVex.Modules.StoreVisitModule;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Services.App.Services.Common;
using ZennoVex.Services.Mappers;
using ZennoVex.ViewModels.Popups.Selectors.Models;

namespace ZennoVex.ViewModels.Popups.Selectors.DataProvider.StoreVisits
{
    /// <summary>
    /// All locations from local storage after a sync; DefaultLocation becomes the popup default.
    /// </summary>
    public class StoreVisitLocationsDataProvider : LocalSearchDataProvider
    {
        public override LoadData LoadDataDelegate => LoadData;

        public override INameDataVm DefaultValue => DefaultLocation;

        public INameDataVm DefaultLocation { get; set; }

        /// <summary>
        /// Resolved from Splat's locator on every access, so no service instance is kept between
        /// calls.
        /// </summary>
        private ILocationService LocationService => Locator.Current.GetService<ILocationService>();

        public async Task<IEnumerable<INameDataVm>> LoadData(params object[] apiCallParams)
        {
            // Sync first, so GetAll reads fresh local data.
            await LocationService.SynchronizeAll();
            var mapper = Locator.Current.GetService<IViewModelMapper>();
            var locations = await LocationService.GetAll();

            // The mapped IList<LocationVm> is returned as IEnumerable<INameDataVm> through
            // interface covariance.
            return mapper.Map<IList<Services.App.Models.Common.Location>, IList<LocationVm>>(locations);
        }
    }
}
