/*
 * Supplies a server-searched list of child locations under the signed-in user's login location,
 * with DefaultLocation pinned first. The first call parameter is passed as the search term, along
 * with 50. Exactly one entry, or the preselected one, ends up marked.
 */
using System.Linq;
using System.Threading.Tasks;
using System.Collections.Generic;
using Splat;
using ZennoVex.Services.App.Services.Common;
using ZennoVex.Services.App.Services.UserProfiles;
using ZennoVex.Services.Mappers;
using ZennoVex.ViewModels.Popups.Selectors.Models;

namespace ZennoVex.ViewModels.Popups.Selectors.DataProvider.Common
{
    public class OrganizationLocationDataProvider : ApiSearchDataProvider
    {
        public override LoadData LoadDataDelegate => LoadData;

        public override INameDataVm DefaultValue => null;
        public MarkedNameItemVm DefaultLocation { get; set; }
        public string PreselectedLocationId { get; set; }

        public async Task<IEnumerable<INameDataVm>> LoadData(params object[] apiCallParams)
        {
            var masterRootId = Locator.Current.GetService<IUserProfileService>().Profile?.LoginLocation?.Id;
            // Null is returned when there is no profile or login location, or its Id is blank.
            if (string.IsNullOrWhiteSpace(masterRootId)) return null;

            var searchTerm = apiCallParams.FirstOrDefault() as string;
            var locationDtos = await Locator.Current.GetService<ILocationService>()
                .GetOrganizationLocationsChildren(masterRootId, searchTerm, 50);
            if (locationDtos == null)
                return null;

            var locations = Locator.Current.GetService<IViewModelMapper>()
                .Map<IList<MarkedNameItemVm>>(locationDtos);

            // DefaultLocation must be set before loading, or this line throws. A server copy of
            // the default, matched by Id, is removed so the default appears only once, at the top.
            var defaultItemIndex = locations.FirstOrDefault(x => x.Id == DefaultLocation.Id);
            if (defaultItemIndex != null)
                locations.Remove(defaultItemIndex);

            locations.Insert(0, DefaultLocation);

            // With PreselectedLocationId "7", only the item whose Id is "7" is marked, and the
            // default is cleared. Otherwise only the default's flag is set, and the others keep
            // theirs.
            if (!string.IsNullOrWhiteSpace(PreselectedLocationId))
                foreach (var l in locations)
                    l.IsMarked = l.Id == PreselectedLocationId;
            else
                DefaultLocation.IsMarked = true;

            return locations;
        }
    }
}
