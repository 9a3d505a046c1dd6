/*
 * Maps distribution departments between API DTOs, view models and data records, and fixes up
 * nested roles and locations in AfterMap steps that run once the plain members are copied. On the
 * API side every role gets the department's id. On the data side, roles and locations are kept in
 * JSON string fields, which are serialized and deserialized by hand in each direction.
 */
using AutoMapper;
using ZennoVex.Extensions;
using ZennoVex.Models.Common;
using ZennoVex.Services.Api.Models.Common;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Services.Data.Models.Common;

namespace ZennoVex.Services.Mappers.Initializers.Common
{
    public class DistributionDepartmentMapperInitializer : IFullMapperInitializer
    {
        public void InitializeApiMapping(IMapperConfigurationExpression config)
        {
            
            config.CreateMap<DistributionDepartmentDto, DistributionDepartment>()
                .AfterMap((dto, department) =>
                {
                    // Roles has already been mapped from the DTO at this point, and a null Roles
                    // collection would throw. ReverseMap does not carry this AfterMap, so
                    // model-to-DTO mapping leaves role ids untouched.
                    foreach (var role in department.Roles)
                    {
                        role.DepartmentId = dto.Id.ToLong();
                    }
                })
                .IgnoreAllUnmapped()
                .ReverseMap();

            config.CreateMap<DepartmentInfoModelDto, DistributionDepartment>()
                .IgnoreAllUnmapped()
                .ReverseMap();

        }

        public void InitializeViewModelMapping(IMapperConfigurationExpression config)
        {
            config.CreateMap<DistributionDepartmentVm, DistributionDepartment>()
                .IgnoreAllUnmapped()
                .ReverseMap();


            config.CreateMap<DistributionDepartmentVm, DepartmentInfoModelVm>()
                .IgnoreAllUnmapped()
                .ReverseMap();
        }

        public void InitializeDataMapping(IMapperConfigurationExpression config)
        {
            config.CreateMap<DistributionDepartmentData, DistributionDepartment>()
                .AfterMap((data, department) =>
                {
                    department.Roles = data.RolesJson.Deserialize<Role[]>();
                    department.Locations = data.LocationsJson.Deserialize<Location[]>();
                })
                .IgnoreAllUnmapped();

            // This is a separate map rather than a ReverseMap because the JSON step has to run in
            // the opposite direction.
            config.CreateMap<DistributionDepartment, DistributionDepartmentData>()
                .AfterMap((department, data) =>
                {
                    data.RolesJson = department.Roles.Serialize();
                    data.LocationsJson = department.Locations.Serialize();
                })
                .IgnoreAllUnmapped();
        }
    }
}
