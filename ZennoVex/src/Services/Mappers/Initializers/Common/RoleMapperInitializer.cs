/*
 * Registers AutoMapper maps that carry the app Role model and its permissions, level and
 * department info between API transfer objects, view models and stored data rows. Each method only
 * adds maps to the configuration it is given, so none takes effect until that configuration builds
 * a mapper. They share no state and can run in any order. The stored row keeps permissions, level
 * and department as serialized text, which the data maps turn back into objects.
 */
using AutoMapper;
using AutoMapper.Configuration;
using ZennoVex.Extensions;
using ZennoVex.Models.Common;
using ZennoVex.Services.Api.Models.Common;
using ZennoVex.Services.Api.Models;
using ZennoVex.Services.Api.Models.Tasks;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Services.Data.Models.Common;

namespace ZennoVex.Services.Mappers.Initializers.Common
{
    public class RoleMapperInitializer : IFullMapperInitializer
    {
        #region Implementation of IApiMapperInitializer

        public void InitializeApiMapping(IMapperConfigurationExpression config)
        {
            // Permissions are left unmapped here, so a Role read from this API type keeps its
            // default or existing Permissions value.
            config.CreateMap<ZennoVexCommonRolesRoleDto, Role>()
                  .IgnoreAllUnmapped()
                  .ForMember(dest => dest.Permissions, options => options.Ignore());

            config.CreateMap<ZennoVexApiModelsCommonRoleModel, Role>()
                  .IgnoreAllUnmapped();

            config.CreateMap<ZennoVexCommonRolesPermissionsDto, RolePermissions>()
                  .ReverseMap();

            config.CreateMap<RoleDto, Role>()
                  .ForMember(
                       dest => dest.UpdatedAt, options => options.MapFrom(src => src.UpdatedAt))
                  .ReverseMap();

            // Unwraps the nested role: Id comes from RoleId as text and Name from the inner Role
            // object.
            config.CreateMap<RoleDto2, Role>()
                  .IgnoreAllUnmapped()
                  .ForMember(
                       dest => dest.Id, options => options.MapFrom(src => src.RoleId.ToString()))
                  .ForMember(
                       dest => dest.Name, options => options.MapFrom(src => src.Role.Name));

            // The reverse of the map above is written as its own map, flattening Department to its
            // Id and rebuilding the nested role info by hand.
            config.CreateMap<Role, RoleDto2>()
                  .IgnoreAllUnmapped()
                  .ForMember(
                       dest => dest.RoleId, options => options.MapFrom(src => src.Id))
                  .ForMember(
                       dest => dest.DepartmentId, options => options.MapFrom(src => src.Department.Id))
                  .AfterMap((role, dto2) =>
                  {
                      // A department Id of 0 is sent out as null. For example, department 0 gives
                      // DepartmentId null, while department 7 keeps 7.
                      if (dto2.DepartmentId == 0)
                      {
                          dto2.DepartmentId = null;
                      }

                      // Runs after member mapping, so this replaces any nested role info set
                      // earlier, with Id converted through ToLong.
                      dto2.Role = new RoleInfoModel
                      {
                          Id   = role.Id.ToLong(),
                          Name = role.Name
                      };
                  });

            config.CreateMap<LevelShortDto, Level>()
                  .IgnoreAllUnmapped()
                  .ReverseMap();

            config.CreateMap<ShortRoleDepartmentDto, Role>()
                  .IgnoreAllUnmapped()
                  .ReverseMap();

            config.CreateMap<RoleDepartmentDto, Role>()
                  .IgnoreAllUnmapped()
                  .ReverseMap();

            config.CreateMap<RolesSynchronizationDto, RolesSynchronizationInfo>();

            config.CreateMap<DepartmentInfoModel, DepartmentInfoModelDto>()
                  .IgnoreAllUnmapped()
                  .ReverseMap();
        }

        #endregion        

        #region Implementation of IViewModelMapperInitializer

        public void InitializeViewModelMapping(IMapperConfigurationExpression config)
        {
            config.CreateMap<RoleVm, Role>()
                  .IgnoreAllUnmapped()
                  .ReverseMap();

            // Name is taken from RealName, but the opposite map below has no such rule, so Name
            // does not flow back into RealName there.
            config.CreateMap<RoleLevelVm, Role>()
                  .IgnoreAllUnmapped()
                  .ForMember(
                       dest => dest.Name, options =>
                                          options.MapFrom(
                                              (src, dest) => src.RealName));

            config.CreateMap<Role, RoleLevelVm>()
                  .IgnoreAllUnmapped();

            // IncludeBase reuses the member rules of the RoleVm to Role map. The Role to RoleVm
            // base used next exists only through the ReverseMap above.
            config.CreateMap<SvRoleVm, Role>()
                  .IncludeBase<RoleVm, Role>();

            config.CreateMap<Role, SvRoleVm>()
                  .IncludeBase<Role, RoleVm>();

            config.CreateMap<RoleVm, RoleLevelVm>()
                  .IgnoreAllUnmapped()
                  .ReverseMap();

            config.CreateMap<DepartmentInfoModel, DepartmentInfoModelVm>()
                  .IgnoreAllUnmapped()
                  .ReverseMap();
        }

        #endregion

        #region Implementation of IDataMapperInitializer

        public void InitializeDataMapping(IMapperConfigurationExpression config)
        {
            // Rebuilds the nested objects from the row's serialized text, and must stay in step
            // with the Role to RoleData map below, which writes the same fields with Serialize.
            config.CreateMap<RoleData, Role>()
                  .ForMember(
                       dest => dest.Permissions, options =>
                                                 options.MapFrom(
                                                     src => src.PermissionsJson.Deserialize<RolePermissions>()))
                  .ForMember(
                       dest => dest.Level, options =>
                                           options.MapFrom(
                                               src => src.LevelJson.Deserialize<Level>()))
                  .ForMember(
                       dest => dest.Department, options =>
                                                options.MapFrom(
                                                    src => src.DepartmentInfo.Deserialize<DepartmentInfoModel>()));

            // LevelName is read with a null check, so a Role without a Level leaves it null.
            config.CreateMap<Role, RoleData>()
                  .ForMember(
                       dest => dest.LevelName, options =>
                                           options.MapFrom(
                                               (src, dest) => src.Level?.Name))
                  .ForMember(
                       dest => dest.LevelJson, options =>
                                           options.MapFrom(
                                               src => src.Level.Serialize()))
                  .ForMember(
                       dest => dest.DepartmentInfo, options =>
                                                options.MapFrom(
                                                    src => src.Department.Serialize()))
                  .ForMember(
                       dest => dest.PermissionsJson, options =>
                                                     options.MapFrom(
                                                         src => src.Permissions.Serialize()));
        }

        #endregion
    }
}
