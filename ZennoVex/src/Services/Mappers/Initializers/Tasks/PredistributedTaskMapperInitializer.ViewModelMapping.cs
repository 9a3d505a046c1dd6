/*
 * Registers the AutoMapper maps between the task, recurring-schedule and notification models and
 * their screen view models. Going to the stored model, the notification list is folded into
 * separate boolean flags and one nudge day count, and the recurring fields become a single
 * frequency block. Going to the screen, the notification list is rebuilt from the current user's
 * profile settings, and the stored flags only mark entries as selected. Quick-task screens reach
 * the corporate task through CorporateTaskVm, which maps both to and from QuickTaskVm. Several
 * callbacks fetch the view-model mapper or the user profile service from Splat's Locator while
 * mapping, so both must be registered before any of these maps is used.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using AutoMapper;
using Splat;
using ZennoVex.Extensions;
using ZennoVex.Models.Common;
using ZennoVex.Models.Tasks;
using ZennoVex.Models.Tasks.CorporateTasks;
using ZennoVex.Models.Tasks.DistributedTasks;
using ZennoVex.Models.Tasks.QuickTasks;
using ZennoVex.Models.Tasks.QuickWalkTasks;
using ZennoVex.Models.Tasks.Requirements;
using ZennoVex.Models.Tasks.ValidationTasks;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Services.App.Models.Tasks;
using ZennoVex.Services.App.Models.Tasks.Requirements;
using ZennoVex.Services.App.Models.Tasks.TaskLists;
using ZennoVex.Services.App.Models.UserProfile;
using ZennoVex.Services.App.Services.UserProfiles;

namespace ZennoVex.Services.Mappers.Initializers.Tasks
{
    public partial class PredistributedTaskMapperInitializer : IFullMapperInitializer, IApiMapperInitializer, IDataMapperInitializer, IViewModelMapperInitializer
    {
        /// <summary>
        /// Only adds map definitions to the given config. Every MapFrom lambda and AfterMap
        /// callback below runs later, each time a mapper built from this config converts an object,
        /// and the Locator lookups inside them happen at that point too.
        /// </summary>
        public void InitializeViewModelMapping(IMapperConfigurationExpression config)
        {
            // ReverseMap adds the opposite direction with the same conventions, so a status can
            // move from the stored task to the screen and back without a second CreateMap.
            config.CreateMap<CorporateTaskStatus, CorporateTaskStatusVm>()
                  .ReverseMap();

            // Same two-way registration for the distribution type.
            config.CreateMap<DistributionType, DistributionTypeVm>()
                  .ReverseMap();

            // Same two-way registration for priority values.
            config.CreateMap<Priority, PriorityVm>()
                  .ReverseMap();

            // The default flag on a stored priority description becomes the screen selection, so
            // the description marked IsDefault shows up selected when the list is first displayed.
            config.CreateMap<PriorityDescription, PriorityDescriptionVm>()
                  .IgnoreAllUnmapped()
                  .ForMember(dest => dest.IsSelected, options => options.MapFrom(src => src.IsDefault));

            // This direction is declared separately and has no rule from IsSelected back to
            // IsDefault, so picking another priority on screen does not change which description
            // is the default.
            config.CreateMap<PriorityDescriptionVm, PriorityDescription>()
                  .IgnoreAllUnmapped();

            // Turns the edited screen task back into the stored task. DistributionTarget is
            // derived rather than copied: any AssignedRole gives Roles, even if users are also
            // listed, and only a null role gives Users. DistributionScopeInt stores the scope as
            // its ordinal number. The notification flags and the role level are filled in by
            // AfterMap, which runs after all member rules.
            config.CreateMap<CorporateTaskVm, CorporateTask>()
                  .IgnoreAllUnmapped()
                  .ForMember(dest => dest.ParentStoreVisitTitle, options => options.MapFrom(src => src.ParentStoreVisitName))
                  .ForMember(dest => dest.CorporateDepartment, options => options.MapFrom(src => src.CorporateDepartment))
                  .ForMember(dest => dest.SupportGroup, options => options.MapFrom(src => src.SupportGroup))
                  .ForMember(dest => dest.SupportGroupId, options => options.MapFrom(src => src.SupportGroupId))
                  .ForMember(dest => dest.Users, options => options.MapFrom(src => src.AssignedUsers))
                  .ForMember(dest => dest.DistributionTarget, options => options.MapFrom(src => src.AssignedRole != null ? DistributionTarget.Roles : DistributionTarget.Users))
                  .ForMember(dest => dest.DistributionScopeInt, options => options.MapFrom(src => src.DistributionScope.Ordinal()))
                  .ForMember(dest => dest.Requirements, opts => opts.MapFrom<List<Requirement>>((src, dest) =>
                  {
                      // Each requirement goes through the view-model mapper taken from Splat's
                      // Locator, so that mapper must already be registered when this map runs.
                      var requirements = new List<Requirement>();
                      // src.Requirements must be non-null because foreach reads it directly. An
                      // empty list yields an empty requirement list, and the result keeps the
                      // source order.
                      foreach (var requirement in src.Requirements)
                      {
                          // The mapper is looked up again for each requirement, and each
                          // RequirementVm is converted on its own through the RequirementVm to
                          // Requirement map.
                          requirements.Add(Locator.Current.GetService<IViewModelMapper>().Map<RequirementVm, Requirement>(requirement));
                      }

                      // The built list is the value given to the Requirements member, with one
                      // entry per source requirement.
                      return requirements;
                  }))
                  .AfterMap((src, dst, ctx) =>
                  {
                      // Each entry overwrites its own flag. If the same type appears twice, the
                      // last entry wins. A flag whose type is absent from the list is left
                      // untouched.
                      foreach (var notificationVm in src.Notifications)
                          switch (notificationVm.NotificationType)
                          {
                              // The view-model names and the stored names differ, so each case
                              // pairs them by hand. The quick-task completion entry sets the
                              // creator's completion flag.
                              case NotificationTypeVm.NotifyQuickTaskCompleted:
                                  dst.NotifyCreatorOfCompletion = notificationVm.IsSelected;
                                  break;
                              // The assignment entry drives the flag that notifies receivers.
                              case NotificationTypeVm.NotifyQuickTaskAssigned:
                                  dst.NotifyReceiversOfAssignment = notificationVm.IsSelected;
                                  break;
                              case NotificationTypeVm.NotifyTaskIsOverdue:
                                  dst.NotifyOwnerIfOverdue = notificationVm.IsSelected;
                                  break;
                              case NotificationTypeVm.NotifyOwnerOnTaskDistribution:
                                  dst.NotifyOwnerOnDistribution = notificationVm.IsSelected;
                                  break;
                              // The two distribution entries pair assignee with the receiver flag
                              // and owner with the owner flag.
                              case NotificationTypeVm.NotifyAssigneeOnTaskDistribution:
                                  dst.NotifyReceiverOnDistribution = notificationVm.IsSelected;
                                  break;
                              // The nudge day count is copied only when the entry is selected and
                              // is the AutoNudgeNotificationVm subtype. If it is deselected,
                              // AutoNudgeDays keeps whatever value it already had.
                              case NotificationTypeVm.AutoNudge:
                                  // The on/off flag is written before the subtype test. A selected
                                  // nudge entry that is not an AutoNudgeNotificationVm still turns
                                  // AutoNudge on, and AutoNudgeDays keeps its earlier value.
                                  dst.AutoNudge = notificationVm.IsSelected;
                                  if (notificationVm.IsSelected)
                                      if (notificationVm is AutoNudgeNotificationVm autoNudgeNotification)
                                          dst.AutoNudgeDays = autoNudgeNotification.Count;
                                  break;
                              default:
                                  // Any notification type not listed here throws, so a new
                                  // NotificationTypeVm member needs a case here before it can
                                  // reach this map.
                                  throw new ArgumentOutOfRangeException();
                          }

                      // синхронизация роли и департамента с выбранным уровнем в модели
                      if (src.Level != null && dst.AssignedRole != null)
                          dst.AssignedRole.Level = new Level()
                          {
                              CanHaveDepartments = src.Level.CanHaveDepartments,
                              Id = src.Level.Id.ToString(),
                              Name = src.Level.Name
                          };
                  });

            // Flattens stored recurring settings into the single set of fields the screen edits.
            // Enum values are converted by casting, so their numeric values, not their names, must
            // line up. IsStartDate is true only when DistributionDateBeforeDate is 1, and a 2 or
            // any other number gives false. This matches the 1 or 2 written by the reverse map: a
            // stored 2 reads back as false and saves again as 2, while a stored 3 also reads as
            // false but saves as 2.
            config.CreateMap<RecurringSettings, RecurringSettingsVm>()
                  .IgnoreAllUnmapped()
                  .ForMember(dest => dest.StartBeforeDueDateValue, options => options.MapFrom(src => src.StartStopSettings.StartBeforeDueDateDays))
                  .ForMember(dest => dest.DisrtibutionDateValue, options => options.MapFrom(src => src.StartStopSettings.DistributionBeforeDays))
                  .ForMember(dest => dest.DisrtibutionDateFrequency, options => options.MapFrom(src => (RecurringFrequenciesVm) src.StartStopSettings.DistributionDateFrequency))
                  .ForMember(dest => dest.IsStartDate, options => options.MapFrom(src => src.StartStopSettings.DistributionDateBeforeDate == 1 ? true : false))
                  .ForMember(dest => dest.StopDistributionType, options => options.MapFrom(src => (StopDistributionVm) src.StartStopSettings.Stop))
                  .ForMember(dest => dest.StopDistributionAfterTimes, options => options.MapFrom(src => src.StartStopSettings.AfterTimes))
                  .ForMember(dest => dest.StopDistributionDate, options => options.MapFrom(src => src.StartStopSettings.OnDateShared))
                  .ForMember(dest => dest.NextTaskDueDate, options => options.MapFrom(src => src.NextDueDate))
                  .ForMember(dest => dest.ScheduleDistributionNumber, options => options.MapFrom(src => src.Planning.ScheduleDistributionNumber))
                  .AfterMap((src, dst) =>
                  {
                      // Marks the settings as loaded from a stored record, as opposed to a fresh
                      // default.
                      dst.IsInitialized = true;

                      // Only the first non-null block is read, in the order daily, weekly,
                      // monthly, yearly. A record with several blocks set shows just the first
                      // one.
                      if (src.Daily != null)
                      {
                          // For daily repetition only the interval is copied; there is no day list
                          // to add.
                          dst.FrequencyEveryValue = src.Daily.Every;
                      }
                      else if (src.Weekly != null)
                      {
                          // The interval is copied before the day list, so a weekly block with no
                          // days still keeps its interval.
                          dst.FrequencyEveryValue = src.Weekly.Every;
                          // A null or empty weekday list adds nothing, leaving only the interval.
                          if (src.Weekly.On != null && src.Weekly.On.Any())
                          {
                              foreach (var item in src.Weekly.On)
                              {
                                  // Each stored weekday is cast by number to WeekDaysVm and added
                                  // through AddOccuringWeekly, one call per entry in list order.
                                  dst.AddOccuringWeekly((WeekDaysVm) item);
                              }
                          }
                      }
                      else if (src.Monthly != null)
                      {
                          dst.FrequencyEveryValue = src.Monthly.Every;
                          // A null or empty monthly list adds no days, leaving only the interval
                          // copied above.
                          if (src.Monthly.On != null && src.Monthly.On.Any())
                          {
                              foreach (var item in src.Monthly.On)
                              {
                                  // A missing weekday is passed as -1. The reverse map turns -1
                                  // back into null, so the round trip keeps "no weekday".
                                  dst.AddOccuringMonthly((DayOfMonthVm) item.MonthDay, (WeekDaysVm) (item.WeekDay.HasValue ? item.WeekDay.Value : -1));
                              }
                          }
                      }
                      else if (src.Yearly != null)
                      {
                          // Yearly repetition copies its interval, then the month, day and weekday
                          // of each entry.
                          dst.FrequencyEveryValue = src.Yearly.Every;
                          if (src.Yearly.On != null && src.Yearly.On.Any())
                          {
                              foreach (var item in src.Yearly.On)
                              {
                                  // Same -1 convention as the monthly case, and the month number
                                  // is cast by value to MonthVm.
                                  dst.AddOccuringYearly((DayOfMonthVm) item.MonthDay, (WeekDaysVm)(item.WeekDay.HasValue ? item.WeekDay.Value : -1), (MonthVm) item.Month);
                              }
                          }
                      }
                  });

            // Rebuilds stored recurring settings from the flat screen fields. StartStopSettings
            // and Planning are built as new objects from those values. IsStartDate becomes 1 when
            // true and 2 when false, and the enum values are cast by number. Which frequency block
            // is kept depends only on src.Frequency. FrequencyOccurringSource is read for the
            // weekly, monthly and yearly cases and never for daily.
            config.CreateMap<RecurringSettingsVm, RecurringSettings>()
                  .IgnoreAllUnmapped()
                  .ForMember(dest => dest.StartStopSettings, options => options.MapFrom(src => new StartStopSettings
                  {
                      StartBeforeDueDateDays = src.StartBeforeDueDateValue,
                      DistributionBeforeDays = src.DisrtibutionDateValue,
                      DistributionDateFrequency = (RecurringFrequencies)src.DisrtibutionDateFrequency,
                      DistributionDateBeforeDate = src.IsStartDate ? 1 : 2,
                      Stop = (StopDistribution)src.StopDistributionType,
                      AfterTimes = src.StopDistributionAfterTimes,
                      OnDateShared = src.StopDistributionDate
                  }))
                  .ForMember(dest => dest.NextDueDate, options => options.MapFrom(src => src.NextTaskDueDate))
                  .ForMember(dest => dest.Planning, options => options.MapFrom(src => new RecurringPlanningSettings { ScheduleDistributionNumber = src.ScheduleDistributionNumber }))
                  .AfterMap((src, dst) =>
                  {
                      // Each frequency block is either built or set to null, so after this map at
                      // most one of Daily, Weekly, Monthly and Yearly is non-null. This keeps
                      // stale blocks on a reused destination from surviving.
                      if (src.Frequency == RecurringFrequenciesVm.Daily)
                      {
                          // The daily block keeps only the interval from FrequencyEveryValue.
                          dst.Daily = new RecurringDailySettings()
                          {
                              Every = src.FrequencyEveryValue
                          };
                      }
                      else
                      {
                          dst.Daily = null;
                      }

                      if (src.Frequency == RecurringFrequenciesVm.Weekly)
                      {
                          // The weekly interval is set first, and the day list is filled below.
                          dst.Weekly = new RecurringWeeklySettings()
                          {
                              Every = src.FrequencyEveryValue
                          };

                          // The `?.Any() == true` test treats a null source and an empty one
                          // alike: both go to the else branch.
                          if (src.FrequencyOccurringSource?.Any() == true)
                          {
                              // A null weekday becomes 0 here, not -1, so an entry without a
                              // weekday is stored as the day numbered 0.
                              dst.Weekly.On = src.FrequencyOccurringSource.Select(x => x.WeekDay.GetValueOrDefault()).ToList();
                          }
                          else
                          {
                              // With no entries the day list is null, not an empty list.
                              dst.Weekly.On = null;
                          }
                      }
                      else
                      {
                          dst.Weekly = null;
                      }

                      if (src.Frequency == RecurringFrequenciesVm.Monthly)
                      {
                          dst.Monthly = new RecurringMonthlySettings
                          {
                              Every = src.FrequencyEveryValue
                          };

                          if (src.FrequencyOccurringSource?.Any() == true)
                          {
                              // The list is rebuilt from scratch. An empty or null source gives
                              // null rather than an empty list.
                              dst.Monthly.On = new List<RecurringMonthlyRepeatSettings>();

                              // Every source entry becomes one monthly entry, in source order.
                              foreach (var item in src.FrequencyOccurringSource)
                              {
                                  // A missing MonthDay becomes 0. A WeekDay of -1, which the
                                  // reading map uses for "no weekday", turns back into null, and
                                  // any other value, null included, is copied as it is. For
                                  // example, an entry with MonthDay 15 and WeekDay -1 is stored as
                                  // day 15 with no weekday.
                                  dst.Monthly.On.Add(new RecurringMonthlyRepeatSettings
                                  {
                                      MonthDay = item.MonthDay.GetValueOrDefault(),
                                      WeekDay = item.WeekDay.GetValueOrDefault() == -1 ? null : item.WeekDay
                                  });
                              }
                          }
                          else
                          {
                              dst.Monthly.On = null;
                          }
                      }
                      else
                      {
                          dst.Monthly = null;
                      }

                      if (src.Frequency == RecurringFrequenciesVm.Yearly)
                      {
                          dst.Yearly = new RecurringYearlySettings
                          {
                              Every = src.FrequencyEveryValue
                          };

                          if (src.FrequencyOccurringSource?.Any() == true)
                          {
                              // The yearly list is rebuilt from scratch in the same way as the
                              // monthly one.
                              dst.Yearly.On = new List<RecurringYearlyRepeatSettings>();

                              foreach (var item in src.FrequencyOccurringSource)
                              {
                                  // Works as in the monthly case but adds Month. A missing Month
                                  // becomes 0, while a missing weekday stays null.
                                  dst.Yearly.On.Add(new RecurringYearlyRepeatSettings
                                  {
                                      Month = item.Month.GetValueOrDefault(),
                                      MonthDay = item.MonthDay.GetValueOrDefault(),
                                      WeekDay = item.WeekDay.GetValueOrDefault() == -1 ? null : item.WeekDay
                                  });
                              }
                          }
                          else
                          {
                              dst.Yearly.On = null;
                              // The yearly block is the last step of this callback, so returning
                              // early here skips nothing.
                              return;
                          }
                      }
                      else
                      {
                          dst.Yearly = null;
                      }
                  });

            // Two-way registration for the frequency enum itself, apart from the casts used inside
            // the recurring-settings maps.
            config.CreateMap<RecurringFrequencies, RecurringFrequenciesVm>()
                  .ReverseMap();

            // Mapping from the stored task to the screen model.
            config.CreateMap<CorporateTask, CorporateTaskVm>()
                  .IgnoreAllUnmapped()
                  .ForMember(dest => dest.ParentQuickWalkName, options => options.MapFrom(src => src.ParentQuickWalkName))
                  .ForMember(dest => dest.QuestionName,        options => options.MapFrom(src => src.QuestionName))
                  .ForMember(dest => dest.SectionName,         options => options.MapFrom(src => src.SectionName))
                  .ForMember(dest => dest.SupportGroup,        options => options.MapFrom(src => src.SupportGroup))
                  .ForMember(dest => dest.SupportGroupId,      options => options.MapFrom(src => src.SupportGroupId))
                  .ForMember(dest => dest.ParentStoreVisitName, options => options.MapFrom(src => src.ParentStoreVisitTitle))
                  .ForMember(dest => dest.CorporateDepartment, options => options.MapFrom(src => src.CorporateDepartment))
                  .ForMember(dest => dest.IsDistributed, options => options.MapFrom(src => (src.DistributionStatus == DistributionStatus.Distributed || src.DistributionStatus == DistributionStatus.None) && 
                                                                                           (src.Status == CorporateTaskStatus.Distributed || 
                                                                                            src.Status == CorporateTaskStatus.Completed || 
                                                                                            src.Status == CorporateTaskStatus.Closed ||
                                                                                            src.Status == CorporateTaskStatus.Reopened)))
                  .AfterMap((src, dst) =>
                  {
                      // Help-ticket integration is on only when the mapped support group carries
                      // an id. A null group or a null id both give false.
                      dst.HelpTicketIntegration = dst.SupportGroup?.Id != null;
                      // юзер нотификации для квик таски или для дистрибьютед таски
                      var userNotificationTypes = dst.AssignedRole == null ?
                                                      Locator.Current.GetService<IUserProfileService>().Settings.GetQuickTaskNotifications() :
                                                      Locator.Current.GetService<IUserProfileService>().Settings.GetDistributedTaskNotifications();
                      // The list is rebuilt from the user's profile settings, quick-task
                      // notifications when there is no role and distributed-task ones otherwise.
                      // It is then sorted by GetOrder, so the screen order does not depend on the
                      // settings order. Flags on the task only set IsSelected and never add
                      // entries.
                      dst.Notifications = new ObservableCollection<UserNotificationVm>(Locator.Current.GetService<IViewModelMapper>().Map<IList<UserNotification>, IList<UserNotificationVm>>(userNotificationTypes).OrderBy(x => x.NotificationType.GetOrder()).ToList());
                      // Each entry of the rebuilt list gets its selection from the stored task's
                      // flags. A type with no case below keeps the IsSelected that the
                      // UserNotification map gave it.
                      foreach (var notification in dst.Notifications)
                          switch (notification.NotificationType)
                          {
                              case NotificationTypeVm.AutoNudge:
                                  // Nudge is selected only for a positive day count. A null count
                                  // or zero leaves it unselected with its default Count.
                                  if (src.AutoNudgeDays > 0)
                                  {
                                      // For example, AutoNudgeDays of 3 marks the entry selected
                                      // and, when the entry is the subtype, sets Count to 3.
                                      notification.IsSelected = true;
                                      // An entry is this subtype when it came from a
                                      // DistributedTaskNudge notification, because the
                                      // UserNotification map at the end of this method builds it
                                      // that way.
                                      if (notification is AutoNudgeNotificationVm autoNudgeNotification)
                                          autoNudgeNotification.Count = (int) src.AutoNudgeDays.Value;
                                  }

                                  break;
                              case NotificationTypeVm.NotifyQuickTaskAssigned:
                                  // A null flag on the stored task reads as false, so the entry
                                  // shows unselected. The same holds for each case below.
                                  notification.IsSelected = src.NotifyReceiversOfAssignment.GetValueOrDefault();
                                  break;
                              case NotificationTypeVm.NotifyQuickTaskCompleted:
                                  // This uses the same pairing as the saving map: the completion
                                  // entry reads the creator's completion flag.
                                  notification.IsSelected = src.NotifyCreatorOfCompletion.GetValueOrDefault();
                                  break;
                              case NotificationTypeVm.NotifyTaskIsOverdue:
                                  notification.IsSelected = src.NotifyOwnerIfOverdue.GetValueOrDefault();
                                  break;
                              case NotificationTypeVm.NotifyAssigneeOnTaskDistribution:
                                  // The assignee distribution entry reads the receiver flag, and
                                  // the owner entry below reads the owner flag, matching the pairs
                                  // used when saving.
                                  notification.IsSelected = src.NotifyReceiverOnDistribution.GetValueOrDefault();
                                  break;
                              case NotificationTypeVm.NotifyOwnerOnTaskDistribution:
                                  notification.IsSelected = src.NotifyOwnerOnDistribution.GetValueOrDefault();
                                  break;
                          }
                  });

            // Location records map both ways, with no member rules of their own here.
            config.CreateMap<DistributedLocation, DistributedLocationVm>()
                  .IgnoreAllUnmapped();

            config.CreateMap<DistributedLocationVm, DistributedLocation>()
                  .IgnoreAllUnmapped();

            // Validation distributions and their sub-tasks map only from the stored model to the
            // screen; this method registers no reverse maps for them.
            config.CreateMap<ValidationDistribution, ValidationDistributionVm>()
                  .IgnoreAllUnmapped();

            config.CreateMap<ValidationSubTask, ValidationSubTaskVm>()
                  .IgnoreAllUnmapped();

            // Converts the shared screen model into the quick-task screen model.
            config.CreateMap<CorporateTaskVm, QuickTaskVm>()
                  .IgnoreAllUnmapped()
                  .ForMember(dest => dest.QuickWalkId, options => options.MapFrom(src => src.ParentQuickWalkId))
                  .ForMember(dest => dest.SelectedLocationId, options => options.MapFrom(src => src.Location.Id))
                  .ForMember(dest => dest.SectionId, options => options.MapFrom(src => src.SectionId))
                  .ForMember(dest => dest.QuestionId, options => options.MapFrom(src => src.QuestionId))
                  .ForMember(dest => dest.CreatedAt, options => options.MapFrom(src => src.CreatedAt))
                  .ForMember(dest => dest.OriginalAssigned, options => options.MapFrom(src => src.AssignedUser))
                  .ForMember(dest => dest.AssignedUser, options => options.MapFrom(src => src.AssignedUser))
                  .ForMember(dest => dest.AssignedRole, options => options.MapFrom(src => src.AssignedRole))
                  .ForMember(dest => dest.QuickWalkId, options => options.MapFrom(src => src.ParentQuickWalkId))
                  .ForMember(dest => dest.StoreVisitId, options => options.MapFrom(src => src.ParentStoreVisitId))
                  .ForMember(dest => dest.UniqueGuid, options => options.MapFrom(src => src.UniqueGuid))
                  .ForMember(dest => dest.NotifyRecieverOnTaskAssigned, 
                             options => options.MapFrom((src, dest) => src.Notifications?.Any(x => x.NotificationType == NotificationTypeVm.NotifyQuickTaskAssigned && x.IsSelected)))
                  .ForMember(dest => dest.NotifyCreatorOnTaskCompleted,
                             options => options.MapFrom((src, dest) => src.Notifications?.Any(x => x.NotificationType == NotificationTypeVm.NotifyQuickTaskCompleted && x.IsSelected)))
                  .ForMember(dest => dest.IsQuickWalkTask,
                             options => options.MapFrom((src, dest) => src.ParentQuickWalkId != null))
                  .ForMember(dest => dest.IsStoreVisitTask,
                             options => options.MapFrom((src, dest) => src.ParentStoreVisitId != null))
                  .ForMember(dest => dest.Creator, options => options.MapFrom((src, dest) => src.Creator))
                  .ForMember(dest => dest.Title, options => options.MapFrom((src, dest) => src.Title))
                  .ForMember(dest => dest.Priority, options => options.MapFrom((src, dest) => src.Priority))
                  .ForMember(dest => dest.StartDate, options => options.MapFrom((src, dest) => src.StartDate))
                  .ForMember(dest => dest.DueDate, options => options.MapFrom((src, dest) => src.DueDate))
                  .ForMember(dest => dest.Description, options => options.MapFrom((src, dest) => src.Description));

            // IncludeBase brings in every member rule from the quick-task map, and the rules
            // listed below take precedence for this type.
            config.CreateMap<CorporateTaskVm, QuickWalkTaskVm>()
                  .IncludeBase<CorporateTaskVm, QuickTaskVm>()
                  .IgnoreAllUnmapped()
                  .ForMember(dest => dest.QuickWalkId, options => options.MapFrom(src => src.ParentQuickWalkId))
                  .ForMember(dest => dest.AutoNudge, 
                            options => options.MapFrom((src, dest) => src.Notifications?.Any(x => x.NotificationType == NotificationTypeVm.AutoNudge && x.IsSelected)))
                  .ForMember(dest => dest.AutoNudgeDays,
                            options => options.MapFrom((src, dest) => (src.Notifications?.FirstOrDefault(x => x.NotificationType == NotificationTypeVm.AutoNudge) as AutoNudgeNotificationVm)?.Count))
                  .ForMember(dest => dest.NotifyOwnerIfOverdue,
                             options => options.MapFrom((src, dest) => src.Notifications?.Any(x => x.NotificationType == NotificationTypeVm.NotifyTaskIsOverdue && x.IsSelected)))
                  .ForMember(dest => dest.NotifyOwnerOnDistribution,
                             options => options.MapFrom((src, dest) => src.Notifications?.Any(x => x.NotificationType == NotificationTypeVm.NotifyOwnerOnTaskDistribution && x.IsSelected)))
                  .ForMember(dest => dest.NotifyReceiverOnDistribution,
                             options => options.MapFrom((src, dest) => src.Notifications?.Any(x => x.NotificationType == NotificationTypeVm.NotifyAssigneeOnTaskDistribution && x.IsSelected)))
                  .AfterMap((src, dst) =>
                  {
                      // Only the first distribution department is copied onto the role. An id that
                      // is missing or cannot be converted becomes 0.
                      if (src.DistributionDepartments.Any() && dst.AssignedRole != null)
                      {
                          // DistributionDepartments must be non-null, since Any() is called on it
                          // directly. FirstOrDefault runs twice, once for the id and once for the
                          // name, and both calls read the same first department.
                          var info = new DepartmentInfoModelVm
                          {
                              Id = src.DistributionDepartments.FirstOrDefault()?.Id?.ToLong() ?? default(long),
                              Name = src.DistributionDepartments.FirstOrDefault()?.Name
                          };

                          // This happens only when a role exists, so user-assigned tasks keep no
                          // department.
                          dst.AssignedRole.Department = info;
                      }
                      
                      // синхронизация роли и департамента с выбранным уровнем в модели
                      if (src.Level != null && dst.AssignedRole != null)
                          dst.AssignedRole.Level = new LevelVm()
                          {
                              CanHaveDepartments = src.Level.CanHaveDepartments,
                              Id = src.Level.Id,
                              Name = src.Level.Name
                          };
                  });

            // The screen location is rebuilt from the selected id alone. That id's text is passed
            // as both constructor arguments, and the quick task's location name is not used.
            config.CreateMap<QuickTaskVm, CorporateTaskVm>()
                  .IgnoreAllUnmapped()
                  .ForMember(dest => dest.Location, Options => Options.MapFrom<LocationVm>((src, dest) => new LocationVm(src.SelectedLocationId.ToString(), src.SelectedLocationId.ToString())))
                  .ForMember(dest => dest.SectionId, options => options.MapFrom(src => src.SectionId))
                  .ForMember(dest => dest.QuestionId, options => options.MapFrom(src => src.QuestionId))
                  .ForMember(dest => dest.CreatedAt, options => options.MapFrom(src => src.CreatedAt))
                  .ForMember(dest => dest.AssignedUser, options => options.MapFrom(src => src.OriginalAssigned))
                  .ForMember(dest => dest.AssignedUser, options => options.MapFrom(src => src.AssignedUser))
                  .ForMember(dest => dest.AssignedRole, options => options.MapFrom(src => src.AssignedRole))
                  .ForMember(dest => dest.ParentQuickWalkId, options => options.MapFrom(src => src.QuickWalkId))
                  .ForMember(dest => dest.ParentStoreVisitId, options => options.MapFrom(src => src.StoreVisitId))
                  .ForMember(dest => dest.UniqueGuid, options => options.MapFrom(src => src.UniqueGuid))
                  .ForMember(dest => dest.Creator, options => options.MapFrom((src, dest) => src.Creator))
                  .ForMember(dest => dest.Title, options => options.MapFrom((src, dest) => src.Title))
                  .ForMember(dest => dest.Priority, options => options.MapFrom((src, dest) => src.Priority))
                  .ForMember(dest => dest.StartDate, options => options.MapFrom((src, dest) => src.StartDate))
                  .ForMember(dest => dest.DueDate, options => options.MapFrom((src, dest) => src.DueDate))
                  .ForMember(dest => dest.Description, options => options.MapFrom((src, dest) => src.Description))
                  .AfterMap((src, dst) =>
                  {
                      // Notifications is replaced, not merged, with exactly the two quick-task
                      // entries. Any other notification types on the destination are dropped.
                      dst.Notifications = new ObservableCollection<UserNotificationVm>();
                      // IsSelected comes straight from the quick task's assignment flag.
                      dst.Notifications.Add(new UserNotificationVm()
                      {
                          NotificationType = NotificationTypeVm.NotifyQuickTaskAssigned,
                          IsSelected = src.NotifyRecieverOnTaskAssigned
                      });
                      // The second entry comes from the completion flag, so the list order is
                      // assignment first, then completion.
                      dst.Notifications.Add(new UserNotificationVm()
                      {
                          NotificationType = NotificationTypeVm.NotifyQuickTaskCompleted,
                          IsSelected = src.NotifyCreatorOnTaskCompleted
                      });

                      // The department is copied straight from the source role, so it is present
                      // even when the role map does not carry it. The source role is non-null
                      // whenever the mapped role is.
                      if (dst.AssignedRole != null)
                      {
                          dst.AssignedRole.Department = src.AssignedRole.Department;
                      }
                  });

            // ConvertUsing makes this lambda the whole conversion. No member of src besides the
            // two enums is read, so IsSelected and every other member start with the values a new
            // view model gives them. The CorporateTask to screen map uses this conversion for each
            // element when it converts the profile notification list.
            config.CreateMap<UserNotification, UserNotificationVm>()
                  .ConvertUsing((src, ctx) =>
                  {
                      // Only the nudge type gets the AutoNudgeNotificationVm subtype, so later
                      // code that tests for that subtype can read and write its Count. Every other
                      // type gets the plain base class.
                      var instance = src.NotificationType == NotificationType.DistributedTaskNudge ?
                                         new AutoNudgeNotificationVm() as UserNotificationVm :
                                         new UserNotificationVm();
                      // The view-model type is the sum of the two ordinals, so each notification
                      // type and recipient pair lands on its own NotificationTypeVm member. For
                      // example, a type ordinal of 3 with a recipient ordinal of 1 gives the
                      // member with ordinal 4. Reordering either source enum or the view-model
                      // enum changes which member comes out.
                      instance.NotificationType = (NotificationTypeVm) (src.NotificationType.Ordinal() + src.NotificationRecipientType.Ordinal());

                      // The instance is returned as UserNotificationVm even when it is the nudge
                      // subtype, so callers test it with `is` to reach Count.
                      return instance;
                  });
        }
    }
}
