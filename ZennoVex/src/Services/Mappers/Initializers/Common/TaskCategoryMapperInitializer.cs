/*
 * Registers two-way AutoMapper maps between the app TaskCategory model and its API DTO, view model
 * and stored data row, one pair per layer. Every pair uses the IgnoreAllUnmapped extension and
 * ReverseMap with no member rules, so it relies on AutoMapper's name matching alone.
 */
using AutoMapper;
using ZennoVex.Extensions;
using ZennoVex.Models.Common;
using ZennoVex.Services.Api.Models.Common;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Services.Data.Models.Common;

namespace ZennoVex.Services.Mappers.Initializers.Common
{
    public class TaskCategoryMapperInitializer : IFullMapperInitializer
    {
        #region Implementation of IApiMapperInitializer

        public void InitializeApiMapping(IMapperConfigurationExpression config)
        {
            config.CreateMap<TaskCategoryDto, TaskCategory>()
                  .IgnoreAllUnmapped()
                  .ReverseMap();
        }

        #endregion

        #region Implementation of IViewModelMapperInitializer

        public void InitializeViewModelMapping(IMapperConfigurationExpression config)
        {
            config.CreateMap<TaskCategoryVm, TaskCategory>()
                  .IgnoreAllUnmapped()
                  .ReverseMap();
        }

        #endregion

        #region Implementation of IDataMapperInitializer

        public void InitializeDataMapping(IMapperConfigurationExpression config)
        {
            // Unlike the role and support group rows, this data row has no serialized fields and
            // maps straight by name.
            config.CreateMap<TaskCategoryData, TaskCategory>()
                  .IgnoreAllUnmapped()
                  .ReverseMap();
        }

        #endregion
    }
}
