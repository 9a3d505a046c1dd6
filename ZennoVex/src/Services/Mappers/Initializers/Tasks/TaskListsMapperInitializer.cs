/*
 * Builds AutoMapper maps for task lists at two layers: API DTOs to app models, and app models to
 * view models. InitializeApiMapping turns transport DTOs into TaskListItem, Assignee and statistic
 * models. Along the way it moves numeric priority and distribution fields into their int-backed
 * properties and fills in a distribution target when none is sent. InitializeViewModelMapping
 * flattens statistic objects into fixed-order filter lists, maps sorting, filters, display options
 * and task records into view models, and folds several task status enums into
 * CorporateTaskStatusVm. Both methods only add maps to the given configuration, so maps used
 * inside converters must be registered in that same configuration.
 */
using System;
using System.Collections.Generic;
using AutoMapper;
using ZennoVex.Extensions;
using ZennoVex.Models.Common;
using ZennoVex.Models.Tasks.CorporateTasks;
using ZennoVex.Models.Tasks.TaskLists;
using ZennoVex.Services.Api.Models.Tasks.TaskLists;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Services.App.Models.Tasks;
using ZennoVex.Services.App.Models.Tasks.TaskLists;

namespace ZennoVex.Services.Mappers.Initializers.Tasks
{
    /// <summary>
    /// Holds no state; it only contributes maps, so the same instance can serve both the API and
    /// the view-model configuration.
    /// </summary>
    public class TaskListsMapperInitializer : IApiMapperInitializer, IViewModelMapperInitializer
	{
		#region IApiMapperInitializer

		public void InitializeApiMapping(IMapperConfigurationExpression config)
		{
            // ReverseMap registers the opposite direction too, so statistics and assignees can be
            // sent back to the API with the same member rules.
            config.CreateMap<TasksStatisticDto, TasksStatistic>()
                .IgnoreAllUnmapped()
                .ReverseMap();

            config.CreateMap<AssigneeDto, Assignee>()
                .IgnoreAllUnmapped()
                .ReverseMap();

            // Priority, Status and DistributionTarget on the model are ignored here; the DTO's
            // priority goes into PriorityInt and its target string into DistributionTargetString.
            // When the DTO target is null, the role flag picks the enum name. For example, a null
            // target with IsRoleBasedTask true gives "Roles", and with false gives "Users". Any
            // non-null string is copied unchanged.
            config.CreateMap<TaskListItemDto, TaskListItem>()
			    .ForMember(dest => dest.DistributionDate, opts => opts.MapFrom(src => src.DistributionDate))
			    .ForMember(dest => dest.Priority, opts => opts.Ignore())
			    .ForMember(dest => dest.PriorityInt, opts => opts.MapFrom(src => src.Priority))
			    .ForMember(dest => dest.Status, opts => opts.Ignore())
		        .ForMember(dest => dest.CreatedByLocationId, opts => opts.MapFrom(src => src.CreatedByLocationId))
			    .ForMember(dest => dest.StartDate, opts => opts.MapFrom(src => src.StartDate))
			    .ForMember(dest => dest.DueDate, opts => opts.MapFrom(src => src.DueDate))
			    .ForMember(dest => dest.DistributionTarget, opts => opts.Ignore())
			    .ForMember(dest => dest.DistributionTargetString, opts => opts.MapFrom((src, dest) => src.DistributionTarget ?? (src.IsRoleBasedTask ? DistributionTarget.Roles.ToString() : DistributionTarget.Users.ToString())))
			    .ForMember(dest => dest.DistributionTypeInt, opts => opts.MapFrom(src => src.DistributionType));

            // Recurring DTOs map into the same TaskListItem type as quick-task DTOs. Priority is
            // handled the same way, landing in PriorityInt.
            config.CreateMap<TaskListRecurringItemDto, TaskListItem>()
                .IgnoreAllUnmapped()
	            .ForMember(dest => dest.Priority, opts => opts.Ignore())
	            .ForMember(dest => dest.PriorityInt, opts => opts.MapFrom(src => src.Priority));

            // Only Items is converted, and each element goes through the TaskListItemDto map
            // above. All other properties of the list DTO are dropped.
            config.CreateMap<QuickTasksListDto, IList<TaskListItem>>()
                .ConvertUsing((src, dst, context) => context.Mapper.Map<IList<TaskListItemDto>, IList<TaskListItem>>(src.Items));
        }

		#endregion

        #region IViewModelMapperInitializer

        public void InitializeViewModelMapping(IMapperConfigurationExpression config)
        {
            // Each sorting map runs both ways so a view model sort choice can be turned back into
            // the app model sent on.
            config.CreateMap<Sorting<AdvancedTaskListSortingType>, SortingVm<AdvancedTaskListSortingTypeVm>>()
                .IgnoreAllUnmapped()
                .ReverseMap();

            config.CreateMap<Sorting<QuickTaskListSortingType>, SortingVm<QuickTaskListSortingTypeVm>>()
                .IgnoreAllUnmapped()
                .ReverseMap();

            config.CreateMap<Sorting<RecurringTaskListSortingType>, SortingVm<RecurringTaskListSortingTypeVm>>()
                .IgnoreAllUnmapped()
                .ReverseMap();

            // The destination passed in is replaced, not filled, and entries keep the order
            // written here. For example, ClosedCount 4, CompletedCount 2 and DistributedCount 7
            // give [Closed 4, CompletedInLast30Days 2, Distributed 7]. CompletedCount feeds the
            // last-30-days entry.
            config.CreateMap<QuickTaskListStatusesStatistic, IList<FilterVm<QuickTaskListStatusVm>>>()
                .ConvertUsing((src, dst, context) =>
                {
                    dst = new List<FilterVm<QuickTaskListStatusVm>>
                    {
                        new FilterVm<QuickTaskListStatusVm>
                        {
                            Count = src.ClosedCount,
                            Value = QuickTaskListStatusVm.Closed
                        },
                        new FilterVm<QuickTaskListStatusVm>
                        {
                            Count = src.CompletedCount,
                            Value = QuickTaskListStatusVm.CompletedInLast30Days
                        },
                        new FilterVm<QuickTaskListStatusVm>
                        {
                            Count = src.DistributedCount,
                            Value = QuickTaskListStatusVm.Distributed
                        }
                    };
                    return dst;
                });

            // Always yields four entries in the order Draft, Active, OnHold, Complete, each taking
            // the matching count from the statistic.
            config.CreateMap<RecurringTasksStatusesStatistic, IList<FilterVm<RecurringTaskListStatusVm>>>()
                .ConvertUsing((src, dst, context) =>
                {
                    dst = new List<FilterVm<RecurringTaskListStatusVm>>
                    {
                        new FilterVm<RecurringTaskListStatusVm>
                        {
                            Count = src.DraftsCount,
                            Value = RecurringTaskListStatusVm.Draft
                        },
                        new FilterVm<RecurringTaskListStatusVm>
                        {
                            Count = src.ActiveCount,
                            Value = RecurringTaskListStatusVm.Active
                        },
                        new FilterVm<RecurringTaskListStatusVm>
                        {
                            Count = src.OnHoldCount,
                            Value = RecurringTaskListStatusVm.OnHold
                        },
                        new FilterVm<RecurringTaskListStatusVm>
                        {
                            Count = src.CompletedCount,
                            Value = RecurringTaskListStatusVm.Complete
                        }
                    };

                    return dst;
                });

            // Always yields five entries. The All count is read from AllCount as given, not summed
            // from the other four, so the totals need not agree.
            config.CreateMap<QuickTaskListTypesStatistic, IList<FilterVm<QuickTaskTypeVm>>>()
                .ConvertUsing((src, dst, context) =>
                {
                    dst = new List<FilterVm<QuickTaskTypeVm>>
                    {
                        new FilterVm<QuickTaskTypeVm>
                        {
                            Count = src.AllCount,
                            Value = QuickTaskTypeVm.All
                        },
                        new FilterVm<QuickTaskTypeVm>
                        {
                            Count = src.RoleTasksCount,
                            Value = QuickTaskTypeVm.Role
                        },
                        new FilterVm<QuickTaskTypeVm>
                        {
                            Count = src.UserTasksCount,
                            Value = QuickTaskTypeVm.User
                        },
                        new FilterVm<QuickTaskTypeVm>
                        {
                            Count = src.QuickWalkTasksCount,
                            Value = QuickTaskTypeVm.QuickWalk
                        },
                        new FilterVm<QuickTaskTypeVm>
                        {
                            Count = src.VisitFollowUpTasksCount,
                            Value = QuickTaskTypeVm.VisitFollowUp
                        }
                    };
                    return dst;
                });

            // Same pattern as the quick types, but with four entries and StoreVisits in place of
            // the quick-walk and follow-up kinds.
            config.CreateMap<AdvancedTaskListTypesStatistic, IList<FilterVm<AdvancedTaskTypeVm>>>()
                .ConvertUsing((src, dst, context) =>
                {
                    dst = new List<FilterVm<AdvancedTaskTypeVm>>
                    {
                        new FilterVm<AdvancedTaskTypeVm>
                        {
                            Count = src.AllCount,
                            Value = AdvancedTaskTypeVm.All
                        },
                        new FilterVm<AdvancedTaskTypeVm>
                        {
                            Count = src.RoleTasksCount,
                            Value = AdvancedTaskTypeVm.Roles
                        },
                        new FilterVm<AdvancedTaskTypeVm>
                        {
                            Count = src.UserTasksCount,
                            Value = AdvancedTaskTypeVm.Users
                        },
                        new FilterVm<AdvancedTaskTypeVm>
                        {
                            Count = src.StoreVisitTasksCount,
                            Value = AdvancedTaskTypeVm.StoreVisits
                        }
                    };

                    return dst;
                });

            // Builds a new item each time, with the category Id becoming Value and TaskCount
            // becoming Count.
            config.CreateMap<RecurringTaskListCategoryStatistic, RecurringCategoryItemVm>()
                .ConvertUsing((src, dst, context) =>
                {
                    dst = new RecurringCategoryItemVm
                    {
                        Value = src.Id,
                        Title = src.Title,
                        Count = src.TaskCount
                    };
                    return dst;
                });
            // Filter maps run both ways so a selected view model filter can be sent back as an
            // app-model filter.
            config.CreateMap<Filter<AdvancedTaskStatus>, FilterVm<AdvancedTaskStatusVm>>()
                .IgnoreAllUnmapped()
                .ReverseMap();

            config.CreateMap<RecurringCategoryItem, RecurringCategoryItemVm>()
                .IgnoreAllUnmapped()
                .ReverseMap();

            config.CreateMap<Filter<QuickTaskListStatus>, FilterVm<QuickTaskListStatusVm>>()
                .IgnoreAllUnmapped()
                .ReverseMap();

            config.CreateMap<Filter<RecurringTaskListStatus>, FilterVm<RecurringTaskListStatusVm>>()
                .IgnoreAllUnmapped()
                .ReverseMap();

            config.CreateMap<Filter<QuickTaskType>, FilterVm<QuickTaskTypeVm>>()
                .IgnoreAllUnmapped()
                .ReverseMap();

            config.CreateMap<Filter<AdvancedTaskType>, FilterVm<AdvancedTaskTypeVm>>()
                .IgnoreAllUnmapped()
                .ReverseMap();

            // Only Assignee to AssigneeVm is set here; the reverse map is declared separately
            // below so Id and Name can be mapped explicitly.
            config.CreateMap<Assignee, AssigneeVm>()
                .IgnoreAllUnmapped();

            config.CreateMap<AssigneeVm, Assignee>()
                .IgnoreAllUnmapped()
                .ForMember(dest => dest.Id, opts => opts.MapFrom(src => src.Id))
                .ForMember(dest => dest.Name, opts => opts.MapFrom(src => src.Name));

            // Advanced and quick display options map one way here; their reverse maps are declared
            // below with AssignedTo mapped explicitly. Recurring options use ReverseMap instead.
            config.CreateMap<AdvancedTaskListDisplayOptions, AdvancedTaskListDisplayOptionsVm>()
                .IgnoreAllUnmapped();

            config.CreateMap<QuickTaskListDisplayOptions, QuickTaskListDisplayOptionsVm>()
                .IgnoreAllUnmapped();

            config.CreateMap<RecurringTaskListDisplayOptions, RecurringTaskListDisplayOptionsVm >()
                .IgnoreAllUnmapped()
                .ReverseMap();

            config.CreateMap<AdvancedTaskListDisplayOptionsVm, AdvancedTaskListDisplayOptions>()
                .IgnoreAllUnmapped()
                .ForMember(dest => dest.AssignedTo, opts => opts.MapFrom(src => src.AssignedTo));

            config.CreateMap<QuickTaskListDisplayOptionsVm, QuickTaskListDisplayOptions>()
                .IgnoreAllUnmapped()
                .ForMember(dest => dest.AssignedTo, opts => opts.MapFrom(src => src.AssignedTo));

            // Users and Role on the model feed AssignedUsers and AssignedRole on the view model.
            config.CreateMap<TaskListItem, TaskListItemVm>()
                .IgnoreAllUnmapped()
                .ForMember(dest => dest.DistributionDate, opts => opts.MapFrom(src => src.DistributionDate))
                .ForMember(dest => dest.AssignedUsers, opts => opts.MapFrom(src => src.Users))
                .ForMember(dest => dest.AssignedRole, opts => opts.MapFrom(src => src.Role));

            // UsersCount and SubTasksCount are read from the collections' Count. The AfterMap
            // below runs after member mapping, so its values replace anything mapped for those
            // members.
            config.CreateMap<CorporateTask, TaskListItemVm>()
                .IgnoreAllUnmapped()
                .ForMember(dest => dest.DueDate, opts => opts.MapFrom(src => src.DueDate))
                .ForMember(dest => dest.DistributionDate, opts => opts.MapFrom(src => src.DistributionDate))
                .ForMember(dest => dest.UpdatedAt, opts => opts.MapFrom(src => src.UpdatedAt))
                .ForMember(dest => dest.AssignedUsers, opts => opts.MapFrom(src => src.Users))
                .ForMember(dest => dest.UsersCount, opts => opts.MapFrom(src => src.Users.Count))
                .ForMember(dest => dest.SubTasksCount, opts => opts.MapFrom(src => src.SubTasks.Count))
                .AfterMap((src, dst, ctx) =>
                {
                    // With recurring settings, the frequency is converted through its int value.
                    // Without them, the raw value 1 is cast to RecurringFrequenciesVm.
                    dst.Frequency = (RecurringFrequenciesVm) (src.RecurringSettings != null ? (int) src.RecurringSettings.Frequency : 1);
                    // Stays null when the task has no recurring settings.
                    dst.NextProcessingDate = src.RecurringSettings?.NextProcessingDate;
                    // With no role, the scope is forced to User; with a role, the scope is left as
                    // member mapping set it.
                    if (src.AssignedRole == null)
                        dst.DistributionScope = DistributionType.User;
                });

            // A constant flag records which source type produced the shared TaskListItemVm. It is
            // true for QuickTask and false for DistributedTask.
            config.CreateMap<QuickTask, TaskListItemVm>()
                .IgnoreAllUnmapped()
                .ForMember(dest => dest.IsQuickTask, opts => opts.MapFrom(src => true));

            config.CreateMap<DistributedTask, TaskListItemVm>()
                .IgnoreAllUnmapped()
                .ForMember(dest => dest.IsQuickTask, opts => opts.MapFrom(src => false));

            // Several team states collapse into fewer view states.
            config.CreateMap<TeamTaskStatus, CorporateTaskStatusVm>()
                .ConvertUsing((src, dest) =>
                {
                    switch (src)
                    {
                        case TeamTaskStatus.Reopened:
                            return CorporateTaskStatusVm.Reopened;
                        case TeamTaskStatus.Distributed:
                        // Overdue has no view state of its own and is shown as Distributed.
                        case TeamTaskStatus.Overdue:
                            return CorporateTaskStatusVm.Distributed;
                        case TeamTaskStatus.Closed:
                            return CorporateTaskStatusVm.Closed;
                        case TeamTaskStatus.Completed:
                            return CorporateTaskStatusVm.Completed;
                        // Any status not listed above, including values added to the enum later,
                        // is shown as Closed.
                        default:
                            return CorporateTaskStatusVm.Closed;
                    }
                });

            // Only NotComplete maps to Distributed; every other quick task status becomes Closed.
            config.CreateMap<QuickTaskStatus, CorporateTaskStatusVm>()
                .ConvertUsing((src, dest) => (src == QuickTaskStatus.NotComplete
                    ? CorporateTaskStatusVm.Distributed
                    : CorporateTaskStatusVm.Closed));

            // Same rule as quick tasks: NotComplete becomes Distributed and every other status
            // becomes Closed.
            config.CreateMap<DistributedTaskStatus, CorporateTaskStatusVm>()
                .ConvertUsing((src, dest) => (src == DistributedTaskStatus.NotComplete
                    ? CorporateTaskStatusVm.Distributed
                    : CorporateTaskStatusVm.Closed));
        }

        #endregion
    }
}
