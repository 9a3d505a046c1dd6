/*
 * Registers the AutoMapper maps that move a quick walk between three layers. The layers are the
 * API transfer objects (QuickWalkDto and QuickWalkDto2), the app models QuickWalk and
 * MinifiedQuickWalk, the stored QuickWalkData row, and the view models. Each Initialize method
 * adds its maps to the IMapperConfigurationExpression it is given, so all three must run before
 * that configuration is built for these maps to exist. The stored row keeps user, role, creator
 * and location as JSON strings, which are rebuilt on the way back. The list-to-view-model
 * conversions resolve IQuickWalkService from Splat's Locator when they run.
 */
using AutoMapper;
using Splat;
using System;
using System.Collections.Generic;
using System.Linq;
using ZennoVex.Extensions;
using ZennoVex.Models.Common;
using ZennoVex.Models.QuickWalks;
using ZennoVex.Services.Api.Models.Common;
using ZennoVex.Services.Api.Models.QuickWalks;
using ZennoVex.Services.Api.Models.Tasks;
using ZennoVex.Services.App.Extensions;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Services.App.Models.QuickWalks;
using ZennoVex.Services.App.Models.Tasks;
using ZennoVex.Services.App.Services.QuickWalks;
using ZennoVex.Services.Data.Models.QuickWalks;

namespace ZennoVex.Services.Mappers.Initializers.QuickWalks
{
    public class QuickWalkMapperInitializer : IFullMapperInitializer
    {
        /// <summary>
        /// Maps in both directions between the server transfer objects and the app models QuickWalk
        /// and MinifiedQuickWalk.
        /// </summary>
        public void InitializeApiMapping(IMapperConfigurationExpression config)
        {
            // QuickWalkDto carries the location id separately as SelectedLocation. PercentComplete
            // is cleaned on the way in: null counts as 0, NaN becomes 0, and anything else is
            // rounded to one decimal, so 66.666 becomes 66.7.
            config.CreateMap<QuickWalkDto, QuickWalk>()
                .IgnoreAllUnmapped()
                .ForMember(dest => dest.ServerStatus, opts => opts.MapFrom(src => src.Status))
                .ForMember(dest => dest.PercentComplete, opts => opts.MapFrom(src => double.IsNaN(src.PercentComplete ?? 0) ? 0 : Math.Round(src.PercentComplete ?? 0, 1)))
                .ForMember(dest => dest.LocationId, opts => opts.MapFrom(src => src.SelectedLocation))
                .ForMember(dest => dest.Location, opts => opts.MapFrom(src => src.Location));

            // QuickWalkDto2 nests the location as an object, so LocationId is read from
            // Location.Id rather than from a separate field.
            config.CreateMap<QuickWalkDto2, QuickWalk>()
                .IgnoreAllUnmapped()
                .ForMember(dest => dest.ServerStatus, opts => opts.MapFrom(src => src.Status))
                .ForMember(dest => dest.PercentComplete, opts => opts.MapFrom(src => double.IsNaN(src.PercentComplete ?? 0) ? 0 : Math.Round(src.PercentComplete ?? 0, 1)))
                .ForMember(dest => dest.LocationId, opts => opts.MapFrom(src => src.Location.Id))
                .ForMember(dest => dest.Location, opts => opts.MapFrom(src => src.Location))
                .AfterMap((src, dest) =>
                {
                    // Runs after the member mappings, so the walk's other fields are already set
                    // when the DTO's task list is passed to InvalidateStatistic.
                    dest.InvalidateStatistic(src.QuickTasks);
                });

            // The minified walk explicitly skips QuickTasks and the notification and nudge
            // settings, so it carries no task list of its own. The DTO's tasks are still passed to
            // InvalidateStatistic in AfterMap. The cast there needs MinifiedQuickWalk to be a
            // QuickWalk.
            config.CreateMap<QuickWalkDto, MinifiedQuickWalk>()
                .IgnoreAllUnmapped()
                .ForMember(dest => dest.ServerStatus, opts => opts.MapFrom(src => src.Status))
                .ForMember(dest => dest.QuickTasks, opts => opts.Ignore())
                .ForMember(dest => dest.NotifyRecieverOnTaskAssigned, opts => opts.Ignore())
                .ForMember(dest => dest.NotifyCreatorOnTaskCompleted, opts => opts.Ignore())
                .ForMember(dest => dest.AutoNudge, opts => opts.Ignore())
                .ForMember(dest => dest.AutoNudgeDays, opts => opts.Ignore())
                .ForMember(dest => dest.NotifyOwnerIfOverdue, opts => opts.Ignore())
                .ForMember(dest => dest.NotifyOwnerOnDistribution, opts => opts.Ignore())
                .ForMember(dest => dest.NotifyReceiverOnDistribution, opts => opts.Ignore())
                .ForMember(dest => dest.PercentComplete, opts => opts.MapFrom(src => double.IsNaN(src.PercentComplete ?? 0) ? 0 : Math.Round(src.PercentComplete ?? 0, 1)))
                .ForMember(dest => dest.LocationId, opts => opts.MapFrom(src => src.SelectedLocation))
                .ForMember(dest => dest.Location, opts => opts.MapFrom(src => src.Location))
                .AfterMap((src, dest) =>
                {
                    ((QuickWalk)dest).InvalidateStatistic(src.QuickTasks);
                });

            // Same as the minified map above, except that LocationId comes from the nested
            // Location.Id, as in the full QuickWalkDto2 map.
            config.CreateMap<QuickWalkDto2, MinifiedQuickWalk>()
                .IgnoreAllUnmapped()
                .ForMember(dest => dest.ServerStatus, opts => opts.MapFrom(src => src.Status))
                .ForMember(dest => dest.QuickTasks, opts => opts.Ignore())
                .ForMember(dest => dest.NotifyRecieverOnTaskAssigned, opts => opts.Ignore())
                .ForMember(dest => dest.NotifyCreatorOnTaskCompleted, opts => opts.Ignore())
                .ForMember(dest => dest.AutoNudge, opts => opts.Ignore())
                .ForMember(dest => dest.AutoNudgeDays, opts => opts.Ignore())
                .ForMember(dest => dest.NotifyOwnerIfOverdue, opts => opts.Ignore())
                .ForMember(dest => dest.NotifyOwnerOnDistribution, opts => opts.Ignore())
                .ForMember(dest => dest.NotifyReceiverOnDistribution, opts => opts.Ignore())
                .ForMember(dest => dest.PercentComplete, opts => opts.MapFrom(src => double.IsNaN(src.PercentComplete ?? 0) ? 0 : Math.Round(src.PercentComplete ?? 0, 1)))
                .ForMember(dest => dest.LocationId, opts => opts.MapFrom(src => src.Location.Id))
                .ForMember(dest => dest.Location, opts => opts.MapFrom(src => src.Location))
                .AfterMap((src, dest) =>
                {
                    ((QuickWalk)dest).InvalidateStatistic(src.QuickTasks);
                });

            // Reverse direction: LocationId goes back into SelectedLocation, and the Id is
            // converted with ToNullableLong before it is stored on the DTO.
            config.CreateMap<QuickWalk, QuickWalkDto>()
                .IgnoreAllUnmapped()
                .ForMember(dest => dest.SelectedLocation, opts => opts.MapFrom(src => src.LocationId))
                .ForMember(dest => dest.Location, opts => opts.MapFrom(src => src.Location))
                .ForMember(dest => dest.Id, options => options.MapFrom(src => src.Id.ToNullableLong()));

            // Only Location and Id are mapped explicitly here. QuickWalkDto2 has no separate
            // location id to fill.
            config.CreateMap<QuickWalk, QuickWalkDto2>()
                .IgnoreAllUnmapped()
                .ForMember(dest => dest.Location, opts => opts.MapFrom(src => src.Location))
                .ForMember(dest => dest.Id, options => options.MapFrom(src => src.Id.ToNullableLong()));
        }

        /// <summary>
        /// Maps between the app model and the stored QuickWalkData row.
        /// </summary>
        public void InitializeDataMapping(IMapperConfigurationExpression config)
        {
            // Status is stored as the integer StatusInt. User, Role, Creator and Location are each
            // serialized into their own JSON column.
            config.CreateMap<QuickWalk, QuickWalkData>()
                .IgnoreAllUnmapped()
                .ForMember(dest => dest.Status, options => options.MapFrom(src => src.StatusInt))
                .ForMember(dest => dest.UserJson, options => options.MapFrom(src => src.User.Serialize()))
                .ForMember(dest => dest.RoleJson, options => options.MapFrom(src => src.Role.Serialize()))

                .ForMember(dest => dest.CreatorId, options => options.MapFrom(src => src.Creator != null ? src.Creator.Id : null))
                .ForMember(dest => dest.CreatorName, options => options.MapFrom((src, dest) =>
                {
                    // Prefers the creator's FullName and falls back to Name when FullName is null
                    // or empty. With no creator at all, both are null and the result is null.
                    if (string.IsNullOrEmpty(src.Creator?.FullName))
                        return src.Creator?.Name;
                    return src.Creator.FullName;
                }))

                .ForMember(dest => dest.CreatorJson, options => options.MapFrom(src => src.Creator.Serialize()))
                .ForMember(dest => dest.LocationJson, options => options.MapFrom(src => src.Location.Serialize()))
                .AfterMap((src, dest) =>
                {
                    // Clears the destination's id list and then copies the source ids into it, so
                    // mapping onto an existing row replaces its ids instead of merging them. The
                    // destination keeps its own collection instance. If that collection is null,
                    // nothing is added.
                    dest?.DeferredActionIds?.Clear();
                    if (dest != null)
                    {
                        dest.CreatorName = !string.IsNullOrEmpty(src.Creator?.FullName) ? src.Creator.FullName : src.Creator?.Name;
                    }
                    foreach (var item in src.DeferredActionIds)
                    {
                        dest?.DeferredActionIds?.Add(item);
                    }
                });

            // Rebuilds the objects from their JSON columns, with Creator deserialized as a User
            // just like User. Status goes back into StatusInt.
            config.CreateMap<QuickWalkData, QuickWalk>()
                .IgnoreAllUnmapped()
                .ForMember(dest => dest.StatusInt, options => options.MapFrom(src => src.Status))
                .ForMember(dest => dest.User, options => options.MapFrom(src => src.UserJson.Deserialize<User>()))
                .ForMember(dest => dest.Role, options => options.MapFrom(src => src.RoleJson.Deserialize<Role>()))
                .ForMember(dest => dest.Creator, options => options.MapFrom(src => src.CreatorJson.Deserialize<User>()))
                .ForMember(dest => dest.Location, options => options.MapFrom(src => src.LocationJson.Deserialize<Location>()));
        }

        /// <summary>
        /// Each ReverseMap also registers the view-model-to-model direction.
        /// </summary>
        public void InitializeViewModelMapping(IMapperConfigurationExpression config)
        {
            config.CreateMap<QuickWalkStatus, QuickWalkStatusVm>().ReverseMap();
            config.CreateMap<Sorting<QuickWalkSortingType>, SortingVm<QuickWalkSortingTypeVm>>().IgnoreAllUnmapped().ReverseMap();
            config.CreateMap<QuickWalk, QuickWalkVm>().IgnoreAllUnmapped().ReverseMap();
            config.CreateMap<QuickWalkDisplayOptions, QuickWalkDisplayOptionsVm>().IgnoreAllUnmapped().ReverseMap();
            config.CreateMap<QuickWalkFilter, QuickWalkFilterVm>().IgnoreAllUnmapped().ReverseMap();

            // Turns a list of walks into filter view models. The service is looked up on every
            // conversion and must already be registered with Locator. GenerateStatistic builds
            // QuickWalkFilter items, which are then mapped through the QuickWalkFilter to
            // QuickWalkFilterVm map registered just above.
            config.CreateMap<IList<QuickWalk>, IList<QuickWalkFilterVm>>().ConvertUsing((quickWalks, filters, context) =>
            {
                var viewModels = Locator.Current.GetService<IQuickWalkService>().GenerateStatistic(quickWalks);

                return context.Mapper.Map<IList<QuickWalkFilter>, IList<QuickWalkFilterVm>>(viewModels);
            });

            config.CreateMap<IList<QuickWalk>, IList<LocationVm>>().ConvertUsing((quickWalks, filters, context) =>
            {
                // Distinct uses the default equality of Location, so duplicates are removed only
                // where that equality treats them as equal. Walks without a location add one null
                // entry.
                return context.Mapper.Map<IEnumerable<Location>, IList<LocationVm>>(quickWalks.Select(x => x.Location).Distinct());
            });
            config.CreateMap<IList<QuickWalk>, IList<UserVm>>().ConvertUsing((quickWalks, filters, context) =>
            {
                // Collects each walk's creator, applies the same default-equality Distinct as for
                // locations, and maps the result to user view models.
                return context.Mapper.Map<IEnumerable<User>, IList<UserVm>>(quickWalks.Select(x => x.Creator).Distinct());
            });
        }
    }
}
