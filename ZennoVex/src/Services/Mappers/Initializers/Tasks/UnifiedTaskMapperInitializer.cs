/*
 * Registers AutoMapper maps that bring several kinds of task model into one unified shape.
 * InitializeApiMapping maps both ways between TaskViewTaskDto and UnifiedTask. Enum-like fields
 * travel only through their integer twins, and the typed members are ignored.
 * InitializeViewModelMapping first registers converters from four source status enums into
 * UnifiedTaskStatusVm and UnifiedTaskResolutionVm. The QuickTask, DistributedTask and
 * CorporateTask maps then reuse those converters by feeding their single Status member into both
 * UnifiedStatus and Resolution. The last two maps carry only the status explicitly between
 * UnifiedTaskVm and UnifiedTask.
 */
using AutoMapper;
using ZennoVex.Extensions;
using ZennoVex.Models.Common;
using ZennoVex.Models.Tasks.UnifiedTasks;
using ZennoVex.Services.Api.Models.TaskViews;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Services.App.Models.Tasks;

namespace ZennoVex.Services.Mappers.Initializers.Tasks
{
    /// <summary>
    /// Keeps no state of its own; each method only adds map definitions to the configuration
    /// expression it is handed, so the caller decides when and how often they run.
    /// </summary>
    public class UnifiedTaskMapperInitializer : IApiMapperInitializer, IViewModelMapperInitializer
    {
        /// <summary>
        /// Defines the two directions between the API task DTO and UnifiedTask; the directions are
        /// not mirror images, so a change to one side needs checking against the other.
        /// </summary>
        public void InitializeApiMapping(IMapperConfigurationExpression config)
        {
            // A TaskId of zero is read as "no id" and becomes null; any other value goes through
            // ToNullableString. Each typed member (Resolution, Priority, Status, ItemSubType,
            // ItemType) is ignored, and only its Int counterpart is filled. ItemSubType is copied
            // as-is into ItemSubTypeInt, while ItemType passes through ToNullableInt.
            // PercentCompleted becomes 0 when null or NaN, so NaN gives 0 and 57.5 stays 57.5.
            config.CreateMap<TaskViewTaskDto, UnifiedTask>()
            .ForMember(dest => dest.TaskId, opts => opts.MapFrom(quickTaskModel => quickTaskModel.TaskId == 0 ? null : quickTaskModel.TaskId.ToNullableString()))
            .ForMember(dest => dest.Resolution, opts => opts.Ignore())
            .ForMember(dest => dest.ResolutionInt, opts => opts.MapFrom(quickTaskModel => quickTaskModel.ResolutionInt))
            .ForMember(dest => dest.Priority, opts => opts.Ignore())
            .ForMember(dest => dest.PriorityInt, opts => opts.MapFrom(quickTaskModel => quickTaskModel.PriorityInt))
            .ForMember(dest => dest.Status, opts => opts.Ignore())
            .ForMember(dest => dest.StatusInt, opts => opts.MapFrom(quickTaskModel => quickTaskModel.StatusInt))
            .ForMember(dest => dest.ItemSubType, opts => opts.Ignore())
            .ForMember(dest => dest.ItemSubTypeInt, opts => opts.MapFrom(quickTaskModel => quickTaskModel.ItemSubType))
            .ForMember(dest => dest.ItemType, opts => opts.Ignore())
            .ForMember(dest => dest.ItemTypeInt, opts => opts.MapFrom(quickTaskModel => quickTaskModel.ItemType.ToNullableInt()))
            .ForMember(dest => dest.DueDate, opts => opts.MapFrom(quickTaskModel => quickTaskModel.EndDate))
            .ForMember(dest => dest.IsHasNewComment, opts => opts.MapFrom(quickTaskModel => quickTaskModel.NewComments))
            .ForMember(dest => dest.PercentCompleted, opts => opts.MapFrom(quickTaskModel => quickTaskModel.PercentCompleted == null || double.IsNaN(quickTaskModel.PercentCompleted.GetValueOrDefault()) ? 0 : quickTaskModel.PercentCompleted))
            .ForMember(dest => dest.IsFlagged, opts => opts.MapFrom(quickTaskModel => quickTaskModel.Flag));

            
            // Reverses the renames (IsHasNewComment to NewComments, DueDate to EndDate, IsFlagged
            // to Flag) and again fills only the Int forms of Resolution, Status and Priority.
            // TaskId, PercentCompleted and the item types have no explicit rule here, so they fall
            // back on AutoMapper's name matching without the zero or NaN handling of the forward
            // map.
            config.CreateMap<UnifiedTask, TaskViewTaskDto>()
                .ForMember(dest => dest.NewComments, opts => opts.MapFrom(quickTaskModel => quickTaskModel.IsHasNewComment))
                .ForMember(dest => dest.EndDate, opts => opts.MapFrom(quickTaskModel => quickTaskModel.DueDate))
                .ForMember(dest => dest.Resolution, opts => opts.Ignore())
                .ForMember(dest => dest.ResolutionInt, opts => opts.MapFrom(quickTaskModel => quickTaskModel.ResolutionInt))
                .ForMember(dest => dest.Status, opts => opts.Ignore())
                .ForMember(dest => dest.StatusInt, opts => opts.MapFrom(quickTaskModel => quickTaskModel.StatusInt))
                .ForMember(dest => dest.Priority, opts => opts.Ignore())
                .ForMember(dest => dest.PriorityInt, opts => opts.MapFrom(quickTaskModel => quickTaskModel.PriorityInt))
                .ForMember(dest => dest.Flag, opts => opts.MapFrom(quickTaskModel => quickTaskModel.IsFlagged));
        }


        /// <summary>
        /// The status and resolution converters registered first are what the task maps further
        /// down resolve when they map a source Status onto UnifiedStatus or Resolution.
        /// </summary>
        public void InitializeViewModelMapping(IMapperConfigurationExpression config)
        {
            #region CorporateTaskStatus => UnifiedTaskStatusVm => IMappingExpression

            // Distributed and Reopened both count as Open and Closed stays Closed. Every other
            // value, including any member added to the enum later, falls to All.
            config.CreateMap<CorporateTaskStatus, UnifiedTaskStatusVm>()
                .ConvertUsing((src, dest) =>
                {
                    switch (src)
                    {
                        case CorporateTaskStatus.Distributed:
                        case CorporateTaskStatus.Reopened:
                            return UnifiedTaskStatusVm.Open;
                        case CorporateTaskStatus.Closed:
                            return UnifiedTaskStatusVm.Closed;
                        // All is the catch-all result here and in every converter below, so an
                        // unhandled status surfaces as All rather than as an error.
                        default:
                            return UnifiedTaskStatusVm.All;
                    }
                });

            #endregion

            #region TeamTaskStatus => UnifiedTaskStatusVm

            // Differs from the corporate converter in two ways: Overdue counts as Open, and
            // Completed gets its own Completed result instead of falling to All.
            config.CreateMap<TeamTaskStatus, UnifiedTaskStatusVm>()
                .ConvertUsing((src, dest) =>
                {
                    switch (src)
                    {
                        case TeamTaskStatus.Distributed:
                        case TeamTaskStatus.Reopened:
                        case TeamTaskStatus.Overdue:
                            return UnifiedTaskStatusVm.Open;
                        case TeamTaskStatus.Closed:
                            return UnifiedTaskStatusVm.Closed;
                        case TeamTaskStatus.Completed:
                            return UnifiedTaskStatusVm.Completed;
                        default:
                            return UnifiedTaskStatusVm.All;
                    }
                });

            #endregion

            #region QuickTaskStatus

            // NA is folded into Completed for the status, while the matching resolution converter
            // further down keeps it apart as NotApplicable.
            config.CreateMap<QuickTaskStatus, UnifiedTaskStatusVm>()
                .ConvertUsing((src, dest) =>
                {
                    switch (src)
                    {
                        case QuickTaskStatus.NotComplete:
                            return UnifiedTaskStatusVm.Open;
                        case QuickTaskStatus.ForceClosed:
                            return UnifiedTaskStatusVm.Closed;
                        case QuickTaskStatus.Complete:
                        case QuickTaskStatus.NA:
                            return UnifiedTaskStatusVm.Completed;
                        default:
                            return UnifiedTaskStatusVm.All;
                    }
                });

            #endregion

            #region DistributedTaskStatus

            // Uses the same case split as the QuickTaskStatus converter, so the two should change
            // together.
            config.CreateMap<DistributedTaskStatus, UnifiedTaskStatusVm>()
                .ConvertUsing((src, dest) =>
                {
                    switch (src)
                    {
                        case DistributedTaskStatus.NotComplete:
                            return UnifiedTaskStatusVm.Open;
                        case DistributedTaskStatus.ForceClosed:
                            return UnifiedTaskStatusVm.Closed;
                        case DistributedTaskStatus.Complete:
                        case DistributedTaskStatus.NA:
                            return UnifiedTaskStatusVm.Completed;
                        default:
                            return UnifiedTaskStatusVm.All;
                    }
                });

            #endregion

            #region CorporateTaskStatus => UnifiedTaskResolutionVm => IMappingExpression

            // Follows the corporate status converter case for case, giving NotComplete where that
            // one gives Open.
            config.CreateMap<CorporateTaskStatus, UnifiedTaskResolutionVm>()
                .ConvertUsing((src, dest) =>
                {
                    switch (src)
                    {
                        case CorporateTaskStatus.Distributed:
                        case CorporateTaskStatus.Reopened:
                            return UnifiedTaskResolutionVm.NotComplete;
                        case CorporateTaskStatus.Closed:
                            return UnifiedTaskResolutionVm.Closed;
                        default:
                            return UnifiedTaskResolutionVm.All;
                    }
                });

            #endregion

            #region TeamTaskStatus => UnifiedTaskResolutionVm

            // Parallels the team status converter: Overdue is still NotComplete and Completed maps
            // to Complete.
            config.CreateMap<TeamTaskStatus, UnifiedTaskResolutionVm>()
                .ConvertUsing((src, dest) =>
                {
                    switch (src)
                    {
                        case TeamTaskStatus.Distributed:
                        case TeamTaskStatus.Reopened:
                        case TeamTaskStatus.Overdue:
                            return UnifiedTaskResolutionVm.NotComplete;
                        case TeamTaskStatus.Closed:
                            return UnifiedTaskResolutionVm.Closed;
                        case TeamTaskStatus.Completed:
                            return UnifiedTaskResolutionVm.Complete;
                        default:
                            return UnifiedTaskResolutionVm.All;
                    }
                });

            #endregion

            #region QuickTaskStatus

            // Here NA has its own NotApplicable result, so a QuickTask with status NA ends up with
            // UnifiedStatus Completed and Resolution NotApplicable.
            config.CreateMap<QuickTaskStatus, UnifiedTaskResolutionVm>()
                .ConvertUsing((src, dest) =>
                {
                    switch (src)
                    {
                        case QuickTaskStatus.NotComplete:
                            return UnifiedTaskResolutionVm.NotComplete;
                        case QuickTaskStatus.ForceClosed:
                            return UnifiedTaskResolutionVm.Closed;
                        case QuickTaskStatus.Complete:
                            return UnifiedTaskResolutionVm.Complete;
                        case QuickTaskStatus.NA:
                            return UnifiedTaskResolutionVm.NotApplicable;
                        default:
                            return UnifiedTaskResolutionVm.All;
                    }
                });

            #endregion

            #region DistributedTaskStatus

            // Mirrors the QuickTaskStatus resolution converter value for value.
            config.CreateMap<DistributedTaskStatus, UnifiedTaskResolutionVm>()
                .ConvertUsing((src, dest) =>
                {
                    switch (src)
                    {
                        case DistributedTaskStatus.NotComplete:
                            return UnifiedTaskResolutionVm.NotComplete;
                        case DistributedTaskStatus.ForceClosed:
                            return UnifiedTaskResolutionVm.Closed;
                        case DistributedTaskStatus.Complete:
                            return UnifiedTaskResolutionVm.Complete;
                        case DistributedTaskStatus.NA:
                            return UnifiedTaskResolutionVm.NotApplicable;
                        default:
                            return UnifiedTaskResolutionVm.All;
                    }
                });

            #endregion

            #region UnifiedTaskStatus => UnifiedTaskStatusVm => IMappingExpression

            // Unlike the converters above, no ConvertUsing is given, so this map relies on
            // AutoMapper's built-in enum-to-enum conversion between the two types.
            config.CreateMap<UnifiedTaskStatus, UnifiedTaskStatusVm>();

            #endregion

            #region QuickTask => UnifiedTaskVm => IMappingExpression

            // Location is always built as a new LocationVm from SelectedLocationId and
            // LocationName, rather than mapped from a location object. Status feeds both
            // UnifiedStatus and Resolution through the QuickTaskStatus converters, and the view
            // model's own Status is left unset. IsCorporate is fixed to false and ItemSubType to
            // None.
            config.CreateMap<QuickTask, UnifiedTaskVm>()
            .ForMember(dest => dest.Owner, opts => opts.MapFrom(source => source.Creator))
            .ForMember(dest => dest.Location, opts => opts
                .MapFrom(source => new LocationVm
                {
                    Id = source.SelectedLocationId.ToString(),
                    Name = source.LocationName
                }))
            .ForMember(dest => dest.UnifiedStatus, opts => opts.MapFrom(source => source.Status))
            .ForMember(dest => dest.Resolution, opts => opts.MapFrom(source => source.Status))
            .ForMember(dest => dest.Status, opts => opts.Ignore())
            .ForMember(dest => dest.IsCorporate, opts => opts.MapFrom(source => false))
            .ForMember(dest => dest.SubmissionDate, opts => opts.MapFrom(source => source.CreatedAt))
            .ForMember(dest => dest.AssignedToRole, opts => opts.MapFrom(source => source.AssignedRole))
            .ForMember(dest => dest.AssignedToUser, opts => opts.MapFrom(source => source.AssignedUser))
            .ForMember(dest => dest.TaskId, opts => opts.MapFrom(source => source.Id))
            .ForMember(dest => dest.IsJustReadComments, opts => opts.MapFrom(source => source.IsJustReadComments))
            .ForMember(dest => dest.CommentsCount, opts => opts.MapFrom(source => source.CommentsCount))
            .ForMember(dest => dest.DeferredActionIds, opts => opts.MapFrom(source => source.DeferredActionIds))
            .ForMember(dest => dest.ParentId, opts => opts.MapFrom(source => source.ParentTaskId))
            .ForMember(dest => dest.ItemSubType, opts => opts.MapFrom(source => UnifiedTaskSubType.None))
            .ForMember(dest => dest.ItemType, opts => opts.MapFrom((source, dest) =>
            {
                // Quick is the fallback type. The store-visit flag is checked before the
                // quick-walk flag, so a task with both flags set becomes VisitFollowUpTask.
                var itemType = UnifiedTaskType.Quick;
                if (source.IsStoreVisitTask)
                    itemType = UnifiedTaskType.VisitFollowUpTask;
                else if (source.IsQuickWalkTask)
                    itemType = UnifiedTaskType.QuickWalkTask;
                return itemType;
            }));

            #endregion

            #region DistributedTask => UnifiedTaskVm => IMappingExpression

            // SubmissionDate and ParentId come from the parent task's CreatedAt and Id, not from
            // the distributed task itself. Status again feeds both UnifiedStatus and Resolution,
            // and no Location rule is configured.
            config.CreateMap<DistributedTask, UnifiedTaskVm>()
                .ForMember(dest => dest.Owner, opts => opts.MapFrom(source => source.Creator))
                .ForMember(dest => dest.UnifiedStatus, opts => opts.MapFrom(source => source.Status))
                .ForMember(dest => dest.Resolution, opts => opts.MapFrom(source => source.Status))
                .ForMember(dest => dest.Status, opts => opts.Ignore())
                .ForMember(dest => dest.IsCorporate, opts => opts.MapFrom(source => false))
                .ForMember(dest => dest.SubmissionDate, opts => opts.MapFrom(source => source.Parent.CreatedAt))
                .ForMember(dest => dest.AssignedToRole, opts => opts.MapFrom(source => source.AssignedRole))
                .ForMember(dest => dest.AssignedToUser, opts => opts.MapFrom(source => source.AssignedUser))
                .ForMember(dest => dest.TaskId, opts => opts.MapFrom(source => source.Id))
                .ForMember(dest => dest.CommentsCount, opts => opts.MapFrom(source => source.CommentsCount))
                .ForMember(dest => dest.IsJustReadComments, opts => opts.MapFrom(source => source.IsJustReadComments))
                .ForMember(dest => dest.DeferredActionIds, opts => opts.MapFrom(source => source.DeferredActionIds))
                .ForMember(dest => dest.ParentId, opts => opts.MapFrom(source => source.Parent.Id))
                .ForMember(dest => dest.ItemSubType, opts => opts.MapFrom(source => UnifiedTaskSubType.None))
                .ForMember(dest => dest.ItemType, opts => opts.MapFrom((source, dest) =>
            {
                // Distributed is the fallback, and the null-conditional reads leave it in place
                // when Parent is null.
                var itemType = UnifiedTaskType.Distributed;
                    // As with quick tasks, a parent store-visit id takes precedence over a
                    // quick-walk id when both are present.
                    if (source.Parent?.ParentStoreVisitId != null)
                        itemType = UnifiedTaskType.VisitFollowUpTask;
                    else if (source.Parent?.ParentQuickWalkId != null)
                        itemType = UnifiedTaskType.QuickWalkTask;
                    return itemType;
                }));

            #endregion

            #region CorporateTask => UnifiedTaskVm => IMappingExpression

            // IsCorporate is true and SubTasks is ignored. ItemType is always Distributed, with
            // the store-visit or quick-walk distinction moved to ItemSubType. ParentId is filled
            // from the task's own Id, and PercentComplete is renamed to PercentCompleted.
            config.CreateMap<CorporateTask, UnifiedTaskVm>()
                .ForMember(dest => dest.Owner, opts => opts.MapFrom(source => source.Creator))
                .ForMember(dest => dest.UnifiedStatus, opts => opts.MapFrom(source => source.Status))
                .ForMember(dest => dest.Resolution, opts => opts.MapFrom(source => source.Status))
                .ForMember(dest => dest.Status, opts => opts.Ignore())
                .ForMember(dest => dest.SubTasks, opts => opts.Ignore())
                .ForMember(dest => dest.IsCorporate, opts => opts.MapFrom(source => true))
                .ForMember(dest => dest.Location, opts => opts.MapFrom(source => source.Location))
                .ForMember(dest => dest.PercentCompleted, opts => opts.MapFrom(source => source.PercentComplete))
                .ForMember(dest => dest.SubmissionDate, opts => opts.MapFrom(source => source.CreatedAt))
                .ForMember(dest => dest.AssignedToRole, opts => opts.MapFrom(source => source.AssignedRole))
                .ForMember(dest => dest.AssignedToUser, opts => opts.MapFrom(source => source.AssignedUser))
                .ForMember(dest => dest.TaskId, opts => opts.MapFrom(source => source.Id))
                .ForMember(dest => dest.ParentId, opts => opts.MapFrom(source => source.Id))
                .ForMember(dest => dest.DeferredActionIds, opts => opts.MapFrom(source => source.DeferredActionIds))
                .ForMember(dest => dest.ItemType, opts => opts.MapFrom(source => UnifiedTaskType.Distributed))
                .ForMember(dest => dest.ItemSubType, opts => opts.MapFrom((source, dest) =>
                    {
                        // Uses string checks, not null checks: a store-visit id counts only when
                        // non-empty, is tested before the quick-walk id, and None remains when
                        // both are null or empty.
                        var itemSubType = UnifiedTaskSubType.None;
                        if (!string.IsNullOrEmpty(source.ParentStoreVisitId))
                            itemSubType = UnifiedTaskSubType.StoreVisit;
                        else if (!string.IsNullOrEmpty(source.ParentQuickWalkId))
                            itemSubType = UnifiedTaskSubType.QuickWalk;
                        return itemSubType;
                    }))
                .AfterMap((src, dst) =>
                {
                    // A null PercentComplete counts as 0. Only a value equal to 100 after
                    // conversion to int forces Completed, and Resolution keeps whatever its
                    // converter produced.
                    if ((int?)(src.PercentComplete ?? 0) == 100)
                    {
                        dst.UnifiedStatus = UnifiedTaskStatusVm.Completed;
                    }
                });

            #endregion

            #region UnifiedTaskVm to UnifiedTask

            // IgnoreAllUnmapped is applied before the one explicit rule, which fills Status from
            // the view model's UnifiedStatus.
            config.CreateMap<UnifiedTaskVm, UnifiedTask>()
                .IgnoreAllUnmapped()
                .ForMember(dest => dest.Status,
                    opts => opts.MapFrom(source => source.UnifiedStatus));

            #endregion

            #region UnifiedTask to UnifiedTaskVm

            // Fills UnifiedStatus from the model's Status and explicitly ignores the view model's
            // own Status, mirroring the map above.
            config.CreateMap<UnifiedTask, UnifiedTaskVm>()
                .IgnoreAllUnmapped()
                .ForMember(dest => dest.UnifiedStatus,
                    opts => opts.MapFrom(source => source.Status))
                .ForMember(dest => dest.Status, opts => opts.Ignore());

            #endregion
        }
    }
}
