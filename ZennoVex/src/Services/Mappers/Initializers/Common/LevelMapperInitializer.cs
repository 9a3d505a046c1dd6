/*
 * Registers two-way maps between the Level model and its API DTOs and view model. Only the API and
 * view-model initializer interfaces are implemented, so no data-layer map for Level is set up
 * here.
 */
using AutoMapper;
using ZennoVex.Extensions;
using ZennoVex.Models.Common;
using ZennoVex.Services.Api.Models.Common;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Services.Data.Models.Common;

namespace ZennoVex.Services.Mappers.Initializers.Common
{
    public class LevelMapperInitializer : IApiMapperInitializer, IViewModelMapperInitializer
    {
        public void InitializeApiMapping(IMapperConfigurationExpression config)
        {
            config.CreateMap<Level, LevelShortDto>()
                .IgnoreAllUnmapped()
                .ReverseMap();

            config.CreateMap<Level, LevelDto>()
                .IgnoreAllUnmapped()
                .ReverseMap();

            // Unlike the other Level maps, IgnoreAllUnmapped is not applied here in either
            // direction.
            config.CreateMap<LevelItemDto, Level>()
                .ReverseMap();
        }

        public void InitializeViewModelMapping(IMapperConfigurationExpression config)
        {
            config.CreateMap<LevelVm, Level>()
                .IgnoreAllUnmapped()
                .ReverseMap();
        }
    }
}
