/*
 * Loads the users available for impersonation through an API search. The search string, taken from
 * the first argument, goes to the user service on every query. The current profile's user is
 * removed from the result, and the rest are mapped to UserVm.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Splat;
using ZennoVex.Models.Common;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Services.App.Models.UserProfile;
using ZennoVex.Services.App.Services.Common;
using ZennoVex.Services.App.Services.UserProfiles;
using ZennoVex.Services.Mappers;
using ZennoVex.Services.Utilities.Permissions;
using ZennoVex.ViewModels.Popups.Selectors.Models;
using User = ZennoVex.Services.App.Models.Common.User;

namespace ZennoVex.ViewModels.Popups.Selectors.DataProvider.Users
{
    public class ImpersonatedUserDataProvider : ApiSearchDataProvider
    {
        public override LoadData LoadDataDelegate => LoadData;

        public override INameDataVm DefaultValue => null;

        public async Task<IEnumerable<INameDataVm>> LoadData(params object[] apiCallParams)
        {
            var search = apiCallParams.FirstOrDefault() as string;
            var userService = Locator.Current.GetService<IUserService>();
            var impersonatedUsers = await userService.GetImpersonateUsersList(search);

            // A null result from the service is passed on as null.
            if (impersonatedUsers == null)
            {
                return null;
            }

            // With no profile loaded, Profile?.Id is null, so no user with a non-null id is
            // removed. Only the first match is removed.
            var currentUser = impersonatedUsers.FirstOrDefault(x => x.Id == Locator.Current.GetService<IUserProfileService>().Profile?.Id);
            if (currentUser != null)
            {
                impersonatedUsers.Remove(currentUser);
            }

            return Locator.Current.GetService<IViewModelMapper>().Map<IList<User>, IList<UserVm>>(impersonatedUsers);
        }
    }
}
