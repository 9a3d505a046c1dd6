/*
 * Registers AutoMapper maps that turn API task DTOs into TaskViewTask models, and turn corporate,
 * validation, quick and distributed task models into the TaskViewTaskVm used by the task view.
 * Each map first calls IgnoreAllUnmapped, then lists explicit member rules, and uses an AfterMap
 * callback to set task type, status flags and due date after member mapping has run. Several
 * callbacks read the AllowTimeBasedTasks user setting through Splat's Locator each time an object
 * is mapped. An IUserProfileService with loaded settings must therefore be registered before those
 * maps are used.
 */
using System;
using AutoMapper;
using Splat;
using ZennoVex.Extensions;
using ZennoVex.Models.Dashboard.Department;
using ZennoVex.Models.Tasks;
using ZennoVex.Services.Api.Models.TaskViews;
using ZennoVex.Services.App.Models.Dashboards;
using ZennoVex.Services.App.Models.Tasks;
using ZennoVex.Services.App.Models.Tasks.Status;
using ZennoVex.Services.App.Services.UserProfiles;
using TaskViewTask = ZennoVex.Services.App.Models.Tasks.TaskViewTask;

namespace ZennoVex.Services.Mappers.Initializers.Tasks
{
    /// <summary>
    /// Implements both initializer interfaces, so a single class supplies maps to the API
    /// configuration and to the view-model configuration.
    /// </summary>
    public class TaskViewTaskMapperInitializer : IApiMapperInitializer, IViewModelMapperInitializer
    {
        /// <summary>
        /// Adds the maps used when reading task-view responses: task items and their departments.
        /// </summary>
        public void InitializeApiMapping(IMapperConfigurationExpression config)
        {
            // Status, Priority and TaskType are excluded from member mapping; only their string
            // forms are copied (StatusStr to StatusString, PriorityStr, TaskTypeStr). The typed
            // destination values are not set anywhere in this map.
            config.CreateMap<TaskViewTaskItemDto, TaskViewTask>()
                  .IgnoreAllUnmapped()
                  .ForMember(dest => dest.Status, opts => opts.Ignore())
                  .ForMember(dest => dest.StatusString, opts => opts.MapFrom(src => src.StatusStr))
                  .ForMember(dest => dest.Priority, opts => opts.Ignore())
                  .ForMember(dest => dest.PriorityStr, opts => opts.MapFrom(src => src.PriorityStr))
                  .ForMember(dest => dest.TaskType, opts => opts.Ignore())
                  .ForMember(dest => dest.TaskTypeStr, opts => opts.MapFrom(src => src.TaskTypeStr))
                  .AfterMap((src, dst) =>
                  {
                      // Resolved on every mapped item, not once per configuration. If no
                      // IUserProfileService is registered, GetService returns null and the
                      // dereference fails, so registration must happen before mapping.
                      var userSettings = Locator.Current.GetService<IUserProfileService>().Settings.UserSettings;

                      // The time of day is honoured only when the user's settings allow time-based
                      // tasks. Otherwise the date always falls through to the end-of-day rule
                      // below.
                      if (userSettings.AllowTimeBasedTasks)
                      {
                          if (src.DueDate.HasValue && src.DueTime.HasValue)
                          {
                              // Joins the date part of DueDate with the hours and minutes of
                              // DueTime, with seconds forced to zero. For example, day D with a
                              // DueTime of 14:30:45 becomes D at 14:30:00.
                              dst.DueDate = new DateTime(src.DueDate.Value.Year, src.DueDate.Value.Month,
                                                         src.DueDate.Value.Day, src.DueTime.Value.Hours,
                                                         src.DueTime.Value.Minutes, 0);
                              // Leaves the callback so the end-of-day fallback below does not
                              // overwrite the combined date and time.
                              return;
                          }
                      }

                      // Reached when time-based tasks are off or DueTime is missing. If DueDate is
                      // also missing, this callback leaves dst.DueDate untouched.
                      if (src.DueDate.HasValue)
                      {
                          // With no usable time, the task is treated as due at the last minute of
                          // its day. For example, day D becomes D at 23:59:00.
                          dst.DueDate = new DateTime(src.DueDate.Value.Year, src.DueDate.Value.Month, src.DueDate.Value.Day, 23,
                                                     59, 0);
                      }
                  });

            // Department DTOs map using only IgnoreAllUnmapped, with no member rules of their own.
            config.CreateMap<TaskDepartmentDto, TaskDepartment>()
                  .IgnoreAllUnmapped();
        }

        /// <summary>
        /// Adds the maps that build TaskViewTaskVm from app models, plus the reverse map from the
        /// view model back to TaskViewTask.
        /// </summary>
        public void InitializeViewModelMapping(IMapperConfigurationExpression config)
        {
            // The two maps below let TaskViewTask and TaskViewTaskVm convert in both directions,
            // with no custom member rules.
            config.CreateMap<TaskViewTask, TaskViewTaskVm>()
                  .IgnoreAllUnmapped();

            config.CreateMap<TaskViewTaskVm, TaskViewTask>()
                  .IgnoreAllUnmapped();

            // A null Location yields empty LocationId and LocationName rather than null.
            // IsCorporate is always true for this source. DistributionDate comes from CreatedAt,
            // and Status is left for other code because neither the member rules nor AfterMap
            // assign it.
            config.CreateMap<CorporateTask, TaskViewTaskVm>()
                  .IgnoreAllUnmapped()
                  .ForMember(dest => dest.LocationId, opts => opts.MapFrom(source => source.Location != null ? source.Location.Id : string.Empty))
                  .ForMember(dest => dest.LocationName, opts => opts.MapFrom(source => source.Location != null ? source.Location.Name : string.Empty))
                  .ForMember(dest => dest.OwnerName, opts => opts.MapFrom(source => source.Creator.Name))
                  .ForMember(dest => dest.Status, opts => opts.Ignore())
                  .ForMember(dest => dest.IsCorporate, opts => opts.MapFrom(source => true))
                  .ForMember(dest => dest.DistributionDate, opts => opts.MapFrom(source => source.CreatedAt))
                  .ForMember(dest => dest.AssignedRoleName, opts => opts.MapFrom(source => source.AssignedRole.Name))
                  .ForMember(dest => dest.AssignedUserName, opts => opts.MapFrom(source => source.AssignedUser.Name))
                  .ForMember(dest => dest.DeferredActionIds, opts => opts.MapFrom(source => source.DeferredActionIds))
                  .AfterMap((source, dest, c) =>
                            {
                                // The checks run in priority order and the first match wins. For
                                // example, a task with a ParentQuickWalkId and an AssignedUser
                                // becomes QuickWalkTask, not UserTask. If no condition matches,
                                // TaskType is not assigned here.
                                if (!string.IsNullOrEmpty(source.ParentQuickWalkId))
                                {
                                    dest.TaskType = TaskTypes.QuickWalkTask;
                                }
                                else if (source.IsStoreVisit)
                                {
                                    dest.TaskType = TaskTypes.VisitFollowUpTask;
                                }
                                else if (source.IsQuickTask)
                                {
                                    dest.TaskType = TaskTypes.QuickTask;
                                }
                                else if (source.AssignedUser != null)
                                {
                                    dest.TaskType = TaskTypes.UserTask;
                                }
                                else if (source.AssignedRole != null)
                                {
                                    dest.TaskType = TaskTypes.RoleTask;
                                }

                                // Only the IsComplete and IsClosed flags are set from the
                                // corporate status. Any status other than the three listed leaves
                                // both flags as member mapping produced them.
                                switch (source.Status)
                                {
                                    case CorporateTaskStatus.Distributed:
                                        dest.IsComplete = false;
                                        break;
                                    case CorporateTaskStatus.Closed:
                                        dest.IsClosed = true;
                                        break;
                                    case CorporateTaskStatus.Completed:
                                        dest.IsComplete = true;
                                        break;
                                }
                            });

            // Uses the same member rules as the corporate map, but TaskType is fixed to
            // ValidationTask and the due date is derived in AfterMap. Task-type and status flags
            // are not computed here.
            config.CreateMap<ValidationTask, TaskViewTaskVm>()
                  .IgnoreAllUnmapped()
                  .ForMember(dest => dest.LocationId, opts => opts.MapFrom(source => source.Location != null ? source.Location.Id : string.Empty))
                  .ForMember(dest => dest.LocationName, opts => opts.MapFrom(source => source.Location != null ? source.Location.Name : string.Empty))
                  .ForMember(dest => dest.OwnerName, opts => opts.MapFrom(source => source.Creator.Name))
                  .ForMember(dest => dest.Status, opts => opts.Ignore())
                  .ForMember(dest => dest.IsCorporate, opts => opts.MapFrom(source => true))
                  .ForMember(dest => dest.DistributionDate, opts => opts.MapFrom(source => source.CreatedAt))
                  .ForMember(dest => dest.AssignedRoleName, opts => opts.MapFrom(source => source.AssignedRole.Name))
                  .ForMember(dest => dest.AssignedUserName, opts => opts.MapFrom(source => source.AssignedUser.Name))
                  .ForMember(dest => dest.DeferredActionIds, opts => opts.MapFrom(source => source.DeferredActionIds))
                  .ForMember(dest => dest.TaskType, opts => opts.MapFrom(source => TaskTypes.ValidationTask))
                  .AfterMap((src, dst) =>
                  {
                      // The due-date logic matches the API item map: the time is kept only when
                      // time-based tasks are allowed and both parts are present.
                      var userSettings = Locator.Current.GetService<IUserProfileService>().Settings.UserSettings;

                      if (userSettings.AllowTimeBasedTasks)
                      {
                          if (src.DueDate.HasValue && src.DueTime.HasValue)
                          {
                              // For example, day D with a DueTime of 9:05 becomes D at 09:05:00;
                              // any seconds in DueTime are dropped.
                              dst.DueDate = new DateTime(src.DueDate.Value.Year, src.DueDate.Value.Month,
                                                         src.DueDate.Value.Day, src.DueTime.Value.Hours,
                                                         src.DueTime.Value.Minutes, 0);
                              return;
                          }
                      }

                      if (src.DueDate.HasValue)
                      {
                          // The fallback is the end of the due day, D at 23:59:00. The destination
                          // is unchanged when DueDate has no value.
                          dst.DueDate = new DateTime(src.DueDate.Value.Year, src.DueDate.Value.Month, src.DueDate.Value.Day, 23,
                                                     59, 0);
                      }
                  });

            // Quick tasks carry no location or IsCorporate rules. TaskType is always QuickTask,
            // and Status is filled in by AfterMap instead of member mapping.
            config.CreateMap<QuickTask, TaskViewTaskVm>()
                  .IgnoreAllUnmapped()
                  .ForMember(dest => dest.OwnerName, opts => opts.MapFrom(source => source.Creator.Name))
                  .ForMember(dest => dest.Status, opts => opts.Ignore())
                  .ForMember(dest => dest.DistributionDate, opts => opts.MapFrom(source => source.CreatedAt))
                  .ForMember(dest => dest.AssignedRoleName, opts => opts.MapFrom(source => source.AssignedRole.Name))
                  .ForMember(dest => dest.AssignedUserName, opts => opts.MapFrom(source => source.AssignedUser.Name))
                  .ForMember(dest => dest.DeferredActionIds, opts => opts.MapFrom(source => source.DeferredActionIds))
                  .ForMember(dest => dest.TaskType, opts => opts.MapFrom(source => TaskTypes.QuickTask))
                  .ForMember(dest => dest.IsJustReadComments, opts => opts.MapFrom(source => source.IsJustReadComments))
                  .AfterMap((src, dest, context) =>
                            {
                                // Translates QuickTaskStatus into the view status. Complete also
                                // raises IsComplete, and any value not listed, including ones
                                // added later, maps to Open.
                                switch (src.Status)
                                {
                                    case QuickTaskStatus.NotComplete:
                                        dest.Status = TaskViewTaskStatusVm.NotComplete;
                                        break;
                                    case QuickTaskStatus.Complete:
                                        dest.IsComplete = true;
                                        dest.Status = TaskViewTaskStatusVm.Complete;
                                        break;
                                    case QuickTaskStatus.NA:
                                        dest.Status = TaskViewTaskStatusVm.Na;
                                        break;
                                    default:
                                        dest.Status = TaskViewTaskStatusVm.Open;
                                        break;
                                }

                                // The service is looked up inline on every mapped quick task, so
                                // the same registration precondition applies here.
                                if (Locator.Current.GetService<IUserProfileService>().Settings.UserSettings.AllowTimeBasedTasks)
                                {
                                    if (src.DueDate.HasValue && src.DueTime.HasValue)
                                    {
                                        dest.DueDate = new DateTime(src.DueDate.Value.Year, src.DueDate.Value.Month,
                                                                    src.DueDate.Value.Day, src.DueTime.Value.Hours,
                                                                    src.DueTime.Value.Minutes, 0);
                                        // Because the date logic is the last step, this return
                                        // only skips the end-of-day fallback, never the status
                                        // mapping above.
                                        return;
                                    }
                                }

                                if (src.DueDate.HasValue)
                                {
                                    dest.DueDate = new DateTime(src.DueDate.Value.Year, src.DueDate.Value.Month, src.DueDate.Value.Day, 23, 59, 0);
                                }
                            });

            // Distributed tasks are also shown as QuickTask. DistributionDate comes from the
            // parent rather than from the task, and IsCritical is true only when Priority is
            // exactly Critical. There is no due-date step in this map.
            config.CreateMap<DistributedTask, TaskViewTaskVm>()
                  .IgnoreAllUnmapped()
                  .ForMember(dest => dest.LocationId, opts => opts.MapFrom(source => source.Location != null ? source.Location.Id : string.Empty))
                  .ForMember(dest => dest.LocationName, opts => opts.MapFrom(source => source.Location != null ? source.Location.Name : string.Empty))
                  .ForMember(dest => dest.OwnerName, opts => opts.MapFrom(source => source.Creator.GetName()))
                  .ForMember(dest => dest.Status, opts => opts.Ignore())
                  .ForMember(dest => dest.AssignedRoleName, opts => opts.MapFrom(source => source.AssignedRole.Name))
                  .ForMember(dest => dest.AssignedUserName, opts => opts.MapFrom(source => source.AssignedUser.Name))
                  .ForMember(dest => dest.DeferredActionIds, opts => opts.MapFrom(source => source.DeferredActionIds))
                  .ForMember(dest => dest.TaskType, opts => opts.MapFrom(source => TaskTypes.QuickTask))
                  .ForMember(dest => dest.DistributionDate, opts => opts.MapFrom(source => source.Parent.DistributionDate))
                  .ForMember(dest => dest.IsJustReadComments, opts => opts.MapFrom(source => source.IsJustReadComments))
                  .ForMember(dest => dest.IsCritical, opts => opts.MapFrom(source => source.Priority == Priority.Critical))
                  .AfterMap((src, dest, context) =>
                            {
                                // Counts the parent's subtasks, so sibling tasks share the same
                                // count. It yields 0 when Parent or its SubTasks collection is
                                // null.
                                dest.SubtaskCount = src.Parent?.SubTasks?.Count ?? 0;

                                // Unlike the default branch, ForceClosed sets only IsClosed and
                                // assigns no Status. The view status therefore keeps whatever
                                // value it had after member mapping, where Status is ignored.
                                switch (src.Status)
                                {
                                    case DistributedTaskStatus.NotComplete:
                                        dest.Status = TaskViewTaskStatusVm.NotComplete;
                                        break;
                                    case DistributedTaskStatus.Complete:
                                        dest.IsComplete = true;
                                        dest.Status = TaskViewTaskStatusVm.Complete;
                                        break;
                                    case DistributedTaskStatus.ForceClosed:
                                        dest.IsClosed = true;
                                        break;
                                    case DistributedTaskStatus.NA:
                                        dest.Status = TaskViewTaskStatusVm.Na;
                                        break;
                                    default:
                                        dest.Status = TaskViewTaskStatusVm.Open;
                                        break;
                                }
                            });

            // Department models map to their view model using only IgnoreAllUnmapped.
            config.CreateMap<TaskDepartment, TaskDepartmentVm>()
                  .IgnoreAllUnmapped();
        }
    }
}
