/*
 * Location data service that adds parent and id-list lookups on ILocationRepository and sorts both
 * base GetAll overloads by Name.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using AutoMapper;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Services.Data.DataSet;
using ZennoVex.Services.Data.Models.Common;
using ZennoVex.Services.Data.Repositories;
using ZennoVex.Services.Data.Repositories.Common;

namespace ZennoVex.Services.Data.Services.Common
{
    internal class LocationDataService : DataService<Location, LocationData>, ILocationDataService
    {
        protected new ILocationRepository Repository => (ILocationRepository)base.Repository;

        public LocationDataService(ILocationRepository repository) : base(repository)
        {
        }

        /// <summary>
        /// isAllHierarchy defaults to true and is passed unchanged to the repository.
        /// </summary>
        public async Task<IList<Location>> GetAllByParent(string id, bool isAllHierarchy = true)
        {
            var data = await Repository.GetAllByParent(id, isAllHierarchy);

            return MapToEntitiesList(data);
        }

        public async Task<IList<Location>> GetAllByIds(IEnumerable<string> ids)
        {
            var data = await Repository.GetAllByIds(ids);

            return MapToEntitiesList(data);
        }

        /// <summary>
        /// OrderBy is stable and culture-sensitive with the default string comparer, and null names
        /// sort first; the parameterless overload below applies the same order.
        /// </summary>
        public override async Task<IList<Location>> GetAll(DataSetId id)
        {
            return (await base.GetAll(id)).OrderBy(x => x.Name).ToList();
        }

        public override async Task<IList<Location>> GetAll()
        {
            return (await base.GetAll()).OrderBy(x => x.Name).ToList();
        }
    }
}
