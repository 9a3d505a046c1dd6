/*
 * Configures AutoMapper mappings between API transfer objects and app models for coloring settings
 * and login information.
 */
using AutoMapper;
using ZennoVex.Services.App.Models.App;
using ZennoVex.Services.App.Models.Common;

using ApiApp = ZennoVex.Services.Api.Models.App;
using ApiCommon = ZennoVex.Services.Api.Models.Common;
using ZennoVex.Extensions;

namespace ZennoVex.Services.Mappers.Initializers.App
{
    public class AppMapperInitializer : IApiMapperInitializer
    {
        public void InitializeApiMapping(IMapperConfigurationExpression config)
        {
            // ReverseMap also creates the app-to-DTO map.
            config.CreateMap<ApiCommon.CustomColoringRangeDto, CustomColoringRange>()
                .ReverseMap();

            config.CreateMap<ApiCommon.CustomColoringDto, CustomColoring>()
                .ReverseMap();

            // There is no ReverseMap here, so only the DTO-to-app direction exists, and AuthType
            // is filled through ConvertToEnum rather than AutoMapper's own conversion.
            config.CreateMap<ApiApp.AuthLoginInfoDto, AuthLoginInfo>()
                .ForMember(dest => dest.AuthType, options => options
                    .MapFrom(src => src.AuthType.ConvertToEnum<AuthTypes>()));
        }
    }
}
