/*
 * Registers AutoMapper maps for events across the API, storage and view-model layers, each built
 * with IgnoreAllUnmapped and ReverseMap so one pairing serves both directions. API DTOs map to the
 * event, created-event and translation types, while the storage and view-model layers map only the
 * base Event.
 */
using AutoMapper;
using ZennoVex.Extensions;
using ZennoVex.Models.Events;
using ZennoVex.Services.Api.Models.Events;
using ZennoVex.Services.App.Models.Events;
using ZennoVex.Services.Data.Models.Events;

namespace ZennoVex.Services.Mappers.Initializers.Events
{
    public class EventMapperInitializer : IFullMapperInitializer
    {
        public void InitializeApiMapping(IMapperConfigurationExpression config)
        {
            config.CreateMap<EventDto, Event>().IgnoreAllUnmapped().ReverseMap();
            config.CreateMap<EventCreatedDto, EventCreated>().IgnoreAllUnmapped().ReverseMap();
            config.CreateMap<EventTranslationDto, EventTranslation>().IgnoreAllUnmapped().ReverseMap();
            config.CreateMap<EventTranslationDetailDto, EventTranslationDetail>().IgnoreAllUnmapped().ReverseMap();
        }

        public void InitializeDataMapping(IMapperConfigurationExpression config)
        {
            config.CreateMap<Event, EventData>().IgnoreAllUnmapped().ReverseMap();
        }

        public void InitializeViewModelMapping(IMapperConfigurationExpression config)
        {
            config.CreateMap<Event, EventVm>().IgnoreAllUnmapped().ReverseMap();
        }
    }
}
