/*
 * Registers maps that turn several API location DTOs and organization locations into the Location
 * model. It also builds selector and search items from organization locations, and copies
 * locations to and from view models and data records. Most maps run one way from the API; only the
 * LocationDto, LocationVm and LocationData maps are also reversed.
 */
using AutoMapper;
using ZennoVex.Extensions;
using ZennoVex.Models.Common;
using ZennoVex.Models.ElasticSearch;
using ZennoVex.Services.Api.Models;
using ZennoVex.Services.Api.Models.Common;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Services.Data.Models.Common;
using ZennoVex.ViewModels.Popups.Selectors.Models;

namespace ZennoVex.Services.Mappers.Initializers.Common
{
    public class LocationMapperInitializer : IFullMapperInitializer
    {
        public void InitializeApiMapping(IMapperConfigurationExpression config)
        {
            
            config.CreateMap<ZennoVexCommonLocationsLocationDto, Location>()
                .IgnoreAllUnmapped();

            // This is the only map here without IgnoreAllUnmapped.
            config.CreateMap<ZennoVexApiModelsLocationModel, Location>();

            // ReverseMap also reverses these three MapFrom settings, so the same members are
            // copied back into LocationDto.
            config.CreateMap<LocationDto, Location>()
                .IgnoreAllUnmapped()
                .ForMember(dest => dest.ParentId, opts => opts.MapFrom(src => src.ParentId))
                .ForMember(dest => dest.IsLocation, opts => opts.MapFrom(src => src.IsLocation))
                .ForMember(dest => dest.LevelName, opts => opts.MapFrom(src => src.LevelName))
                .ReverseMap();

            config.CreateMap<OrganizationLocationDto, OrganizationLocation>()
                .IgnoreAllUnmapped();

            config.CreateMap<OrganizationLocation, Location>()
                .IgnoreAllUnmapped();

            config.CreateMap<LocationsSynchronizationDto, LocationsSynchronizationInfo>()
                .IgnoreAllUnmapped();
        }

        public void InitializeViewModelMapping(IMapperConfigurationExpression config)
        {
            config.CreateMap<Location, LocationVm>()
                .IgnoreAllUnmapped()
                .ReverseMap();
            
            // The display name joins the short and full names: ShortName "N1" and Name "North"
            // give "N1 - North". A null ShortName leaves a leading " - ".
            config.CreateMap<OrganizationLocation, ElasticSearchOptionValueVm>()
                .ForMember(dest => dest.Name, opts => opts.MapFrom(src => $"{src.ShortName} - {src.Name}"))
                .IgnoreAllUnmapped();

            // Uses the same name format as the search option above.
            config.CreateMap<OrganizationLocation, MarkedNameItemVm>()
                .ForMember(dest => dest.Name, opts => opts.MapFrom(src => $"{src.ShortName} - {src.Name}"))
                .IgnoreAllUnmapped();
        }
        
        public void InitializeDataMapping(IMapperConfigurationExpression config)
        {
            config.CreateMap<LocationData, Location>()
                .IgnoreAllUnmapped()
                .ReverseMap();
        }
    }
}
