/*
 * Registers the AutoMapper maps for tickets across three layers: API transfer objects, stored data
 * records and view models. Each layer has its own method that adds maps to a shared configuration
 * expression. The API maps move status and priority through string members and skip the typed
 * ones. The data maps flatten nested objects and lists into JSON text with Serialize and rebuild
 * them with Deserialize. The view-model maps are two-way copies. Every map except TicketTemplate
 * to NewTicketDto chains IgnoreAllUnmapped before listing its members.
 */
using System.Collections.Generic;
using AutoMapper;
using ZennoVex.Extensions;
using ZennoVex.Models.Tickets;
using ZennoVex.Services.Api.Models;
using ZennoVex.Services.Api.Models.Tickets;
using ZennoVex.Services.Api.Models.Tickets.Extended;
using ZennoVex.Services.Api.Models.Tickets.NewTicket;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Services.App.Models.CustomForms;
using ZennoVex.Services.App.Models.Tickets;
using ZennoVex.Services.App.Models.Tickets.Extended;
using ZennoVex.Services.App.Models.Tickets.NewTicket;
using ZennoVex.Services.Data.Models.Tickets;
using static AutoMapper.Mapper;
using TicketStatus = ZennoVex.Services.App.Models.Tickets.TicketStatus;

namespace ZennoVex.Services.Mappers.Initializers.Tickets
{
    /// <summary>
    /// The three methods keep no state of their own, so this class does not care in which order
    /// they are called on a configuration.
    /// </summary>
    public class TicketMapperInitializer : IFullMapperInitializer
    {
        public void InitializeApiMapping(IMapperConfigurationExpression config)
        {
            config.CreateMap<TicketHistoryDto, TicketHistory>().IgnoreAllUnmapped().ReverseMap();
            config.CreateMap<NewTicketSupportDataDto, NewTicketSupportData>().IgnoreAllUnmapped().ReverseMap();
            // The typed Status and Priority are not set by this map; only their string forms are
            // filled from the DTO. A Ticket built this way carries its status and priority as
            // text.
            config.CreateMap<TicketDto, Ticket>().IgnoreAllUnmapped()
                .ForMember(dest => dest.Status, opts => { opts.Ignore(); })
                .ForMember(dest => dest.StatusString, opts => { opts.MapFrom(src => src.Status); })
                .ForMember(dest => dest.Priority, opts => { opts.Ignore(); })
                .ForMember(dest => dest.PriorityString, opts => { opts.MapFrom(src => src.Priority); })
                ;
            // The attachment list is first mapped into API attachment models through the running
            // mapper, then serialized, so NewTicketDto.Attachments gets a serialized form of the
            // list rather than the objects.
            config.CreateMap<TicketTemplate, NewTicketDto>()
                .ForMember(dest => dest.Attachments, opts =>
                    opts.MapFrom((src, dest, member, context) =>
                        (context.Mapper.Map<IList<Attachment>, IList<ZennoVexApiModelsAttachmentModel>>(src.Attachments)).Serialize()));

            // StatusStr is taken from the typed Ticket.Status, while PriorityStr is taken from
            // PriorityString. The typed DTO Status and Priority are not set by this map.
            config.CreateMap<Ticket, TicketDto>().IgnoreAllUnmapped()
                .ForMember(dest => dest.Status, opts =>
                {
                    opts.Ignore();
                })
                .ForMember(dest => dest.StatusStr, opts =>
                {
                    opts.MapFrom(src => src.Status);
                })
                .ForMember(dest => dest.Priority, opts =>
                {
                    opts.Ignore();
                })
                .ForMember(dest => dest.PriorityStr, opts =>
                {
                    opts.MapFrom(src => src.PriorityString);
                });

            // ConstructUsing builds the Ticket by running the TicketDto-to-Ticket map on the
            // nested Ticket, so that map's status and priority handling applies here too.
            config.CreateMap<TicketFullDto, Ticket>()
                .IgnoreAllUnmapped()
                .ConstructUsing((dest, context) => context.Mapper.Map<TicketDto, Ticket>(dest.Ticket))
                .AfterMap((src, dest) =>
                {
                    // Each attachment gets an Id made of its FileName followed by its
                    // CreationTime, or that type's default value when CreationTime is null. Two
                    // attachments with the same name and time therefore get the same Id.
                    foreach (var item in dest.Attachments)
                    {
                        item.Id = item.FileName + item.CreationTime.GetValueOrDefault();
                    }
                });
        }

        public void InitializeDataMapping(IMapperConfigurationExpression config)
        {
            // Nested objects and lists are stored as JSON strings in the *JSON members, status and
            // priority as strings, and PriorityInt as the ordinal of Priority.
            config.CreateMap<Ticket, TicketData>().IgnoreAllUnmapped()
                .ForMember(dest => dest.Status, opts =>
                    opts.MapFrom(src => src.StatusString))
                .ForMember(dest => dest.Priority, opts =>
                    opts.MapFrom(src => src.PriorityString))
                .ForMember(dest => dest.AgentJSON, opts =>
                    opts.MapFrom(src => src.Agent.Serialize()))
                .ForMember(dest => dest.RequestorJSON, opts =>
                    opts.MapFrom(src => src.Requester.Serialize()))
                .ForMember(dest => dest.LocationJSON, opts =>
                    opts.MapFrom(src => src.Location.Serialize()))
                .ForMember(dest => dest.SupportGroupJSON, opts =>
                    opts.MapFrom(src => src.SupportGroup.Serialize()))
                .ForMember(dest => dest.AgentJSON, opts =>
                    opts.MapFrom(src => src.Agent.Serialize()))
                .ForMember(dest => dest.AttachmentsJSON, opts =>
                    opts.MapFrom(src => src.Attachments.Serialize()))
                .ForMember(dest => dest.HistoryJSON, opts =>
                    opts.MapFrom(src => src.History.Serialize()))
                .ForMember(dest => dest.CustomFieldsJSON, opts =>
                    opts.MapFrom(src => src.CustomFields.Serialize()))
                .ForMember(dest => dest.FollowersJSON, opts =>
                    opts.MapFrom(src => src.Followers.Serialize()))
                 .ForMember(dest => dest.PriorityInt, opts =>
                    opts.MapFrom(src => src.Priority.Ordinal()))
                .AfterMap((src, dest) =>
                {
                    // Each list is replaced only when the source list is not null; a null source
                    // leaves whatever the destination already held. Clearing first stops a second
                    // mapping onto the same TicketData from appending duplicates. Ticket groups
                    // and ranges are stored as ordinals, while support groups are copied as they
                    // are.
                    if (src.TicketGroups != null)
                    {
                        dest.TicketGroups.Clear();
                        foreach (var item in src.TicketGroups)
                        {
                            dest.TicketGroups.Add(item.Ordinal());
                        }
                    }

                    if (src.TicketRanges != null)
                    {
                        dest.TicketRanges.Clear();
                        foreach (var item in src.TicketRanges)
                        {
                            dest.TicketRanges.Add(item.Ordinal());
                        }
                    }

                    if (src.SupportGroups != null)
                    {
                        dest.SupportGroups.Clear();
                        foreach (var item in src.SupportGroups)
                        {
                            dest.SupportGroups.Add(item);
                        }
                    }
                });

            // The JSON columns are deserialized back into objects. Priority is skipped, so only
            // PriorityString is restored. TicketGroups, TicketRanges and SupportGroups are not
            // listed here.
            config.CreateMap<TicketData, Ticket>().IgnoreAllUnmapped()
                .ForMember(dest => dest.StatusString, opts =>
                    opts.MapFrom(src => src.Status))
                .ForMember(dest => dest.Priority, opts =>
                    opts.Ignore())
                .ForMember(dest => dest.PriorityString, opts =>
                    opts.MapFrom(src => src.Priority))
                .ForMember(dest => dest.Agent, opts =>
                    opts.MapFrom(src => src.AgentJSON.Deserialize<User>()))
                .ForMember(dest => dest.Requester, opts =>
                    opts.MapFrom(src => src.RequestorJSON.Deserialize<User>()))
                .ForMember(dest => dest.Location, opts =>
                    opts.MapFrom(src => src.LocationJSON.Deserialize<Location>()))
                .ForMember(dest => dest.SupportGroup, opts =>
                    opts.MapFrom(src => src.SupportGroupJSON.Deserialize<SupportGroup>()))
                .ForMember(dest => dest.Agent, opts =>
                    opts.MapFrom(src => src.AgentJSON.Deserialize<User>()))
                .ForMember(dest => dest.Attachments, opts =>
                    opts.MapFrom(src => src.AttachmentsJSON.Deserialize<List<Attachment>>()))
                .ForMember(dest => dest.CustomFields, opts =>
                    opts.MapFrom(src => src.CustomFieldsJSON.Deserialize<List<BaseCustomFormField>>()))
                .ForMember(dest => dest.History, opts =>
                    opts.MapFrom(src => src.HistoryJSON.Deserialize<List<TicketHistory>>()))
                .ForMember(dest => dest.Followers, opts =>
                    opts.MapFrom(src => src.FollowersJSON.Deserialize<List<User>>()));
        }

        public void InitializeViewModelMapping(IMapperConfigurationExpression config)
        {
            // The follower Id is converted with ToLong. ReverseMap also adds the
            // FollowerVm-to-User direction.
            config.CreateMap<User, FollowerVm>().IgnoreAllUnmapped()
                .ForMember(dest => dest.Id, options => { options.MapFrom(src => src.Id.ToLong()); }).ReverseMap();
            config.CreateMap<TicketHistory, TicketHistoryVm>().IgnoreAllUnmapped().ReverseMap();
            // Ticket and TicketVm are mapped both ways with no member settings of their own.
            config.CreateMap<Ticket, TicketVm>().IgnoreAllUnmapped().ReverseMap();
            config.CreateMap<TicketsFilterOptions, TicketsFilterOptionsVm>().IgnoreAllUnmapped().ReverseMap();

        }

    }
}
