/*
 * Loads every corporate department for a selector that searches locally and maps the DTOs to view
 * models. An empty server result instead shows a toast and yields an empty list.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ZennoVex.Models.Common;
using ZennoVex.Resources;
using AutoMapper;
using Splat;
using ZennoVex.Helpers;
using ZennoVex.Providers;
using ZennoVex.Services.App.Services.Common;
using ZennoVex.Services.Mappers;
using ZennoVex.ViewModels.Popups.Selectors.Models;
using ToastNotifier = ZennoVex.Providers.ToastNotifier;

namespace ZennoVex.ViewModels.Popups.Selectors.DataProvider.PreDistributed
{
    public class PreDistributedDepartmentDataProvider : LocalSearchDataProvider
    {
        public override LoadData LoadDataDelegate => LoadData;

        /// <summary>
        /// Returns a new "None" entry on every read, so two reads are never the same instance.
        /// </summary>
        public override INameDataVm DefaultValue =>
            new CorporateDepartmentVm
            {
                Name = AppStrings.None
            };

        private ICorporateDepartmentService CorporateDepartmentService =>
            Locator.Current.GetService<ICorporateDepartmentService>();

        private IViewModelMapper Mapper => Locator.Current.GetService<IViewModelMapper>();

        public async Task<IEnumerable<INameDataVm>> LoadData(params object[] apiCallParams)
        {
            var corporateDepartmentDtos = await CorporateDepartmentService.GetAll(true);
            // Only a non-null empty list takes this branch. It shows the Error string as an Info
            // toast; a null result goes on to the mapper.
            if (corporateDepartmentDtos != null && corporateDepartmentDtos.Count == 0)
            {
                AppStrings.Error.ToToast(ToastNotifier.ToastType.Info);
                return new List<INameDataVm>();
            }

            return Mapper.Map<IList<CorporateDepartmentVm>>(corporateDepartmentDtos);
        }
    }
}
