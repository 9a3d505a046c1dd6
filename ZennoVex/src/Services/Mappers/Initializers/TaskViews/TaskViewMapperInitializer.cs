/*
 * Registers AutoMapper maps for task views. InitializeApiMapping converts between API DTOs and app
 * models, and its AfterMap hooks fill in the archive date, due ranges, flags and role ids.
 * InitializeViewModelMapping converts between app models and view models, and
 * InitializeDataMapping registers nothing. The methods share no state: each one adds maps to the
 * configuration the caller passes in.
 */
using System;
using System.Linq;
using AutoMapper;
using JetBrains.Annotations;
using Splat;
using ZennoVex.Extensions;
using ZennoVex.Models.ElasticSearch;
using ZennoVex.Models.TaskViews;
using ZennoVex.Services.Api.Models.ElasticSearch;
using ZennoVex.Services.Api.Models.TaskView;
using ZennoVex.Services.Api.Models.TaskViews;
using ZennoVex.Services.Api.Models.Tasks.TaskLists;
using ZennoVex.Services.App.Models.Tasks.TaskLists;
using ZennoVex.Services.App.Services.UserProfiles;
using System.Collections.Generic;

namespace ZennoVex.Services.Mappers.Initializers.TaskViews
{
    [UsedImplicitly]
    public class TaskViewMapperInitializer : IFullMapperInitializer
    {
        public void InitializeApiMapping([NotNull] IMapperConfigurationExpression config)
        {
            // A null Show becomes 0 before it is cast to TaskViewTypes.
            config.CreateMap<TaskViewDto, Services.App.Models.TaskViews.TaskView>()
                .IgnoreAllUnmapped()
                .ForMember(dest => dest.TaskType,
                    opts => opts.MapFrom(src => (Services.App.Models.TaskViews.TaskViewTypes) (src.Show ?? 0)))
                .ForMember(dest => dest.IsFlagged,
                    opts => opts.MapFrom(src => src.AnyFlaggedTasks)).AfterMap((src, dest) =>
                {
                    // A null ArchiveDue fails both lifted comparisons and takes the else branch.
                    // With Month 3 and a positive Year, ArchiveDueIn is the first day of March in
                    // that year.
                    if (src.ArchiveDue?.Month > 0 && src.ArchiveDue?.Year > 0)
                    {
                        dest.ArchiveDueIn =
                            new DateTime(src.ArchiveDue.Year ?? 0, src.ArchiveDue.Month ?? 0, 1);
                    }
                    else
                    {
                        // ArchiveDueIn always gets a value, falling back to today.
                        dest.ArchiveDueIn = DateTime.Today;
                    }
                    
                    // If 8 is missing, the whole list is replaced by a list that holds only 8, so
                    // any other ranges are dropped. For example, [2, 5] becomes [8].
                    if (!dest.DueRanges.Exists(x => x == 8))
                    {
                        dest.DueRanges = new List<int>(){8};
                    }

                    // After the previous step the list always contains 8, so ActiveDue is the
                    // first entry cast to TaskViewDue. For example, [3, 8] gives 3 and [2, 5]
                    // gives 8.
                    if (dest.DueRanges?.Count > 0)
                    {
                        dest.ActiveDue = (Services.App.Models.TaskViews.TaskViewDue) dest.DueRanges.FirstOrDefault();
                    }
                });

            // This is the reverse direction. Its hook reshapes the outgoing DTO after the plain
            // member copy.
            config.CreateMap<Services.App.Models.TaskViews.TaskView, TaskViewDto>().IgnoreAllUnmapped()
                .AfterMap((src, dest) =>
                {
                    // The flag is sent as a one-element list: [1] when flagged and [0] otherwise.
                    dest.Flags = new List<int> { (src.IsFlagged) ? 1 : 0 };

                    // A single role id of -1 is expanded into the ids of every role on the current
                    // user's profile. The profile service is resolved through Splat at map time,
                    // so it must be registered before this map runs.
                    if (dest.RolesIds?.Count == 1)
                    {
                        var rolesId = dest.RolesIds[0];
                        if (rolesId == -1)
                        {
                            var userProfile = Locator.Current.GetService<IUserProfileService>().Profile;
                            dest.RolesIds = userProfile.RolesList.Select(x => x.Id.ToNullableLong())
                                .ToList();
                        }
                    }

                    // IncludePercentCompleted is true only for the ReportingLocationTasks view
                    // type.
                    dest.IncludePercentCompleted = (src.TaskType ==
                                                    Services.App.Models.TaskViews.TaskViewTypes
                                                        .ReportingLocationTasks);

                    // The archive month and year are sent only when the Archive due range is
                    // selected. Otherwise this hook leaves ArchiveDue untouched.
                    if (src.DueRanges != null && src.DueRanges.Contains((int) Services.App.Models.TaskViews.TaskViewDue.Archive))
                    {
                        dest.ArchiveDue = new ArchiveDueDto
                        {
                            Month = src.ArchiveDueIn.Month,
                            Year = src.ArchiveDueIn.Year
                        };
                    }
                });
            
            // ReverseMap registers the count mapping in both directions.
            config.CreateMap<TaskViewCountDto, Services.App.Models.TaskViews.TaskViewCount>().IgnoreAllUnmapped().ReverseMap();

            config.CreateMap<Services.App.Models.Common.ElasticFilterFacetValue, FacetValueFilterDto>()
                .IgnoreAllUnmapped().ReverseMap();


            // The typed FacetControlType is ignored. The raw ControlType string is kept in
            // FacetControlTypeStr instead.
            config.CreateMap<TaskViewFacetDto, Services.App.Models.TaskViews.TaskViewFacet>()
                .IgnoreAllUnmapped()
                .ForMember(dest => dest.FacetControlType,
                    opts => opts.Ignore())
                .ForMember(dest => dest.FacetControlTypeStr,
                    opts => opts.MapFrom(src => src.ControlType));

            config.CreateMap<Services.App.Models.TaskViews.TaskViewFacet, TaskViewFacetDto>().IgnoreAllUnmapped();

            config.CreateMap<TaskViewElasticFacetValueDto, Services.App.Models.Common.ElasticFacetValue>()
                .IgnoreAllUnmapped().ReverseMap();

            // Facet values also become task view items. Name fills Title, and ShowEnum fills the
            // string type, while the typed TaskViewType is ignored.
            config.CreateMap<TaskViewElasticFacetValueDto, Services.App.Models.TaskViews.TaskViewItem>()
                .IgnoreAllUnmapped()
                .ForMember(dest => dest.Title,
                    opts => opts.MapFrom(src => src.Name))
                .ForMember(dest => dest.TaskViewType,
                    opts => opts.Ignore())
                .ForMember(dest => dest.TaskViewTypeStr,
                    opts => opts.MapFrom(src => src.ShowEnum));

            // The status and type statistic maps that follow run one way only, from DTO to app
            // model.
            config.CreateMap<AdvancedTasksStatusStatisticDto, AdvancedTasksStatusStatistic>()
                .IgnoreAllUnmapped();
            
            config.CreateMap<QuickTasksStatusStatisticDto, QuickTasksStatusStatistic>()
                .IgnoreAllUnmapped();
            
            config.CreateMap<AdvancedTaskListTypesStatisticDto, AdvancedTaskListTypesStatistic>()
                .IgnoreAllUnmapped();

            config.CreateMap<RecurringTasksStatusesStatisticDto, RecurringTasksStatusesStatistic>()
                .IgnoreAllUnmapped();

            config.CreateMap<QuickTaskListStatusesStatisticDto, QuickTaskListStatusesStatistic>()
                .IgnoreAllUnmapped();

            config.CreateMap<QuickTaskListTypesStatisticDto, QuickTaskListTypesStatistic>()
                .IgnoreAllUnmapped();

            config.CreateMap<RecurringTaskListCategoryStatisticDto, RecurringTaskListCategoryStatistic>()
                .IgnoreAllUnmapped();
        }

        /// <summary>
        /// No data-layer maps are registered for task views.
        /// </summary>
        public void InitializeDataMapping(IMapperConfigurationExpression config)
        {
        }

        public void InitializeViewModelMapping([NotNull] IMapperConfigurationExpression config)
        {
            // ReverseMap lets view-model edits flow back into the app model.
            config.CreateMap<Services.App.Models.TaskViews.TaskView, TaskViewVm>()
                .IgnoreAllUnmapped()
                .ReverseMap();

            config
                .CreateMap<Services.App.Models.Common.Sorting<Services.App.Models.Common.TaskSortingType>,
                    Models.Common.SortingVm<Models.Common.TaskSortingTypeVm>>()
                .IgnoreAllUnmapped()
                .ReverseMap();

            config
                .CreateMap<Services.App.Models.TaskViews.TaskViewOptions, TaskViewDisplayOptionsVm>()
                .IgnoreAllUnmapped()
                .ReverseMap();

            // The app model's Title is shown as Name.
            config.CreateMap<Services.App.Models.TaskViews.TaskViewItem, TaskViewItemVm>()
                .IgnoreAllUnmapped()
                .ForMember(dest => dest.Name,
                    opts => opts.MapFrom(source => source.Title));


            // Only viewssingleselectlist yields SingleSelect. Every other control type becomes
            // MultiSelect.
            config.CreateMap<Services.App.Models.TaskViews.TaskViewFacet, ElasticSearchOptionVm>()
                .IgnoreAllUnmapped()
                .ForMember(dest => dest.OptionType,
                    opts => opts.MapFrom(source =>
                        source.FacetControlType ==
                        ZennoVex.Services.App.Models.Common.ElasticFacetControlTypes.viewssingleselectlist
                            ? ElasticSearchOptionTypesVm.SingleSelect
                            : ElasticSearchOptionTypesVm.MultiSelect));

            // This map has no ForMember rule, so nothing here converts OptionType back into a
            // control type.
            config.CreateMap<ElasticSearchOptionVm, Services.App.Models.TaskViews.TaskViewFacet>()
                .IgnoreAllUnmapped();

            // Facet values map in both directions between the app model and the option view model.
            config.CreateMap<Services.App.Models.Common.ElasticFacetValue, ElasticSearchOptionValueVm>()
                .IgnoreAllUnmapped().ReverseMap();
        }
    }
}
