/*
 * Registers AutoMapper maps on one shared static configuration expression, covering
 * statistic-to-location, corporate-task-to-short-DTO, recurring settings and quick-to-corporate
 * task maps. Each public configure method calls the generic Map helper once per type pair. Map
 * creates the map on StaticConfiguration and passes it to a callback that sets the member rules.
 * Members with no explicit rule are left to AutoMapper's default name matching.
 */
using System;
using System.Linq;
using AutoMapper;
using ZennoVex.Extensions;
using ZennoVex.Models.Tasks.CorporateTasks;
using ZennoVex.Models.Tasks.QuickTasks;
using ZennoVex.Services.Api.Models.Tasks;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Services.App.Models.Tasks;

namespace ZennoVex.Services.Mappers.Initializers.Tasks
{
    /// <summary>
    /// Mapper types initializer for PredistributedTask service items.
    /// </summary>
    public partial class PredistributedTaskMapperInitializer : IFullMapperInitializer, IApiMapperInitializer, IDataMapperInitializer, IViewModelMapperInitializer
    {
        #region Configure

        /// <summary>
        /// Configures static mappings at the application startup.
        /// </summary>
        public static void Configure()
        {
            // Only the statistic and short-task maps are registered here. The recurring and quick
            // task maps exist only after ConfigureRecurringTaskMappings and
            // ConfigureQuickTaskMappings are called separately.
            MapStatisticsAndShortTask();
        }

        #endregion

        #region Api -> App

        #region Predistribution tracking

        /// <summary>
        /// Registers the two API-to-app maps used for predistribution tracking.
        /// </summary>
        private static void MapStatisticsAndShortTask()
        {
            // The destination holds a nested Location while the statistic carries three flat
            // fields. MapFrom builds a new Location from those fields, turning LocationId into its
            // string form with ToString.
            Map<PreDistrTaskStatistic, DistributedLocation>(map => map
                .ForMember(dst => dst.Location, opts => opts
                    .MapFrom(src => new Location
                    {
                        Id = src.LocationId.ToString(),
                        Name = src.LocationName,
                        ShortName = src.LocationShortName
                    })));

            // Users becomes a projection with one element per source user, in source order. Each
            // element is the result of ToNullableLong applied to that user's Id.
            Map<CorporateTask, CorporateTaskDtoShort>(map => map
                .ForMember(dst => dst.Users, opts => opts
                    .MapFrom(src => src.Users.Select(x => x.Id.ToNullableLong()))));
        }

        #endregion

        #endregion

        #region Recurring Task Mappings

        /// <summary>
        /// Configures static mapping for recurring tasks.
        /// </summary>
        public static void ConfigureRecurringTaskMappings()
        {
            // RecurringSettingsVm -> RecurringSettings (ana mapping)
            Map<RecurringSettingsVm, RecurringSettings>(map => map
                .ForMember(dst => dst.StartStopSettings, opts => opts
                    .MapFrom(src => new StartStopSettings
                    {
                        StartBeforeDueDateDays = src.StartBeforeDueDateValue,
                        DistributionBeforeDays = src.DisrtibutionDateValue,
                        DistributionDateFrequency = (RecurringFrequencies)src.DisrtibutionDateFrequency,
                        DistributionDateBeforeDate = src.IsStartDate ? 1 : 2,
                        Stop = (StopDistribution)src.StopDistributionType,
                        AfterTimes = src.StopDistributionAfterTimes,
                        OnDateShared = src.StopDistributionDate
                    }))
                .ForMember(dst => dst.Planning, opts => opts
                    .MapFrom(src => new RecurringPlanningSettings
                    {
                        ScheduleDistributionNumber = src.ScheduleDistributionNumber
                    })));
        }

        #endregion
        #region Quick Task to Corporate Task Mappings

        /// <summary>
        /// Configures mapping from QuickTaskVm to CorporateTaskVm.
        /// </summary>
        public static void ConfigureQuickTaskMappings()
        {
            // QuickTaskVm -> CorporateTaskVm mapping
            Map<QuickTaskVm, CorporateTaskVm>(map => map
                .ForMember(dst => dst.Location, opts => opts
                    .MapFrom(src => new Location
                    {
                        Id = src.SelectedLocationId.ToString(),
                        Name = src.LocationName
                    })));
        }

        #endregion

        /// <summary>
        /// Holds the maps that the Configure methods register.
        /// </summary>
        private static readonly AutoMapper.MapperConfigurationExpression StaticConfiguration = new AutoMapper.MapperConfigurationExpression();

        /// <summary>
        /// Keeps each registration to a single call: the caller supplies only the member rules, and
        /// the created map is always on StaticConfiguration.
        /// </summary>
        private static void Map<TSource, TDestination>(Action<IMappingExpression<TSource, TDestination>> map)
        {
            // CreateMap adds the pair to the shared expression. The callback then runs at once on
            // the returned map, so its ForMember rules are attached before Map returns.
            map(StaticConfiguration.CreateMap<TSource, TDestination>());
        }

    }
}
