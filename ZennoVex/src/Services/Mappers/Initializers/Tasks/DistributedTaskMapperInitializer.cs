/*
 * Registers AutoMapper maps that move distributed tasks between layers. API DTOs become the
 * DistributedTask domain model. The domain model converts to and from the flat DistributedTaskData
 * record, where nested objects are held as JSON strings. It also converts to and from view models.
 * The three Initialize methods only add maps to the configuration they are given and share no
 * state. Maps here resolve others at map time, such as the list converter calling the
 * DistributedTask20Dto map, so every map involved must be registered on the same configuration
 * before mapping runs.
 */
using System;
using AutoMapper;
using System.Collections.Generic;
using Newtonsoft.Json;
using ZennoVex.Extensions;
using ZennoVex.Services.Api.Models.StoreVisits;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Services.App.Models.StoreVisits;
using ZennoVex.Services.Data.Models.Tasks;
using ZennoVex.Services.App.Models.Tasks;
using ZennoVex.Services.App.Models.Tasks.Requirements;
using ZennoVex.Services.Api.Models.Common;
using ZennoVex.Services.Api.Models.Tasks;
using ZennoVex.Services.Api.Models.Tasks.StoreVisitTasks;
using ZennoVex.Models.StoreVisits;
using ZennoVex.Models.StoreVisits.Tasks;
using ZennoVex.Models.Tasks;
using AutoMapper.Configuration;
using ZennoVex.Models.Tasks.DistributedTasks;
using ZennoVex.Models.Tasks.StoreVisitTasks;
using Xamarin.Forms.Internals;
using ZennoVex.Models.CustomForms;
using ZennoVex.Services.Api.Models;

namespace ZennoVex.Services.Mappers.Initializers.Tasks
{
    /// <summary>
    /// Splits registration into API, local-data and view-model groups so each can be applied to a
    /// configuration separately.
    /// </summary>
    public class DistributedTaskMapperInitializer : IFullMapperInitializer
    {
        /// <summary>
        /// For the first three DTO maps, the enum-typed Priority and Status are ignored and only
        /// their integer forms are filled. PriorityInt comes from the parent's Priority through
        /// ToNullableInt, and falls back to -1 when there is no Parent or the conversion yields
        /// null.
        /// </summary>
        public void InitializeApiMapping(IMapperConfigurationExpression config)
        {
            // Description is assigned directly in AfterMap, after member mapping has run, so this
            // DTO's description always ends up on the task.
            config.CreateMap<StoreVisitTaskDto, DistributedTask>()
                .IgnoreAllUnmapped()
                .ForMember(dest => dest.Priority, opts => opts.Ignore())
                .ForMember(dest => dest.PriorityInt, opts => opts.MapFrom(src => src.Parent != null ? src.Parent.Priority.ToNullableInt() ?? -1 : -1))
                .ForMember(dest => dest.Status, opts => opts.Ignore())
                .ForMember(dest => dest.StatusInt, opts => opts.MapFrom(src => src.Resolution))
                .AfterMap((src, dest) => { dest.Description = src.Description; });

            config.CreateMap<DistributedTaskDto, DistributedTask>()
                .IgnoreAllUnmapped()
                .ForMember(dest => dest.Priority, opts => opts.Ignore())
                .ForMember(dest => dest.PriorityInt, opts => opts.MapFrom(src => src.Parent != null ? src.Parent.Priority.ToNullableInt() ?? -1 : -1))
                .ForMember(dest => dest.Status, opts => opts.Ignore())
                .ForMember(dest => dest.StatusInt, opts => opts.MapFrom(src => src.Resolution));

            config.CreateMap<ZennoVexApiModelsTasksDistributedTaskModel, DistributedTask>()
                .IgnoreAllUnmapped()
                .ForMember(dest => dest.Priority, opts => opts.Ignore())
                .ForMember(dest => dest.PriorityInt, opts => opts.MapFrom(src => src.Parent != null ? src.Parent.Priority.ToNullableInt() ?? -1 : -1))
                .ForMember(dest => dest.Status, opts => opts.Ignore())
                .ForMember(dest => dest.StatusInt, opts => opts.MapFrom(src => src.Resolution));

            // Maps the newer DTO shape, whose member names differ (CompletionDate,
            // CompletedByUser, ParentCorporateTask, CurrentUser) and are wired explicitly to the
            // domain names.
            config.CreateMap<DistributedTask20Dto, DistributedTask>()
                .IgnoreAllUnmapped()
                .ForMember(dest => dest.CompletedAt, opts => opts.MapFrom(src => src.CompletionDate))
                .ForMember(dest => dest.CompletedBy, opts => opts.MapFrom(src => src.CompletedByUser))
                .ForMember(dest => dest.Location, opts => opts.MapFrom(src => src.Location))
                .ForMember(dest => dest.Parent, opts => opts.MapFrom(src => src.ParentCorporateTask))
                .ForMember(dest => dest.AssignedUser, opts => opts.MapFrom(src => src.CurrentUser))
                .ForMember(dest => dest.Status, opts => opts.Ignore())
                .ForMember(dest => dest.StatusInt, opts => opts.MapFrom(src => src.Resolution))
                .AfterMap((src, dst, ctx) =>
                {
                    // Called only after every member, including StatusInt, has been assigned, so
                    // it works on the fully mapped task.
                    dst.SetTranslations();
                });

            // Lighter variant of the map above: Parent, Viewers and Requirements are left unset
            // and SetTranslations is not called.
            config.CreateMap<DistributedTask20Dto, MinifiedDistributedTask>()
                .IgnoreAllUnmapped()
                .ForMember(dest => dest.CompletedAt, opts => opts.MapFrom(src => src.CompletionDate))
                .ForMember(dest => dest.CompletedBy, opts => opts.MapFrom(src => src.CompletedByUser))
                .ForMember(dest => dest.Location, opts => opts.MapFrom(src => src.Location))
                .ForMember(dest => dest.Parent, opts => opts.Ignore())
                .ForMember(dest => dest.AssignedUser, opts => opts.MapFrom(src => src.CurrentUser))
                .ForMember(dest => dest.Status, opts => opts.Ignore())
                .ForMember(dest => dest.StatusInt, opts => opts.MapFrom(src => src.Resolution))
                .ForMember(dest => dest.Viewers, opts => opts.Ignore())
                .ForMember(dest => dest.Requirements, opts => opts.Ignore());

            // Flattens groups of corporate task plus its distributed tasks into one list. A null
            // input gives null and an empty input gives an empty list. For example, two groups
            // holding 3 and 2 tasks produce 5 tasks.
            config.CreateMap<IList<CorporateTaskWithDistributionDto>, IList<DistributedTask>>().ConvertUsing((src, dst, ctx) =>
            {
                if (src == null)
                {
                    return null;
                }

                var items = new List<DistributedTask>();
                foreach (var item in src)
                {
                    // The corporate task is mapped once per group, so all tasks of that group
                    // share the same CorporateTask instance.
                    var domainCorporateTask = ctx.Mapper.Map<CorporateTaskDto, CorporateTask>(item.CorporateTask);
                    var distributedTasks = ctx.Mapper.Map<IList<DistributedTask20Dto>, IList<DistributedTask>>(item.DistributedTasks);
                    // Overwrites whatever Parent the DistributedTask20Dto map set from
                    // ParentCorporateTask, so each task points at its group's corporate task.
                    // ForEach here is the IList extension from Xamarin.Forms.Internals.
                    distributedTasks.ForEach(x => x.Parent = domainCorporateTask);
                    items.AddRange(distributedTasks);
                }

                return items;
            });

            // Builds the payload for reopening a task with a comment. HasAttachments is true only
            // when Attachments is non-null and holds at least one item.
            config.CreateMap<Comment, CommentReopenDto>()
                .IgnoreAllUnmapped()
                .ForMember(dest => dest.Comment, opts => opts.MapFrom(src => src.Text))
                .ForMember(dest => dest.CommentGuid, opts => opts.MapFrom(src => src.UniqueGuid))
                .ForMember(dest => dest.HasAttachments, opts => opts.MapFrom(src => src.Attachments != null && src.Attachments.Count > 0))
                .ForMember(dest => dest.NotifyUsers, opts => opts.MapFrom(src => src.NotifyAll));
        }

        /// <summary>
        /// The local store keeps nested objects as JSON strings through the Serialize extension. It
        /// keeps priority and status as their integer forms.
        /// </summary>
        public void InitializeDataMapping(IMapperConfigurationExpression config)
        {
            // The parent's identifiers are copied into separate columns. Each is null when the
            // task has no Parent, so a task without a parent keeps no parent ids.
            config.CreateMap<DistributedTask, DistributedTaskData>()
                .ForMember(dest => dest.ParentStoreVisitId, options => options.MapFrom(src => src.Parent != null ? src.Parent.ParentStoreVisitId : null))
                .ForMember(dest => dest.SectionId, options => options.MapFrom(src => src.Parent != null ? src.Parent.SectionId : null))
                .ForMember(dest => dest.QuestionId, options => options.MapFrom(src => src.Parent != null ? src.Parent.QuestionId : null))
                .ForMember(dest => dest.ParentQuickWalkId, options => options.MapFrom(src => src.Parent != null ? src.Parent.ParentQuickWalkId : null))
                .ForMember(dest => dest.ParentId, options => options.MapFrom(src => src.Parent != null ? src.Parent.Id : null))
                .ForMember(dest => dest.Priority, options => options.MapFrom(src => src.PriorityInt))
                .ForMember(dest => dest.Status, options => options.MapFrom(src => src.StatusInt))
                .ForMember(dest => dest.CreatorJson, options => options.MapFrom(src => src.Creator.Serialize()))
                .ForMember(dest => dest.AssignedUserJson, options => options.MapFrom(src => src.AssignedUser.Serialize()))
                .ForMember(dest => dest.OriginalUserJson, options => options.MapFrom(src => src.OriginalUser.Serialize()))
                .ForMember(dest => dest.LocationJson, options => options.MapFrom(src => src.Location.Serialize()))
                .ForMember(dest => dest.ViewedByJson, options => options.MapFrom(src => src.Viewers.Serialize()))
                .ForMember(dest => dest.CompletedByJson, options => options.MapFrom(src => src.CompletedBy.Serialize()))
                .ForMember(dest => dest.StoreVisitJson, options => options.MapFrom(src => src.StoreVisit.Serialize()))
                .ForMember(dest => dest.StoreVisitLocationJson, options => options.MapFrom(src => src.StoreVisitLocation.Serialize()))
                .ForMember(dest => dest.StoreVisitTypeJson, options => options.MapFrom(src => src.StoreVisitType.Serialize()))
                .ForMember(dest => dest.ParentJson, options => options.MapFrom(src => src.Parent.Serialize()))
                .ForMember(dest => dest.ChangeStatusCommentJson, options => options.MapFrom(src => src.ChangeStatusComment.Serialize()))
                .AfterMap((src, dst) =>
                {
                    // TimeSpan DueTime is stored as a tick count. For example, 1 h 30 min is 5,400
                    // s × 10,000,000 = 54,000,000,000 ticks. No value is stored as null.
                    if (src.DueTime.HasValue)
                    {
                        dst.DueTimeTicks = src.DueTime.Value.Ticks;
                    }
                    else
                    {
                        dst.DueTimeTicks = null;
                    }
                });

            // Inverse of the map above. Each JSON column is read back with the concrete type it
            // was written from. Parent is rebuilt from ParentJson alone, not from the separate
            // parent id columns.
            config.CreateMap<DistributedTaskData, DistributedTask>()
                .ForMember(dest => dest.PriorityInt, options => options.MapFrom(src => src.Priority))
                .ForMember(dest => dest.StatusInt, options => options.MapFrom(src => src.Status))
                .ForMember(dest => dest.Creator, options => options.MapFrom(src => src.CreatorJson.Deserialize<User>()))
                .ForMember(dest => dest.AssignedUser, options => options.MapFrom(src => src.AssignedUserJson.Deserialize<User>()))
                .ForMember(dest => dest.OriginalUser, options => options.MapFrom(src => src.OriginalUserJson.Deserialize<User>()))
                .ForMember(dest => dest.Location, options => options.MapFrom(src => src.LocationJson.Deserialize<Location>()))
                .ForMember(dest => dest.Viewers, options => options.MapFrom(src => src.ViewedByJson.Deserialize<List<User>>()))
                .ForMember(dest => dest.CompletedBy, options => options.MapFrom(src => src.CompletedByJson.Deserialize<User>()))
                .ForMember(dest => dest.StoreVisit, options => options.MapFrom(src => src.StoreVisitJson.Deserialize<StoreVisit>()))
                .ForMember(dest => dest.StoreVisitLocation, options => options.MapFrom(src => src.StoreVisitLocationJson.Deserialize<Location>()))
                .ForMember(dest => dest.StoreVisitType, options => options.MapFrom(src => src.StoreVisitTypeJson.Deserialize<StoreVisitType>()))
                .ForMember(dest => dest.Parent, options => options.MapFrom(src => src.ParentJson.Deserialize<CorporateTask>()))
                .ForMember(dest => dest.ChangeStatusComment, options => options.MapFrom(src => src.ChangeStatusCommentJson.Deserialize<Comment>()))
                .AfterMap((src, dst) =>
                {
                    // Rebuilding the TimeSpan from the stored ticks restores the exact value
                    // written by the opposite map, and null stays null.
                    if (src.DueTimeTicks.HasValue)
                    {
                        dst.DueTime = new TimeSpan(src.DueTimeTicks.Value);
                    }
                    else
                    {
                        dst.DueTime = null;
                    }
                });
        }

        /// <summary>
        /// View-model maps, most of them made two-way with ReverseMap so edited view models can be
        /// mapped back onto tasks.
        /// </summary>
        public void InitializeViewModelMapping(IMapperConfigurationExpression config)
        {
            // Status enum to and from its view-model counterpart, both directions.
            config.CreateMap<DistributedTaskStatus, DistributedTaskStatusVm>().ReverseMap();

            // IgnoreAllUnmapped is applied before ReverseMap on each of these task maps.
            config.CreateMap<DistributedTaskVm, DistributedTask>()
                .IgnoreAllUnmapped()
                .ReverseMap();

            config.CreateMap<DistributedTask, FollowUpTaskVm>()
                .IgnoreAllUnmapped()
                .ReverseMap();

            // One-way map for showing a task among a custom form's previous answers.
            config.CreateMap<DistributedTask, CustomFormPreviousAnswerFieldTaskVm>()
                .IgnoreAllUnmapped()
                .AfterMap((src, dst, ctx) =>
                {
                    // Prefers the assigned role's name. It falls back to the assigned user's name
                    // when there is no role or the role has no name, and gives null when neither
                    // is available.
                    dst.AssignedToStr = src.AssignedRole?.Name ?? src.AssignedUser?.Name;
                });

            // Two-way map between a store-visit task item and the domain task.
            config.CreateMap<StoreVisitTaskItem, DistributedTask>()
                .IgnoreAllUnmapped()
                .ReverseMap();

            // Store visit type DTO to and from its view model.
            config.CreateMap<StoreVisitTypeDto, StoreVisitTypeVm>().ReverseMap();
        }
    }
}
