/*
 * Registers AutoMapper maps between the app-level CorporateDepartment and its API DTOs, view model
 * and data record. Every map ends in ReverseMap, so each registration covers both directions and
 * all four shapes can be converted to and from CorporateDepartment.
 */
using AutoMapper;
using ZennoVex.Extensions;
using ZennoVex.Models.Common;
using ZennoVex.Services.Api.Models;
using ZennoVex.Services.Api.Models.Common;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Services.Data.Models.Common;

namespace ZennoVex.Services.Mappers.Initializers.Common
{
    public class DepartmentMapperInitializer : IFullMapperInitializer
    {
        public void InitializeApiMapping(IMapperConfigurationExpression config)
        {
            // Two different API DTOs map onto CorporateDepartment, so either can be produced from
            // the same app model or turned into it.
            config.CreateMap<Api.Models.DepartmentDto, CorporateDepartment>()
                .IgnoreAllUnmapped()
                .ReverseMap();

            config.CreateMap<CorporateDepartmentDto, CorporateDepartment>()
                .IgnoreAllUnmapped()
                .ReverseMap();

        }

        public void InitializeViewModelMapping(IMapperConfigurationExpression config)
        {
            config.CreateMap<CorporateDepartmentVm, CorporateDepartment>()
                .IgnoreAllUnmapped()
                .ReverseMap();
        }

        public void InitializeDataMapping(IMapperConfigurationExpression config)
        {
            config.CreateMap<CorporateDepartmentData, CorporateDepartment>().IgnoreAllUnmapped().ReverseMap();
        }
    }
}
