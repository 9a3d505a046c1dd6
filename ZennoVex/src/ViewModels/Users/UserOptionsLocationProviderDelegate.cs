/*
 * Feeds a selector with the user's location options. LoadData resolves the profile service through
 * Splat's Locator on each call, awaits its location list and projects each entry into a
 * MarkedNameItemVm holding only Id and Name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ZennoVex.Services.App.Services.UserProfiles;
using ZennoVex.ViewModels.Popups.Selectors.DataProvider;
using ZennoVex.ViewModels.Popups.Selectors.Models;
using Splat;

namespace ZennoVex.ViewModels.Users
{
    internal class UserOptionsLocationProviderDelegate : LocalSearchDataProvider
    {
        public override LoadData LoadDataDelegate => LoadData;

        /// <summary>
        /// The apicallparams argument is ignored; each call queries the service again.
        /// </summary>
        private async Task<IEnumerable<INameDataVm>> LoadData(object[] apicallparams)
        {
            return (await Locator.Current.GetService<IUserProfileService>().GetUserLocations())
                .AsEnumerable()
                .Select(x => new MarkedNameItemVm
                {
                    Id = x.Id,
                    Name = x.Name
                });
        }
        /// <summary>
        /// Null means no item is preselected.
        /// </summary>
        public override INameDataVm DefaultValue => null;

    }
}
