/*
 * Registers AutoMapper maps for store visits across three layers: API transfer objects to app
 * models, app models to and from stored data records, and app models to and from screen models.
 * One method per layer adds CreateMap entries to the configuration expression passed in, and the
 * instance keeps no state between them. The custom form response maps call IApiMapper through
 * Splat's Locator while a map runs, so that service must already be registered when such a
 * response is mapped. The data maps turn role lists, the form and the task into JSON text on write
 * and rebuild them on read. The data and screen maps turn null or NaN percentages into 0.
 */
using AutoMapper;
using ZennoVex.Extensions;
using ZennoVex.Models.Common;
using ZennoVex.Models.StoreVisits;
using ZennoVex.Services.Api.Models.CustomForm;
using ZennoVex.Services.Api.Models.StoreVisits;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Services.App.Models.CustomForms;
using ZennoVex.Services.App.Models.StoreVisits;
using ZennoVex.Services.Data.Models.StoreVisits;
using Splat;
using Syncfusion.DataSource.Extensions;
using System.Collections.Generic;
using System.Linq;
using StoreVisitSynchronizationDto = ZennoVex.Services.Api.Models.StoreVisits.StoreVisitsSynchronizationDto;

namespace ZennoVex.Services.Mappers.Initializers.StoreVisits
{
    /// <summary>
    /// Has no fields. None of the three methods reads anything set by another, so each layer's maps
    /// can be added to a configuration on their own.
    /// </summary>
    public class StoreVisitMapperInitializer : IFullMapperInitializer
    {
        /// <summary>
        /// Maps with no ForMember calls here fill destination members only where AutoMapper finds a
        /// matching name. Renaming a member on one side stops it being copied without any change in
        /// this method.
        /// </summary>
        public void InitializeApiMapping(IMapperConfigurationExpression config)
        {
            // Store visits synchronization
            config.CreateMap<StoreVisitSynchronizationDto, StoreVisitsData>();
            // These four sync maps rely wholly on matching names. Types used as nested members of
            // StoreVisitsData are converted through these maps when the sync DTO is mapped.
            config.CreateMap<StoreVisitTypeDto, Services.App.Models.StoreVisits.StoreVisitType>();
            config.CreateMap<StoreVisitSynchronizationMiscDataDto, Services.App.Models.StoreVisits.StoreVisitMiscData>();
            config.CreateMap<StoreVisitSyncDto, Services.App.Models.StoreVisits.StoreVisitSync>();
            config.CreateMap<StoreVisitShortDto, Services.App.Models.StoreVisits.StoreVisitShort>();
            // Store visit form
            config.CreateMap<ZennoVex.Services.Api.Models.ZennoVexApiModelsStoreVisitsCustomFormSectionModel, Services.App.Models.CustomForms.CustomFormSection>();
            // Two source shapes, the generated API model here and StoreVisitsCustomFormDto below,
            // both become StoreVisitsCustomForm. A change to the app form model may need checking
            // against both.
            config.CreateMap<ZennoVex.Services.Api.Models.ZennoVexApiModelsStoreVisitsCustomFormModel, Services.App.Models.StoreVisits.StoreVisitsCustomForm>();
            config.CreateMap<StoreVisitsCustomFormDto, Services.App.Models.StoreVisits.StoreVisitsCustomForm>();
            // Also available to AutoMapper for any nested member whose source and destination
            // types are these two section types.
            config.CreateMap<CustomFormSectionDto, Services.App.Models.CustomForms.CustomFormSection>();
            // IApiMapper is resolved from Locator at map time, not at configuration time. It must
            // therefore be registered before any response is mapped.
            config.CreateMap<Services.App.Models.CustomForms.CustomForm, StoreVisitCustomFormResponseDto>()
                .ForMember(dest => dest.Id, opts => opts.MapFrom(src => src.Id))
                .ForMember(dest => dest.CustomFormResponse, opts => opts.MapFrom((src, dest) => Locator.Current.GetService<IApiMapper>().Map<Services.App.Models.CustomForms.CustomForm, CustomFormAnswersDto>(src)));

            // The form is first built from the nested answers object by the shared API mapper. Id
            // is then taken from the response wrapper, not from the answers.
            config.CreateMap<StoreVisitCustomFormResponseDto, Services.App.Models.CustomForms.CustomForm>()
                .ForMember(dest => dest.Id, opts => opts.MapFrom(src => src.Id))
                .ConstructUsing((src, dest) => Locator.Current.GetService<IApiMapper>().Map<CustomFormAnswersDto, Services.App.Models.CustomForms.CustomForm>(src.CustomFormResponse));


            // The incoming ConductorType and ReceiverType values go only into the Int members, and
            // the typed members of the same name are left untouched. CustomFormName reads through
            // the nested form. Because this is an expression MapFrom, AutoMapper gives null rather
            // than throwing when CustomForm is null.
            config.CreateMap<ZennoVex.Services.Api.Models.ZennoVexApiModelsStoreVisitsStoreVisitModel, Services.App.Models.StoreVisits.StoreVisit>()
                .IgnoreAllUnmapped()
                .ForMember(dest => dest.ReceiverType, opts => opts.Ignore())
                .ForMember(dest => dest.ConductorType, opts => opts.Ignore())
                .ForMember(dest => dest.ConductorTypeInt, opts => opts.MapFrom(src => src.ConductorType))
                .ForMember(dest => dest.ReceiverTypeInt, opts => opts.MapFrom(src => src.ReceiverType))
                .ForMember(dest => dest.CustomFormName, opts => opts.MapFrom(src => src.CustomForm.Name));

            // Same member rules as the API visit model above. The AfterMap runs only after
            // ReceiverRoles has been filled by name matching.
            config.CreateMap<StoreVisitDetailsDto, Services.App.Models.StoreVisits.StoreVisit>()
                .IgnoreAllUnmapped()
                .ForMember(dest => dest.ReceiverType, opts => opts.Ignore())
                .ForMember(dest => dest.ConductorType, opts => opts.Ignore())
                .ForMember(dest => dest.ConductorTypeInt, opts => opts.MapFrom(src => src.ConductorType))
                .ForMember(dest => dest.ReceiverTypeInt, opts => opts.MapFrom(src => src.ReceiverType))
                .ForMember(dest => dest.CustomFormName, opts => opts.MapFrom(src => src.CustomForm.Name))
                .AfterMap((dto, visit) =>
                {
                    // LevelId is optional. When it is present it overwrites the LevelId on every
                    // receiver role that was already mapped. When it is absent, each role keeps
                    // the level it came with.
                    if (dto.LevelId.HasValue)
                    {
                        // Example: LevelId 7 and two mapped receiver roles with levels 2 and 4
                        // leave both roles at level 7. A null LevelId leaves 2 and 4 as they were.
                        visit.ReceiverRoles.ForEach(x => x.LevelId = dto.LevelId.Value);
                    }
                });
            // Role ids and names are renamed in both directions, so the role assignee DTO and Role
            // round-trip.
            config.CreateMap<StoreVisitRoleAssigneeDto, Role>()
                .IgnoreAllUnmapped()
                .ForMember(dest => dest.Id, opts => opts.MapFrom(src => src.RoleId))
                .ForMember(dest => dest.Name, opts => opts.MapFrom(src => src.RoleName));
            // Inverse of the map above: Id goes back to RoleId and Name to RoleName, so a role
            // taken from the DTO and sent back keeps both values.
            config.CreateMap<Role, StoreVisitRoleAssigneeDto>()
                .IgnoreAllUnmapped()
                .ForMember(dest => dest.RoleId, opts => opts.MapFrom(src => src.Id))
                .ForMember(dest => dest.RoleName, opts => opts.MapFrom(src => src.Name));
            // Store visit calendar
            config.CreateMap<ZennoVex.Services.Api.Models.ZennoVexApiModelsStoreVisitsStoreVisitCalendarResponseModel, Services.App.Models.StoreVisits.StoreVisit>()
                .ForMember(dest => dest.ScheduleDate, opts => opts.MapFrom(src => src.End))
                .ForMember(dest => dest.CustomFormName, opts => opts.MapFrom(src => src.CustomForm))
                .ForMember(dest => dest.ReceiverName, opts => opts.MapFrom(src => src.Receiver))
                .ForMember(dest => dest.ConductorName, opts => opts.MapFrom(src => src.Conductor))
                .ForMember(dest => dest.LocationName, opts => opts.MapFrom(src => src.Location))
                .ForMember(dest => dest.CustomForm, opts => opts.Ignore());

            // ConductorType is left unset by this map.
            config.CreateMap<StoreVisitConductorUserRoleDto, Services.App.Models.StoreVisits.StoreVisitConductorUserRole>()
                .IgnoreAllUnmapped()
                .ForMember(dest => dest.ConductorType, opt => opt.Ignore());
        }

        /// <summary>
        /// Percent and score use one rule: a null value becomes default 0, which is not NaN, so 0
        /// is stored. NaN is stored as 0, and a value such as 42.5 is stored unchanged. The stored
        /// columns therefore never hold NaN.
        /// </summary>
        public void InitializeDataMapping(IMapperConfigurationExpression config)
        {
            // Roles are stored twice: once as a comma-joined id index, for example "3,5" for ids 3
            // and 5, and once as full JSON that is read back later.
            config.CreateMap<Services.App.Models.StoreVisits.StoreVisit, StoreVisitData>()
                .ForMember(dest => dest.ConductorRolesIndex, options => options.MapFrom(src => string.Join(",", src.ConductorRoles.Select(x => x.Id))))
                .ForMember(dest => dest.ReceiversRolesIndex, options => options.MapFrom(src => string.Join(",", src.ReceiverRoles.Select(x => x.Id))))
                .ForMember(dest => dest.ReceiverTypeInt, opts => opts.MapFrom(src => src.ReceiverTypeInt))
                .ForMember(dest => dest.ConductorTypeInt, opts => opts.MapFrom(src => src.ConductorTypeInt))
                .ForMember(dest => dest.ConductorRolesJson, options => options.MapFrom(src => src.ConductorRoles.Serialize()))
                .ForMember(dest => dest.ReceiverRolesJson, options => options.MapFrom(src => src.ReceiverRoles.Serialize()))
                .ForMember(dest => dest.PercentComplete, options => options.MapFrom(src => double.IsNaN(src.PercentComplete ?? default) ? 0 : src.PercentComplete.GetValueOrDefault()))
                .ForMember(dest => dest.AverageScore, options => options.MapFrom(src => double.IsNaN(src.AverageScore ?? default) ? 0 : src.AverageScore.GetValueOrDefault()))
                .ForMember(dest => dest.CustomFormJson, options => options.MapFrom(src => src.CustomForm.Serialize()))
                .ForMember(dest => dest.TaskJson, options => options.MapFrom(src => src.Task.Serialize()));

            // Same storage layout as the full visit above, without the custom form JSON.
            config.CreateMap<BaseStoreVisit, StoreVisitData>()
                .ForMember(dest => dest.ConductorRolesIndex, options => options.MapFrom(src => string.Join(",", src.ConductorRoles.Select(x => x.Id))))
                .ForMember(dest => dest.ReceiversRolesIndex, options => options.MapFrom(src => string.Join(",", src.ReceiverRoles.Select(x => x.Id))))
                .ForMember(dest => dest.ConductorRolesJson, options => options.MapFrom(src => src.ConductorRoles.Serialize()))
                .ForMember(dest => dest.ReceiverRolesJson, options => options.MapFrom(src => src.ReceiverRoles.Serialize()))
                .ForMember(dest => dest.PercentComplete, options => options.MapFrom(src => double.IsNaN(src.PercentComplete ?? default) ? 0 : src.PercentComplete.GetValueOrDefault()))
                .ForMember(dest => dest.TaskJson, options => options.MapFrom(src => src.Task.Serialize()))
                .ForMember(dest => dest.TaskJson, options => options.MapFrom(src => src.Task.Serialize()))
                .ForMember(dest => dest.AverageScore, options => options.MapFrom(src => double.IsNaN(src.AverageScore ?? default) ? 0 : src.AverageScore.GetValueOrDefault()));


            // Roles come back only from the JSON columns. The comma-joined indexes are not read
            // here.
            config.CreateMap<StoreVisitData, BaseStoreVisit>()
                .ForMember(dest => dest.ConductorRoles, options => options.MapFrom(src => src.ConductorRolesJson.Deserialize<IList<Role>>()))
                .ForMember(dest => dest.ReceiverRoles, options => options.MapFrom(src => src.ReceiverRolesJson.Deserialize<IList<Role>>()))
                .ForMember(dest => dest.Task, options => options.MapFrom(src => src.TaskJson == null ? null : src.TaskJson.Deserialize<Services.App.Models.Tasks.DistributedTask>()));

            // Reverses the StoreVisit to StoreVisitData map: role lists, form and task are rebuilt
            // from their JSON columns.
            config.CreateMap<StoreVisitData, Services.App.Models.StoreVisits.StoreVisit>()
                .ForMember(dest => dest.ConductorRoles, options => options.MapFrom(src => src.ConductorRolesJson.Deserialize<IList<Role>>()))
                .ForMember(dest => dest.ReceiverRoles, options => options.MapFrom(src => src.ReceiverRolesJson.Deserialize<IList<Role>>()))
                .ForMember(dest => dest.CustomFormGuid, options => options.Ignore())
                .ForMember(dest => dest.CustomForm, options => options.MapFrom(src => src.CustomFormJson == null ? null : src.CustomFormJson.Deserialize<Services.App.Models.StoreVisits.StoreVisitsCustomForm>()))
                .ForMember(dest => dest.Task, options => options.MapFrom(src => src.TaskJson == null ? null : src.TaskJson.Deserialize<Services.App.Models.Tasks.DistributedTask>()));

            // Only the members listed here are filled. Every other member of the visit keeps its
            // default.
            config.CreateMap<StoreVisitShort, Services.App.Models.StoreVisits.StoreVisit>()
                .IgnoreAllUnmapped()
                .ForMember(dest => dest.ConductorId, opts => opts.MapFrom(src => src.ConductorRoleId ?? src.ConductorId))
                .ForMember(dest => dest.ReceiverId, opts => opts.MapFrom(src => src.ReceiverRoleId ?? src.ReceiverId))
                .ForMember(dest => dest.Status, opts => opts.MapFrom(src => src.Status.ConvertToEnum<StoreVisitStatus>()))
                .ForMember(dest => dest.ConductorType, opts => opts.MapFrom(src => src.ConductorRoleId.HasValue ? AssigneeType.Role : AssigneeType.User))
                .ForMember(dest => dest.ReceiverType, opts => opts.MapFrom(src => src.ReceiverRoleId.HasValue ? AssigneeType.Role : AssigneeType.User))
                .AfterMap((src, dest) =>
                {
                    // The short record has no role list, so a single-role list is built from the
                    // id and name. Role-typed visits then carry the same role shape as full
                    // visits. This must run after the members above, because it reads the
                    // already-merged ConductorId.
                    if (dest.ConductorType == AssigneeType.Role)
                    {
                        // Example: ConductorRoleId 12 and ConductorId 40 give ConductorId 12 and
                        // type Role, so the list holds one role with Id "12". If ConductorRoleId
                        // is null, the type is User and ConductorRoles is not set here.
                        dest.ConductorRoles = new List<Role> { new Role { Id = dest.ConductorId.ToString(), Name = dest.ConductorName } };
                    }
                    // Same rule for the receiver: ReceiverRoleId decides both the merged
                    // ReceiverId and the Role type checked here.
                    if (dest.ReceiverType == AssigneeType.Role)
                    {
                        // The role Id is the merged ReceiverId as text, which matches the string
                        // Ids kept in role JSON and in the comma-joined index.
                        dest.ReceiverRoles = new List<Role> { new Role { Id = dest.ReceiverId.ToString(), Name = dest.ReceiverName } };
                    }
                });
        }

        /// <summary>
        /// Screen maps pass through the percentage and score rule from the data maps, so a view
        /// model never shows NaN.
        /// </summary>
        public void InitializeViewModelMapping(IMapperConfigurationExpression config)
        {
            // ReverseMap makes the sorting conversion work both ways between the app model and the
            // screen model.
            config.CreateMap<Services.App.Models.Common.Sorting<StoreVisitSortType>, SortingVm<StoreVisitSortTypeVm>>()
                .IgnoreAllUnmapped()
                .ReverseMap();

            // Has no member rules of its own. Which members reach the base visit depends on
            // IgnoreAllUnmapped together with name matching.
            config.CreateMap<StoreVisitShortVm, Services.App.Models.StoreVisits.BaseStoreVisit>()
               .IgnoreAllUnmapped();

            // The screen always gets a finite percentage: null and NaN both show as 0.
            config.CreateMap<Services.App.Models.StoreVisits.BaseStoreVisit, StoreVisitVm>()
                .IgnoreAllUnmapped()
                .ForMember(dest => dest.PercentComplete, options => options.MapFrom(src => double.IsNaN(src.PercentComplete ?? default) ? 0 : src.PercentComplete.GetValueOrDefault()));
            // ConductedOn is shown as ConductedDate. The same rule is repeated in the StoreVisit
            // map below, so a change here usually needs the same change there.
            config.CreateMap<Services.App.Models.StoreVisits.BaseStoreVisit, StoreVisitShortVm>()
              .IgnoreAllUnmapped()
              .ForMember(dest => dest.ConductedDate, options => options.MapFrom(src => src.ConductedOn))
              .ForMember(dest => dest.PercentComplete, options => options.MapFrom(src => double.IsNaN(src.PercentComplete ?? default) ? 0 : src.PercentComplete.GetValueOrDefault()));

            // A separate map for the full visit type. Its rules match the base visit map above:
            // date renamed and percentage made finite.
            config.CreateMap<Services.App.Models.StoreVisits.StoreVisit, StoreVisitShortVm>()
               .IgnoreAllUnmapped()
               .ForMember(dest => dest.ConductedDate, options => options.MapFrom(src => src.ConductedOn))
               .ForMember(dest => dest.PercentComplete, options => options.MapFrom(src => double.IsNaN(src.PercentComplete ?? default) ? 0 : src.PercentComplete.GetValueOrDefault()));

            // Screen-to-model maps copy only same-named members.
            config.CreateMap<StoreVisitVm, Services.App.Models.StoreVisits.StoreVisit>()
                .IgnoreAllUnmapped();

            // Receiver and Conductor are built as new UserVm objects from the flat id and name. A
            // null id becomes 0. For example, ReceiverId null with a name set gives a UserVm with
            // Id 0 and that name. AverageScore follows the same null-or-NaN-to-0 rule as
            // PercentComplete.
            config.CreateMap<Services.App.Models.StoreVisits.StoreVisit, StoreVisitVm>()
                .IgnoreAllUnmapped()
                .ForMember(dest => dest.PercentComplete, options => options.MapFrom(src => double.IsNaN(src.PercentComplete ?? default) ? 0 : src.PercentComplete.GetValueOrDefault()))
                .ForMember(dest => dest.AverageScore, options => options.MapFrom(src => double.IsNaN(src.AverageScore ?? default) ? 0 : src.AverageScore.GetValueOrDefault()))
                .ForMember(dest => dest.Receiver, options => options.MapFrom(src => new UserVm { Id = src.ReceiverId.GetValueOrDefault(), Name = src.ReceiverName }))
                .ForMember(dest => dest.Conductor, options => options.MapFrom(src => new UserVm { Id = src.ConductorId.GetValueOrDefault(), Name = src.ConductorName }));

            // Visit types convert both ways between model and screen model.
            config.CreateMap<StoreVisitType, StoreVisitTypeVm>()
                .IgnoreAllUnmapped()
               .ReverseMap();

            // Display options are converted both ways through two separate maps instead of
            // ReverseMap, so each direction is changed on its own.
            config.CreateMap<Services.App.Models.StoreVisits.StoreVisitsDisplayingOptions, StoreVisitsDisplayingOptionsVm>()
                .IgnoreAllUnmapped();

            // Reverse direction of the display options map above. It has no member rules, so the
            // result depends on matching names.
            config.CreateMap<StoreVisitsDisplayingOptionsVm, Services.App.Models.StoreVisits.StoreVisitsDisplayingOptions>()
               .IgnoreAllUnmapped();

            // Only the model to screen direction is registered, so a screen conductor role cannot
            // be mapped back with these maps.
            config.CreateMap<Services.App.Models.StoreVisits.StoreVisitConductorUserRole, StoreVisitConductorUserRoleVm>()
                .IgnoreAllUnmapped();
        }
    }
}
