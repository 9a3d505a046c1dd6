/*
 * Loads the conductors for a location as user view models, for a selector that filters in memory.
 * The loader first synchronizes the user store. It then asks the store-visit service for the
 * location's conductors, passing an optional search string taken from its first argument. Finally
 * it resolves those ids to full users through the user service, sorts them by full name and maps
 * them to UserVm.
 */
using AutoMapper;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Splat;
using ZennoVex.Models.Common;
using ZennoVex.Services.App.Services.Common;
using ZennoVex.Services.App.Services.StoreVisits;
using ZennoVex.Services.Mappers;
using ZennoVex.ViewModels.Popups.Selectors.Models;
using User = ZennoVex.Services.App.Models.Common.User;

namespace ZennoVex.ViewModels.Popups.Selectors.DataProvider.StoreVisits
{
    public class ConductorsDataProvider : LocalSearchDataProvider
    {
        /// <summary>
        /// A null id is sent to the service as 0.
        /// </summary>
        private readonly long? _locationId;

        public override LoadData LoadDataDelegate => LoadData;

        public override INameDataVm DefaultValue => DefaultConductor;

        /// <summary>
        /// Settable from outside and exposed as DefaultValue.
        /// </summary>
        public UserVm DefaultConductor { get; set; }

        private IUserService UserService => Locator.Current.GetService<IUserService>();

        public ConductorsDataProvider(long? id = null)
       {
            _locationId = id;
        }

        public async Task<IEnumerable<INameDataVm>> LoadData(params object[] apiCallParams)
        {
            await UserService.SynchronizeAll();
            var search = apiCallParams.FirstOrDefault() as string;
            var conductors = await Locator.Current.GetService<IStoreVisitService>().GetConductors(_locationId.GetValueOrDefault(), search);
            var mapper = Locator.Current.GetService<IViewModelMapper>();
            var users = await UserService.GetAllByIdsIn(conductors.Select(x => x.Id));
            return mapper.Map<IList<User>, IList<UserVm>>(users.OrderBy(n => n.FullName).ToList());
        }
    }
}
