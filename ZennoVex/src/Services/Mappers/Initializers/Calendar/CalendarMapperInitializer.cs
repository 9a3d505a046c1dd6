/*
 * Registers AutoMapper conversions for calendar data in two stages: InitializeApiMapping turns
 * server items, facets, facet values and events into app models, and InitializeViewModelMapping
 * turns those app models into screen models. The facet screen map reads FacetControlType, which
 * the API facet map leaves unset.
 */
using System;
using AutoMapper;
using ZennoVex.Extensions;
using ZennoVex.Models.Calendar;
using ZennoVex.Models.ElasticSearch;
using ZennoVex.Modules.CalendarModule.Models;
using ZennoVex.Services.Api.Models.Calendar;
using ZennoVex.Services.App.Models.Calendar;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Services.App.Models.Tasks;

namespace ZennoVex.Services.Mappers.Initializers.Calendar
{
    /// <summary>
    /// Holds the calendar conversions from server data to app models and from app models to screen
    /// models.
    /// </summary>
    public class CalendarMapperInitializer : IApiMapperInitializer, IViewModelMapperInitializer
    {
        public void InitializeApiMapping(IMapperConfigurationExpression config)
        {
            // Dates come from the first StartDueDates entry only; when that list is null or empty,
            // StartDate becomes DateTime.MinValue and EndDate DateTime.MaxValue, an open-ended
            // range. EventType, EntityType and TaskType are left unset here.
            config.CreateMap<CalendarItemDto, CalendarItem>()
                .IgnoreAllUnmapped()
                .ForMember(dest => dest.EventType, opts => opts.Ignore())
                .ForMember(dest => dest.EntityType, opts => opts.Ignore())
                .ForMember(dest => dest.TaskType, opts => opts.Ignore())
                .ForMember(dest => dest.StartDate, opts => opts.MapFrom(src => src.StartDueDates != null && src.StartDueDates.Count > 0 ? src.StartDueDates[0].StartDate : (DateTime?)DateTime.MinValue))
                .ForMember(dest => dest.EndDate, opts => opts.MapFrom(src => src.StartDueDates != null && src.StartDueDates.Count > 0 ? src.StartDueDates[0].EndDate : (DateTime?)DateTime.MaxValue));

            // The raw ControlType text is kept in FacetControlTypeStr rather than converted to the
            // enum.
            config.CreateMap<CalendarFacetDto, CalendarFacet>()
                .IgnoreAllUnmapped()
                .ForMember(dest => dest.FacetControlType, opts => opts.Ignore())
                .ForMember(dest => dest.FacetControlTypeStr, opts => opts.MapFrom(src => src.ControlType));

            config.CreateMap<CalendarElasticFacetValueDto, ElasticFacetValue>()
                .IgnoreAllUnmapped()
                .ReverseMap();

            // ReverseMap lets events also be converted back into server data.
            config.CreateMap<CalendarEventDto, CalendarEvent>()
                .IgnoreAllUnmapped()
                .ReverseMap();
        }

        public void InitializeViewModelMapping(IMapperConfigurationExpression config)
        {
            config.CreateMap<CalendarItem, CalendarItemVm>()
                .IgnoreAllUnmapped()
                .ReverseMap();

            // Only viewssingleselectlist gives SingleSelect; any other control type, including an
            // unset default, gives MultiSelect.
            config.CreateMap<CalendarFacet, ElasticSearchOptionVm>()
                .IgnoreAllUnmapped()
                .ForMember(dest => dest.OptionType, opts => opts.MapFrom(source =>
                    source.FacetControlType == ElasticFacetControlTypes.viewssingleselectlist
                        ? ElasticSearchOptionTypesVm.SingleSelect
                        : ElasticSearchOptionTypesVm.MultiSelect));

            // ReverseMap lets edited screen events convert back to app models.
            config.CreateMap<CalendarEvent, CalendarEventVm>()
                .IgnoreAllUnmapped()
                .ReverseMap();
        }
    }
}
