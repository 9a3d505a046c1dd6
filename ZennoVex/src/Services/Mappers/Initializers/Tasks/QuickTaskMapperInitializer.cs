/*
 * Sets up the AutoMapper maps that move a quick task between API transfer objects, the QuickTask
 * model, stored QuickTaskData rows and view models. Each Initialize method only adds maps to the
 * configuration expression it is given, so the three can run in any order. Priority and status
 * values cross every boundary through the integer members PriorityInt and StatusInt, while the
 * Priority and Status members are left unmapped. For storage, nested users, roles and the
 * attachment are turned into strings and parsed back when a row is read.
 */
using AutoMapper;
using ZennoVex.Extensions;
using ZennoVex.Models.StoreVisits.Tasks;
using ZennoVex.Models.Tasks.QuickTasks;
using ZennoVex.Models.Tasks.QuickWalkTasks;
using ZennoVex.Services.Api.Models.Common;
using ZennoVex.Services.Api.Models.QuickWalks;
using ZennoVex.Services.Api.Models.Tasks;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Services.App.Models.Tasks;
using ZennoVex.Services.Data.Models.Tasks;

namespace ZennoVex.Services.Mappers.Initializers.Tasks
{
    public class QuickTaskMapperInitializer : IFullMapperInitializer
    {
        #region IApiMapperInitializer implementation

        public void InitializeApiMapping(IMapperConfigurationExpression config)
        {
            // Inbound map from the first DTO shape. The DTO's Priority and Status go into
            // PriorityInt and StatusInt, and the same-named domain members are explicitly ignored.
            // Several DTO fields are renamed on the way in: PreDistributedTaskId becomes
            // ParentTaskId, DistributionTaskStatus becomes ParentTaskStatusInt and Assigned
            // becomes AssignedUser. DeferredActionIds are never taken from the DTO.
            config.CreateMap<QuickTaskDto, QuickTask>()
                .IgnoreAllUnmapped()
                .ForMember(dest => dest.Priority, opts => opts.Ignore())
                .ForMember(dest => dest.PriorityInt, opts => opts.MapFrom(quickTaskModel => quickTaskModel.Priority))
                .ForMember(dest => dest.Status, opts => opts.Ignore())
                .ForMember(dest => dest.DeferredActionIds, opts => opts.Ignore())
                .ForMember(dest => dest.ParentTaskId, opts => opts.MapFrom(quickTaskModel => quickTaskModel.PreDistributedTaskId))
                .ForMember(dest => dest.StatusInt, opts => opts.MapFrom(quickTaskModel => quickTaskModel.Status))
                .ForMember(dest => dest.ParentTaskStatusInt, opts => opts.MapFrom(quickTaskModel => quickTaskModel.DistributionTaskStatus))
                .ForMember(dest => dest.QuickWalkStatusInt, opts => opts.MapFrom(quickTaskModel => quickTaskModel.QuickWalkStatus))
                .ForMember(dest => dest.SelectedLocationId, opts => opts.MapFrom(quickTaskModel => quickTaskModel.SelectedLocation))
                .ForMember(dest => dest.AssignedUser, opts => opts.MapFrom(quickTaskModel => quickTaskModel.Assigned));

            // QuickTaskDto2 uses PredistrTaskId for the parent task. Unlike the map above, it has
            // no explicit rule for parent task status, quick walk status or selected location.
            config.CreateMap<QuickTaskDto2, QuickTask>()
                .IgnoreAllUnmapped()
                .ForMember(dest => dest.Priority, opts => opts.Ignore())
                .ForMember(dest => dest.PriorityInt, opts => opts.MapFrom(quickTaskModel => quickTaskModel.Priority))
                .ForMember(dest => dest.Status, opts => opts.Ignore())
                .ForMember(dest => dest.ParentTaskId, opts => opts.MapFrom(quickTaskModel => quickTaskModel.PredistrTaskId))
                .ForMember(dest => dest.DeferredActionIds, opts => opts.Ignore())
                .ForMember(dest => dest.StatusInt, opts => opts.MapFrom(quickTaskModel => quickTaskModel.Status))
                .ForMember(dest => dest.AssignedUser, opts => opts.MapFrom(quickTaskModel => quickTaskModel.Assigned));

            // Outbound counterpart of the QuickTaskDto2 map. Each rename is reversed, and Id
            // passes through ToNullableLong, so the DTO receives whatever that extension returns
            // for the domain Id.
            config.CreateMap<QuickTask, QuickTaskDto2>()
                .IgnoreAllUnmapped()
                .ForMember(dest => dest.Priority, opts => opts.MapFrom(quickTaskModel => quickTaskModel.PriorityInt))
                .ForMember(dest => dest.Status, opts => opts.MapFrom(quickTaskModel => quickTaskModel.StatusInt))
                .ForMember(dest => dest.Assigned, opts => opts.MapFrom(quickTask => quickTask.AssignedUser))
                .ForMember(dest => dest.PredistrTaskId, opts => opts.MapFrom(quickTaskModel => quickTaskModel.ParentTaskId))
                .ForMember(dest => dest.Id, options => options.MapFrom(src => src.Id.ToNullableLong()));

            // Reverses every rename from the first inbound map so the QuickTaskDto shape
            // round-trips. QuickWalkId also passes through ToNullableLong, like Id.
            config.CreateMap<QuickTask, QuickTaskDto>()
                .IgnoreAllUnmapped()
                .ForMember(dest => dest.QuickWalkId, opts => opts.MapFrom(quickTaskModel => quickTaskModel.QuickWalkId.ToNullableLong()))
                .ForMember(dest => dest.Priority, opts => opts.MapFrom(quickTaskModel => quickTaskModel.PriorityInt))
                .ForMember(dest => dest.Status, opts => opts.MapFrom(quickTaskModel => quickTaskModel.StatusInt))
                .ForMember(dest => dest.PreDistributedTaskId, opts => opts.MapFrom(quickTaskModel => quickTaskModel.ParentTaskId))
                .ForMember(dest => dest.DistributionTaskStatus, opts => opts.MapFrom(quickTaskModel => quickTaskModel.ParentTaskStatusInt))
                .ForMember(dest => dest.QuickWalkStatus, opts => opts.MapFrom(quickTaskModel => quickTaskModel.QuickWalkStatusInt))
                .ForMember(dest => dest.SelectedLocation, opts => opts.MapFrom(quickTask => quickTask.SelectedLocationId))
                .ForMember(dest => dest.Assigned, opts => opts.MapFrom(quickTask => quickTask.AssignedUser))
                .ForMember(dest => dest.Id, options => options.MapFrom(src => src.Id.ToNullableLong()));
        }

        #endregion

        #region IDataMapperInitializer implementation

        public void InitializeDataMapping(IMapperConfigurationExpression config)
        {
            // Storage map. It has no IgnoreAllUnmapped call, so members without a rule here fall
            // back to AutoMapper's name matching. Each nested object is written with Serialize
            // into its matching Json-suffixed column.
            config.CreateMap<QuickTask, QuickTaskData>()
                .ForMember(dest => dest.Priority, options => options.MapFrom(src => src.PriorityInt))
                .ForMember(dest => dest.Status, options => options.MapFrom(src => src.StatusInt))
                .ForMember(dest => dest.CreatorJson, options => options.MapFrom(src => src.Creator.Serialize()))
                .ForMember(dest => dest.AttachmentJson, options => options.MapFrom(src => src.Attachment.Serialize()))
                .ForMember(dest => dest.AssignedUserJson, options => options.MapFrom(src => src.AssignedUser.Serialize()))
                .ForMember(dest => dest.AssignedRoleJson, options => options.MapFrom(src => src.AssignedRole.Serialize()))
                .ForMember(dest => dest.CompletedByJson, options => options.MapFrom(src => src.CompletedBy.Serialize()))
                .ForMember(dest => dest.OriginalAssignedJson, options => options.MapFrom(src => src.OriginalAssigned.Serialize()));

            // Reverses the storage map. Each Json column is parsed with Deserialize and an
            // explicit target type: Attachment, User or Role. Attachments is ignored, so only the
            // single Attachment is restored from a row and the collection is never filled here.
            config.CreateMap<QuickTaskData, QuickTask>()
                .ForMember(dest => dest.PriorityInt, options => options.MapFrom(src => src.Priority))
                .ForMember(dest => dest.StatusInt, options => options.MapFrom(src => src.Status))
                .ForMember(dest => dest.Attachment, options => options.MapFrom(src => src.AttachmentJson.Deserialize<Attachment>()))
                .ForMember(dest => dest.Creator, options => options.MapFrom(src => src.CreatorJson.Deserialize<User>()))
                .ForMember(dest => dest.AssignedRole, options => options.MapFrom(src => src.AssignedRoleJson.Deserialize<Role>()))
                .ForMember(dest => dest.AssignedUser, options => options.MapFrom(src => src.AssignedUserJson.Deserialize<User>()))
                .ForMember(dest => dest.CompletedBy, options => options.MapFrom(src => src.CompletedByJson.Deserialize<User>()))
                .ForMember(dest => dest.OriginalAssigned, options => options.MapFrom(src => src.OriginalAssignedJson.Deserialize<User>()))
                .ForMember(dest => dest.Attachments, options => options.Ignore());
        }

        #endregion

        #region IViewModelMapperInitializer implementation

        public void InitializeViewModelMapping(IMapperConfigurationExpression config)
        {
            // ReverseMap makes each view-model map work in both directions, so the same rule
            // covers reading a view model into a QuickTask and writing one back out.
            config.CreateMap<QuickTaskStatus, QuickTaskStatusVm>().ReverseMap();

            config.CreateMap<QuickTaskVm, QuickTask>().IgnoreAllUnmapped().ReverseMap();

            // QuickTask backs several view models (QuickTaskVm, QuickWalkTaskVm and
            // FollowUpTaskVm). Each pairing is registered separately, with its own
            // IgnoreAllUnmapped call.
            config.CreateMap<QuickWalkTaskVm, QuickTask>().IgnoreAllUnmapped().ReverseMap();

            config.CreateMap<QuickTask, FollowUpTaskVm>().IgnoreAllUnmapped().ReverseMap();
        }

        #endregion
    }
}
