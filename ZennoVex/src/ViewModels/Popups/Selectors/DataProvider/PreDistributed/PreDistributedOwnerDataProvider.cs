/*
 * Fetches owners matching the first call parameter from the pre-distributed task module and wraps
 * each DTO in a UserVm. A null result yields an empty list, never null.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ZennoVex.Models.Common;
using Splat;
using ZennoVex.Modules.PreDistributedTaskModule;
using ZennoVex.ViewModels.Popups.Selectors.Models;

namespace ZennoVex.ViewModels.Popups.Selectors.DataProvider.PreDistributed
{
    public class PreDistributedOwnerDataProvider : ApiSearchDataProvider
    {
        public override LoadData LoadDataDelegate => LoadData;
        public override INameDataVm DefaultValue => null;

        public async Task<IEnumerable<INameDataVm>> LoadData(params object[] apiCallParams)
        {
            // A missing first parameter, or one that isn't a string, gives a null search term.
            var searchTerm = apiCallParams.FirstOrDefault() as string;
            var userDtos = await Locator.Current.GetService<IPreDistributedTaskModule>()
                .GetOwners(searchTerm, CancellationToken.None);
            var list = new List<INameDataVm>();
            if (userDtos == null) return list;

            foreach (var userDto in userDtos)
            {
                var user = new UserVm(userDto);
                list.Add(user);
            }
            
            return list;
        }
    }
}
