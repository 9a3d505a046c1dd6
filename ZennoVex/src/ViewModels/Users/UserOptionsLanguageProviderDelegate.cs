/*
 * Feeds a selector with the user's language options. LoadData resolves the profile service through
 * Splat's Locator on each call, awaits its language list and projects each entry into a
 * MarkedNameItemVm that keeps only Id and Name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ZennoVex.Services.App.Models.UserProfile;
using ZennoVex.Services.App.Services.UserProfiles;
using ZennoVex.ViewModels.Popups.Selectors.DataProvider;
using ZennoVex.ViewModels.Popups.Selectors.Models;
using Splat;

namespace ZennoVex.ViewModels.Users
{
    internal class UserOptionsLanguageProviderDelegate : LocalSearchDataProvider
    {
        public override LoadData LoadDataDelegate => LoadData;

        /// <summary>
        /// The apicallparams argument is ignored, so every call asks the service for the same full
        /// list.
        /// </summary>
        private async Task<IEnumerable<INameDataVm>> LoadData(object[] apicallparams)
        {
            return (await Locator.Current.GetService<IUserProfileService>().GetUserLanguages())
                .AsEnumerable()
                .Select(x => new MarkedNameItemVm
                {
                    Id = x.Id,
                    Name = x.Name
                });
        }
        /// <summary>
        /// Null means this provider supplies no preselected item.
        /// </summary>
        public override INameDataVm DefaultValue => null;

    }
}
