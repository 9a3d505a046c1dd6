/*
 * Registers AutoMapper maps that turn quick, distributed and corporate tasks into calendar
 * appointments. It also registers conversions from each task status enum to a calendar item
 * status, and maps between unified tasks and their view models. Each task map copies the start
 * date, due date, title and id, sets IsParent to false and stamps a calendar type. An after-map
 * step then maps the task status to its view-model form through the running mapper to decide
 * whether the appointment is overdue. Every after-map step ends with UpdateExtData followed by
 * SetColor.
 */
using AutoMapper;
using System.Collections.Generic;
using ZennoVex.Extensions;
using ZennoVex.Models.Common;
using ZennoVex.Models.Tasks.CorporateTasks;
using ZennoVex.Models.Tasks.DistributedTasks;
using ZennoVex.Models.Tasks.QuickTasks;
using ZennoVex.Models.Tasks.UnifiedTasks;
using ZennoVex.Modules.CalendarModule.Models;
using ZennoVex.Services.App.Models.Tasks;

namespace ZennoVex.Services.Mappers.Initializers.Calendar
{
    /// <summary>
    /// Adds nothing by itself; the maps only take effect once the configuration passed in is built
    /// and used.
    /// </summary>
    public class CalendarEventMapperInitializer : IViewModelMapperInitializer
    {
        public void InitializeViewModelMapping(IMapperConfigurationExpression config)
        {
            config.CreateMap<QuickTask, EventCalendarAppointment>()
                .IgnoreAllUnmapped()
                .ForMember(dest => dest.StartDate, opts => opts.MapFrom(source => source.StartDate))
                .ForMember(dest => dest.IsParent, opts => opts.MapFrom(source => false))
                .ForMember(dest => dest.EndDate, opts => opts.MapFrom(source => source.DueDate))
                .ForMember(dest => dest.Title, opts => opts.MapFrom(source => source.Title))
                .ForMember(dest => dest.CalendarDataId, opts => opts.MapFrom(source => source.Id))
                .ForMember(dest => dest.ParentDataId, opts => opts.MapFrom(source => source.ParentTaskId))
                .ForMember(dest => dest.CalendarType, opts => opts.MapFrom(source => CalendarItemType.Quick))
                .AfterMap((task,appointment,context) =>
                {
                    // Status has no ForMember here, so unless IsOverdue is true for the due date,
                    // Status keeps whatever value the appointment already had.
                    if(context.Mapper.Map<QuickTaskStatus,QuickTaskStatusVm>(task.Status).IsOverdue(task.DueDate))
                    {
                        appointment.Status = CalendarItemStatus.Overdue;
                    }

                    // Runs after the status decision, so it and SetColor see the final Status.
                    appointment.UpdateExtData();

                    appointment.SetColor();
                });

            config.CreateMap<DistributedTask, EventCalendarAppointment>()
                .IgnoreAllUnmapped()
                .ForMember(dest => dest.StartDate, opts => opts.MapFrom(source => source.StartDate))
                .ForMember(dest => dest.EndDate, opts => opts.MapFrom(source => source.DueDate))
                .ForMember(dest => dest.Title, opts => opts.MapFrom(source => source.Title))
                .ForMember(dest => dest.CalendarDataId, opts => opts.MapFrom(source => source.Id))
                .ForMember(dest => dest.IsParent, opts => opts.MapFrom(source => false))
                .ForMember(dest => dest.ParentDataId, opts => opts.MapFrom(source => source.Parent.Id))
                .ForMember(dest => dest.DistributionScope, opts => opts.MapFrom(source => source.Parent.DistributionScope))
                .ForMember(dest => dest.CalendarType, opts => opts.MapFrom(source => CalendarItemType.Distributed))
                .AfterMap((task,appointment,context) =>
                {
                    if(context.Mapper.Map<DistributedTaskStatus,DistributedTaskStatusVm>(task.Status).IsOverdue(task.DueDate))
                    {
                        appointment.Status = CalendarItemStatus.Overdue;
                    }

                    appointment.UpdateExtData();

                    appointment.SetColor();
                });


            // Unlike the other two task maps, ParentDataId is not mapped and DistributionScope
            // comes from the task itself.
            config.CreateMap<CorporateTask, EventCalendarAppointment>()
                .IgnoreAllUnmapped()
                .ForMember(dest => dest.StartDate, opts => opts.MapFrom(source => source.StartDate))
                .ForMember(dest => dest.EndDate, opts => opts.MapFrom(source => source.DueDate))
                .ForMember(dest => dest.Title, opts => opts.MapFrom(source => source.Title))
                .ForMember(dest => dest.IsParent, opts => opts.MapFrom(source => false))
                .ForMember(dest => dest.CalendarDataId, opts => opts.MapFrom(source => source.Id))
                .ForMember(dest => dest.DistributionScope, opts => opts.MapFrom(source => source.DistributionScope))
                .ForMember(dest => dest.CalendarType, opts => opts.MapFrom(source => CalendarItemType.Corporate))
                .AfterMap((task,appointment,context) =>
                {
                    // The view-model status is computed before the completion check, so the status
                    // map runs even for tasks that turn out complete.
                    var vm =context.Mapper.Map<CorporateTaskStatus, CorporateTaskStatusVm>(task.Status);
                    // A null PercentComplete counts as 0, so the task is never complete on that
                    // basis. Completion wins over overdue: a task at 100 is marked Complete even
                    // past its due date. A task at 50 goes on to the overdue test.
                    if((int)task.PercentComplete.GetValueOrDefault() == 100)
                    {
                        appointment.Status = CalendarItemStatus.Complete;
                    }
                    else if (vm.IsOverdue(task.DueDate))
                    {
                        appointment.Status = CalendarItemStatus.Overdue;
                    }

                    appointment.UpdateExtData();

                    appointment.SetColor();
                });

            // Distributed and Reopened both count as not complete. Any value not listed, including
            // ones added later, falls through to None.
            config.CreateMap<CorporateTaskStatus, CalendarItemStatus>().ConvertUsing((src,dest) =>
            {
                switch(src)
                {
                    case CorporateTaskStatus.Distributed:
                        return CalendarItemStatus.NotComplete;
                    case CorporateTaskStatus.Closed:
                        return CalendarItemStatus.Closed;
                    case CorporateTaskStatus.Reopened:
                        return CalendarItemStatus.NotComplete;
                }

                return CalendarItemStatus.None;
            });
            // Only this status type carries its own Overdue value. The task maps above instead
            // derive overdue from the due date in their after-map steps.
            config.CreateMap<TeamTaskStatus, CalendarItemStatus>().ConvertUsing((src, dest) =>
            {
                switch (src)
                {
                    case TeamTaskStatus.Distributed:
                        return CalendarItemStatus.NotComplete;
                    case TeamTaskStatus.Reopened:
                        return CalendarItemStatus.NotComplete;
                    case TeamTaskStatus.Overdue:
                        return CalendarItemStatus.Overdue;
                    case TeamTaskStatus.Closed:
                        return CalendarItemStatus.Closed;
                    case TeamTaskStatus.Completed:
                        return CalendarItemStatus.Complete;
                }
                return CalendarItemStatus.None;
            });
            // NA is treated as done, the same as Complete. ForceClosed becomes Closed rather than
            // Complete.
            config.CreateMap<QuickTaskStatus, CalendarItemStatus>().ConvertUsing((src, dest) =>
            {
                switch (src)
                {
                    case QuickTaskStatus.NotComplete:
                        return CalendarItemStatus.NotComplete;
                    case QuickTaskStatus.ForceClosed:
                        return CalendarItemStatus.Closed;
                    case QuickTaskStatus.Complete:
                    case QuickTaskStatus.NA:
                        return CalendarItemStatus.Complete;
                }

                return CalendarItemStatus.None;
            });
            // Uses the same scheme as the quick-task conversion: NA counts as Complete, and
            // unlisted values give None.
            config.CreateMap<DistributedTaskStatus, CalendarItemStatus>().ConvertUsing((src, dest) =>
            {
                switch (src)
                {
                    case DistributedTaskStatus.NotComplete:
                        return CalendarItemStatus.NotComplete;
                    case DistributedTaskStatus.ForceClosed:
                        return CalendarItemStatus.Closed;
                    case DistributedTaskStatus.Complete:
                    case DistributedTaskStatus.NA:
                        return CalendarItemStatus.Complete;
                }

                return CalendarItemStatus.None;
            });
            // No member or conversion rules are given, so AutoMapper's default enum-to-enum
            // handling decides how each value maps.
            config.CreateMap<UnifiedTaskStatus, UnifiedTaskStatusVm>();

            config.CreateMap<UnifiedTaskVm, UnifiedTask>().IgnoreAllUnmapped();

            // Status is set by a direct cast rather than by name, so the numeric value carries
            // over unchanged. For example, a status with underlying value 2 becomes the view-model
            // member whose value is 2.
            config.CreateMap<UnifiedTask, UnifiedTaskVm>()
                .IgnoreAllUnmapped()
                .ForMember(dest => dest.Status, opts => opts.MapFrom(source => (UnifiedTaskStatusVm)source.Status));

        }
    }
}
