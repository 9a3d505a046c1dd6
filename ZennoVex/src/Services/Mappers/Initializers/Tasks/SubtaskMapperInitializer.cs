/*
 * Registers AutoMapper maps that convert Subtask to and from API models, DTOs, a storage record
 * and view models. Each of the three methods adds maps to the configuration expression it is
 * given, and a map only takes effect once the caller builds a mapper from that configuration.
 * Subtask holds priority and status twice: as typed values (Priority is cast to and from int) and
 * as strings. Each map chooses which form crosses the boundary. Role and the assigned user are
 * reduced to an id or JSON on the way out and rebuilt on the way in.
 */
#region

using AutoMapper;
using ZennoVex.Extensions;
using ZennoVex.Models.Tasks.Subtasks;
using ZennoVex.Services.Api.Models;
using ZennoVex.Services.Api.Models.Tasks;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Services.App.Models.Tasks;
using ZennoVex.Services.Data.Models.Tasks;

#endregion

namespace ZennoVex.Services.Mappers.Initializers.Tasks
{
    public class SubtaskMapperInitializer : IFullMapperInitializer
    {
        #region IFullMapperInitializer Members

        public void InitializeApiMapping(IMapperConfigurationExpression config)
        {
            // Only the string forms are filled from this model, and the typed Priority and Status
            // are ignored. A Subtask mapped from here therefore keeps its Priority default until
            // something else sets it.
            config.CreateMap<ZennoVexApiModelsTasksPreDistributedTaskSubTaskModel, Subtask>()
                  .IgnoreAllUnmapped()
                  .ForMember(dest => dest.Title,
                             opts => { opts.MapFrom(src => src.Name); })
                  .ForMember(dest => dest.Priority,
                             opts => { opts.Ignore(); })
                  .ForMember(dest => dest.PriorityString,
                             opts => { opts.MapFrom(src => src.PriorityStr); })
                  .ForMember(dest => dest.Status,
                             opts => { opts.Ignore(); })
                  .ForMember(dest => dest.StatusString,
                             opts => { opts.MapFrom(source => source.Status); });

            // Unlike the inbound map above, this sends both forms: PriorityStr from the string and
            // Priority as the enum's int value. A round trip through this model drops the numeric
            // value, because the inbound map ignores it.
            config.CreateMap<Subtask, ZennoVexApiModelsTasksPreDistributedTaskSubTaskModel>()
                  .IgnoreAllUnmapped()
                  .ForMember(dest => dest.PriorityStr,
                             opts => { opts.MapFrom(src => src.PriorityString); })
                  .ForMember(dest => dest.Priority,
                             opts => { opts.MapFrom(src => (int) src.Priority); })
                  .ForMember(dest => dest.Name,
                             opts => { opts.MapFrom(src => src.Title); });

            // In this model the incoming Priority feeds PriorityString, not the typed Priority.
            // Resolution and ResolutionStr carry the two status forms.
            config.CreateMap<ZennoVexApiModelsTasksDistributedSubTaskModel, Subtask>()
                  .IgnoreAllUnmapped()
                  .ForMember(dest => dest.Title,
                             opts => { opts.MapFrom(src => src.Name); })
                  .ForMember(dest => dest.Priority,
                             opts => { opts.Ignore(); })
                  .ForMember(dest => dest.PriorityString,
                             opts => { opts.MapFrom(src => src.Priority); })
                  .ForMember(dest => dest.Status,
                             opts => { opts.MapFrom(src => src.Resolution); })
                  .ForMember(dest => dest.StatusString,
                             opts => { opts.MapFrom(source => source.ResolutionStr); });

            // Mirrors the map above, pair for pair, so a Subtask sent out and read back keeps
            // Title, PriorityString, Status and StatusString.
            config.CreateMap<Subtask, ZennoVexApiModelsTasksDistributedSubTaskModel>()
                  .IgnoreAllUnmapped()
                  .ForMember(dest => dest.Name,
                             opts => { opts.MapFrom(src => src.Title); })
                  .ForMember(dest => dest.Priority,
                             opts => { opts.MapFrom(src => src.PriorityString); })
                  .ForMember(dest => dest.Resolution,
                             opts => { opts.MapFrom(src => src.Status); })
                  .ForMember(dest => dest.ResolutionStr,
                             opts => { opts.MapFrom(source => source.StatusString); });

            // RoleId uses a null-conditional, so a Subtask without a Role gives a null RoleId
            // instead of failing. The DTO carries priority only as the string form.
            config.CreateMap<Subtask, SubtaskDto>()
                  .ForMember(dest => dest.StartDate,
                             opts => { opts.MapFrom(src => src.StartDate); })
                  .ForMember(dest => dest.DueDate,
                             opts => { opts.MapFrom(src => src.DueDate); })
                  .ForMember(dest => dest.Id,
                             opts => { opts.MapFrom(src => src.Id); })
                  .ForMember(dest => dest.Title,
                             opts => { opts.MapFrom(src => src.Title); })
                  .ForMember(dest => dest.Description,
                             opts => { opts.MapFrom(src => src.Description); })
                  .ForMember(dest => dest.RoleId,
                             opts => { opts.MapFrom((src, dst) => src.Role?.Id.ToLong()); })
                  .ForMember(dest => dest.Priority,
                             opts => { opts.MapFrom(src => src.PriorityString); })
                  .ForMember(dest => dest.EstimatedWorkEffort,
                             opts => { opts.MapFrom(src => src.EstWorkEffort); });

            // PriorityInt is the enum's underlying int. The map below reverses it.
            config.CreateMap<Subtask, RecurringSubtaskDto>()
                  .ForMember(dest => dest.PriorityInt,
                             opts => { opts.MapFrom(src => (int) src.Priority); })
                  .ForMember(dest => dest.EstimatedWorkEffort,
                             opts => { opts.MapFrom(src => src.EstWorkEffort); });

            // A C# cast from int to an enum does not check that the value matches a defined
            // member, so an out-of-range PriorityInt still becomes a Priority value.
            config.CreateMap<RecurringSubtaskDto, Subtask>()
                  .ForMember(dest => dest.Priority,
                             opts => { opts.MapFrom(src => (Priority) src.PriorityInt.ToInt()); })
                  .ForMember(dest => dest.EstWorkEffort,
                             opts => { opts.MapFrom(src => src.EstimatedWorkEffort); });

            // AfterMap runs after the member maps, so it alone decides Role. A RoleId of 42 yields
            // a new Role whose only set field is Id "42", and a null RoleId yields a null Role.
            config.CreateMap<SubtaskDto, Subtask>()
                  .IgnoreAllUnmapped()
                  .ForMember(dest => dest.StartDate,
                             opts => opts.MapFrom(src => src.StartDate))
                  .ForMember(dest => dest.DueDate,
                             opts => opts.MapFrom(src => src.DueDate))
                  .ForMember(dest => dest.Id,
                             opts => opts.MapFrom(src => src.Id))
                  .ForMember(dest => dest.Title,
                             opts => opts.MapFrom(src => src.Title))
                  .ForMember(dest => dest.Description,
                             opts => opts.MapFrom(src => src.Description))
                  .ForMember(dest => dest.Priority,
                             opts => opts.MapFrom(src => src.Priority.ConvertToEnum<Priority>()))
                  .ForMember(dest => dest.EstWorkEffort,
                             opts => opts.MapFrom(src => src.EstimatedWorkEffort))
                  .AfterMap((dto, subtask) => { subtask.Role = dto.RoleId.HasValue ? new Role {Id = dto.RoleId.ToString()} : null; });

            // ReverseMap registers the opposite direction with the same member matching, so
            // translations map both ways.
            config.CreateMap<SubtaskTranslationDto, SubtaskTranslation>()
                  .ReverseMap();
        }

        /// <summary>
        /// Maps between Subtask and its stored record, where nested objects are kept as JSON text.
        /// </summary>
        public void InitializeDataMapping(IMapperConfigurationExpression config)
        {
            // The string forms of priority and status are stored. AssignedTo and Role are written
            // through the Serialize extension into the JSON columns.
            config.CreateMap<Subtask, SubtaskData>()
                  .ForMember(dest => dest.Priority,
                             options => { options.MapFrom(src => src.PriorityString); })
                  .ForMember(dest => dest.Status,
                             options => { options.MapFrom(src => src.StatusString); })
                  .ForMember(dest => dest.AssignedToJson,
                             options => { options.MapFrom(src => src.AssignedTo.Serialize()); })
                  .ForMember(dest => dest.RoleJson,
                             options => { options.MapFrom(src => src.Role.Serialize()); });

            // The stored priority string goes back into the typed Priority, not PriorityString, so
            // AutoMapper's conversion between the two types decides the result. The stored status
            // comes back only as StatusString.
            config.CreateMap<SubtaskData, Subtask>()
                  .ForMember(dest => dest.Priority,
                             options => { options.MapFrom(src => src.Priority); })
                  .ForMember(dest => dest.StatusString,
                             options => { options.MapFrom(src => src.Status); })
                  .ForMember(dest => dest.AssignedTo,
                             options => { options.MapFrom(src => src.AssignedToJson.Deserialize<User>()); })
                  .ForMember(dest => dest.Role,
                             options => { options.MapFrom(src => src.RoleJson.Deserialize<Role>()); });
        }

        /// <summary>
        /// View-model maps are registered in both directions with ReverseMap.
        /// </summary>
        public void InitializeViewModelMapping(IMapperConfigurationExpression config)
        {
            config.CreateMap<SubtaskStatus, SubtaskStatusVm>()
                  .ReverseMap();

            // The IgnoreAllUnmapped call comes before ReverseMap, so it is applied to the
            // Subtask-to-SubtaskVm direction.
            config.CreateMap<Subtask, SubtaskVm>()
                  .IgnoreAllUnmapped()
                  .ReverseMap();
        }

        #endregion
    }
}
