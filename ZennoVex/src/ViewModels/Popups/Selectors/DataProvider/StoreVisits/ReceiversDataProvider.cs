/*
 * Builds the receiver list for a location as UserVm items, for a selector that filters in memory.
 * The loader synchronizes users and fetches receivers from the store-visit module. It maps the API
 * models to app users and merges in the stored users found for the same ids. If the current user
 * lacks quick-task receiver permission, that user is dropped before mapping to view models.
 */
using AutoMapper;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Splat;
using ZennoVex.Extensions;
using ZennoVex.Models.Common;
using ZennoVex.Modules.StoreVisitModule;
using ZennoVex.Services.Api.Models;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Services.App.Services.Common;
using ZennoVex.Services.App.Services.UserProfiles;
using ZennoVex.Services.Mappers;
using ZennoVex.Services.Utilities.Permissions;
using ZennoVex.ViewModels.Popups.Selectors.Models;
using User = ZennoVex.Services.App.Models.Common.User;

namespace ZennoVex.ViewModels.Popups.Selectors.DataProvider.StoreVisits
{
    public class ReceiversDataProvider : LocalSearchDataProvider
    {
        private readonly long? _locationId;

        public override LoadData LoadDataDelegate => LoadData;

        public override INameDataVm DefaultValue => null;

        private IUserService UserService => Locator.Current.GetService<IUserService>();

        public ReceiversDataProvider(long? id = null)
        {
            _locationId = id;
        }

        public async Task<IEnumerable<INameDataVm>> LoadData(params object[] apiCallParams)
        {
            await UserService.SynchronizeAll();
            var receiverUsers = await Locator.Current.GetService<IStoreVisitModule>().GetReceivers(_locationId.GetValueOrDefault());
            var mapper = Locator.Current.GetService<IApiMapper>();

            var users = mapper.Map<IList<ZennoVexApiModelsCommonUserModel>, IList<User>>(receiverUsers);

            // A null mapping result returns null rather than an empty list, so callers must handle
            // null.
            if (users == null)
            {
                return null;
            }

            var usersByLocation = await UserService.GetAllByIdsIn(users.Select(x => x.Id.ToString()));

            // Stored users looked up by the receivers' ids are added to the mapped list through
            // AddNewRange.
            users.AddNewRange(usersByLocation);

            var hasReceiverPermission = Locator.Current.GetService<IPermissionService>().HasQuickTaskReceiverPermissions();

            if (!hasReceiverPermission)
            {
                var user = Locator.Current.GetService<IUserProfileService>().Profile;

                // Only the first entry whose id equals the profile's id is removed.
                var currentUser = users.FirstOrDefault(u => object.Equals(u.Id, user.Id));
                if (currentUser != null)
                {
                    users.Remove(currentUser);
                }
            }

            return Locator.Current.GetService<IViewModelMapper>().Map<IList<User>, IList<UserVm>>(users);
        }
    }
}
