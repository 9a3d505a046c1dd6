/*
 * Loads store visit types for a selector that searches locally and maps them to view models.
 * Whether the filtering variant is requested is fixed once, when the provider is constructed.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ZennoVex.Models.StoreVisits;
using AutoMapper;
using Splat;
using ZennoVex.Services.App.Services.StoreVisits;
using ZennoVex.Services.Mappers;
using ZennoVex.ViewModels.Popups.Selectors.Models;

namespace ZennoVex.ViewModels.Popups.Selectors.DataProvider.StoreVisits
{
    public class StoreVisitTypesDataProvider : LocalSearchDataProvider
    {
        public override LoadData LoadDataDelegate => LoadData;

        private bool _isForFiltering;

        /// <summary>
        /// Null until DefaultVisitType is assigned.
        /// </summary>
        public override INameDataVm DefaultValue => DefaultVisitType;
        public StoreVisitTypeVm DefaultVisitType { get; set; }

        /// <summary>
        /// The "as" cast yields null when the registered mapper isn't an IMapper, and then the Map
        /// call in LoadData throws.
        /// </summary>
        protected IMapper Mapper => Locator.Current.GetService<IViewModelMapper>() as IMapper;

        public StoreVisitTypesDataProvider(bool isForFiltering = false)
        {
            _isForFiltering = isForFiltering;
        }

        /// <summary>
        /// The parameters are ignored, and the stored filtering flag is passed to GetStoreVisitTypes
        /// on every call.
        /// </summary>
        public async Task<IEnumerable<INameDataVm>> LoadData(params object[] apiCallParams)
        {
            var storeVisitTypes = await Locator.Current.GetService<IStoreVisitService>().GetStoreVisitTypes(_isForFiltering);
            return Mapper.Map<IList<StoreVisitTypeVm>>(storeVisitTypes);
        }
    }
}
