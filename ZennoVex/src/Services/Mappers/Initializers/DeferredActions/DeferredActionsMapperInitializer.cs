/*
 * Registers AutoMapper conversions for deferred actions: between the generic domain
 * DeferredAction<T> and the flat DeferredActionData storage record, both ways, and from domain
 * actions to view models. The view-model converter picks a concrete view-model class from the
 * runtime type of NewState, then copies the shared fields onto it. The storage converters keep the
 * old and new states only as ids, write the last error as JSON and turn the action type into a
 * strategy id, then reverse these on load. The maps are registered with open generic types, and
 * AutoMapper closes each converter with the T of the action being mapped.
 */
using System;
using System.Collections.Generic;
using AutoMapper;
using ZennoVex.Extensions;
using ZennoVex.Models.DeferredActions;
using ZennoVex.Models.DeferredActions.Common;
using ZennoVex.Models.DeferredActions.Comment;
using ZennoVex.Models.DeferredActions.CustomForms;
using ZennoVex.Models.DeferredActions.QuickWalks;
using ZennoVex.Models.DeferredActions.StoreVisits;
using ZennoVex.Models.DeferredActions.Tasks;
using ZennoVex.Models.DeferredActions.Tasks.Requirements;
using ZennoVex.Models.DeferredActions.UseBy;
using ZennoVex.Services.Api.Core;
using ZennoVex.Services.App.Models;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Services.App.Models.CustomForms;
using ZennoVex.Services.App.Models.DeferredActions;
using ZennoVex.Services.App.Models.DeferredActions.CustomStates;
using ZennoVex.Services.App.Models.QuickWalks;
using ZennoVex.Services.App.Models.StoreVisits;
using ZennoVex.Services.App.Models.Tasks;
using ZennoVex.Services.App.Models.Tasks.Requirements;
using ZennoVex.Services.App.Models.UseBy;
using ZennoVex.Services.Data.Models.DeferredActions;

namespace ZennoVex.Services.Mappers.Initializers.DeferredActions
{
    public class DeferredActionsMapperInitializer : IDataMapperInitializer, IViewModelMapperInitializer
    {
        /// <summary>
        /// Builds the view model for one deferred action; the passed-in destination is never used,
        /// because a new instance of the matching subclass is always created.
        /// </summary>
        public class DeferredActionToBaseVmConverter<TDomain> : ITypeConverter<DeferredAction<TDomain>, BaseDeferredActionVm> 
            where TDomain : IEntity
        {
            public BaseDeferredActionVm Convert(
                DeferredAction<TDomain> source, 
                BaseDeferredActionVm baseDestination, 
                ResolutionContext context)
            {
                // A null source maps to null rather than to an empty view model.
                if (source == null)
                    return null;

                DeferredActionVm<TDomain> destination = null;
                // Cases are tested top to bottom, so a NewState whose type matches more than one
                // case gets the first one; a NewState that is null or matches none leaves
                // destination null.
                switch (source.NewState)
                {
                    case QuickWalk _:
                        // The as cast gives null when this view-model class is not a
                        // DeferredActionVm<TDomain> for the current TDomain, and destination then
                        // stays null.
                        destination = new QuickWalkDeferredActionVm() as DeferredActionVm<TDomain>;
                        break;
                    case SubtasksActionState _:
                        destination = new SubtasksDeferredActionVm() as DeferredActionVm<TDomain>;
                        break;
                    case AttachmentsActionState _:
                        destination = new AttachmentsDeferredActionVm() as DeferredActionVm<TDomain>;
                        break;
                    case CustomForm _:
                        destination = new CustomFormDeferredActionVm() as DeferredActionVm<TDomain>;
                        break;
                    case TaskCustomFormActionState _:
                        destination = new TaskCustomFormDeferredActionVm() as DeferredActionVm<TDomain>;
                        break;
                    case BaseStoreVisit _:
                        destination = new StoreVisitDeferredActionVm() as DeferredActionVm<TDomain>;
                        break;
                    case DistributedTask _:
                        destination = new DistributedTaskDeferredActionVm() as DeferredActionVm<TDomain>;
                        break;
                    case CorporateTask _:
                        destination = new PreDistributedTaskDeferredActionVm() as DeferredActionVm<TDomain>;
                        break;
                    case ZennoVex.Services.App.Models.Common.Comment _:
                        destination = new CommentDeferredActionVm() as DeferredActionVm<TDomain>;
                        break;
                    case Requirement _:
                        destination = new RequirementDeferredActionVm() as DeferredActionVm<TDomain>;
                        break;
                    case Product _:
                        destination = new ProductDeferredActionVm() as DeferredActionVm<TDomain>;
                        break;
                    case InspectedCategory _:
                        destination = new InspectedCategoryDeferredActionVm() as DeferredActionVm<TDomain>;
                        break;
                }

                // When no case matched or the cast failed, the method returns null instead of
                // throwing, so the list conversion below can add null entries.
                if (destination != null)
                {
                    destination.ExpirationDate = source.ExpirationDate;
                    destination.Id = source.Id;
                    // The type goes through Ordinal() and ConvertToEnum, so the members of
                    // DeferredActionTypeVm have to line up with the values that Ordinal() gives
                    // for the domain type.
                    destination.Type = source.Type.Ordinal().ConvertToEnum<DeferredActionTypeVm>();
                    destination.ActionId = source.ActionId;
                    destination.RequestDate = source.RequestDate;
                    destination.Replaceable = source.Replaceable;
                    destination.RetryDate = source.RetryDate;
                    destination.RetriesCount = source.RetriesCount;
                    destination.Priority = source.Priority;
                    destination.Status = source.Status;
                    destination.OldState = source.OldState;
                    destination.NewState = source.NewState;
                    destination.LastError = source.LastError;
                    destination.LocalChangeOnly = source.LocalChangeOnly;
                    destination.Immediate = source.Immediate;
                }
                return destination;
            }
        }

        /// <summary>
        /// Flattens a domain action into the storage record; any destination passed in is replaced
        /// by a new instance.
        /// </summary>
        public class DeferredActionDomainToDataConverter<T> : ITypeConverter<DeferredAction<T>, DeferredActionData> 
            where T : IEntity
        {
            public DeferredActionData Convert(DeferredAction<T> source, DeferredActionData destination, ResolutionContext context)
            {
                // A null source maps to null.
                if (source == null)
                    return null;

                // Only OldStateId and NewStateId are stored, not the state objects. Order is taken
                // from Id through ToLong(). Status is stored as its int value. A null RetryDate is
                // stored as the current UTC time, so for example an action first saved with no
                // retry date becomes due for retry at once.
                destination = new DeferredActionData
                {
                    ExpirationDate = source.ExpirationDate,
                    Id = source.Id,
                    StrategyId = source.Type.ToStrategyId(),
                    ActionId = source.ActionId,
                    Order = source.Id.ToLong(),
                    RequestDate = source.RequestDate,
                    Replaceable = source.Replaceable,
                    RetryDate = source.RetryDate ?? DateTimeOffset.UtcNow,
                    RetriesCount = source.RetriesCount,
                    Priority = source.Priority,
                    Status = (int)source.Status,
                    OldStateId = source.OldStateId,
                    NewStateId = source.NewStateId,
                    LastErrorJson = source.LastError.Serialize(),
                    LocalChangeOnly = source.LocalChangeOnly,
                    Immediate = source.Immediate
                };
                return destination;
            }
        }

        /// <summary>
        /// Rebuilds a domain action from the storage record, always as a new instance.
        /// </summary>
        public class DeferredActionDataToDomainConverter<T> : ITypeConverter<DeferredActionData, DeferredAction<T>> 
            where T : IEntity
        {
            public DeferredAction<T> Convert(
                DeferredActionData source, 
                DeferredAction<T> destination, 
                ResolutionContext context)
            {
                if (source == null)
                    return null;

                // Dates are read as UtcDateTime, so any offset stored with them is dropped.
                // RetryDate is never null after a load. OldState and NewState are not set here;
                // only their ids are filled in.
                destination = new DeferredAction<T>
                {
                    Id = source.Id,
                    Type = source.StrategyId.FromStrategyId(),
                    ActionId = source.ActionId,
                    RequestDate = source.RequestDate.UtcDateTime,
                    ExpirationDate = source.ExpirationDate.UtcDateTime,
                    RetryDate = source.RetryDate.UtcDateTime,
                    RetriesCount = source.RetriesCount,
                    Replaceable = source.Replaceable,
                    Priority = source.Priority,
                    LocalChangeOnly = source.LocalChangeOnly,
                    Immediate = source.Immediate,
                    Status = source.Status.ConvertToEnum<DeferredActionStatus>(),
                    OldStateId = source.OldStateId,
                    NewStateId = source.NewStateId
                };

                // The error JSON is read inside its own try block, so a bad LastErrorJson is
                // reported through TrackError and leaves LastError unset instead of failing the
                // whole record.
                try
                {
                    destination.LastError = source.LastErrorJson.Deserialize<ApiErrorInfo>();
                }
                catch (Exception e)
                {
                    e.TrackError();
                }

                return destination;
            }
        }

        /// <summary>
        /// Registers both storage directions as open generic maps, each backed by its own
        /// converter.
        /// </summary>
        public void InitializeDataMapping(IMapperConfigurationExpression config)
        {
            config.CreateMap(typeof(DeferredAction<>), typeof(DeferredActionData))
                .ConvertUsing(typeof(DeferredActionDomainToDataConverter<>));
            config.CreateMap(typeof(DeferredActionData), typeof(DeferredAction<>))
                .ConvertUsing(typeof(DeferredActionDataToDomainConverter<>));
        }

        public void InitializeViewModelMapping(IMapperConfigurationExpression config)
        {
            // The base map skips unmatched members and is reversed, so the plain fields also map
            // from view model back to domain.
            config.CreateMap<BaseDeferredAction, BaseDeferredActionVm>().IgnoreAllUnmapped().ReverseMap();
            // The generic Map call picks the map from each element's runtime type, so an element
            // whose runtime type is DeferredAction<T> goes through the converter registered below
            // rather than this base map.
            config.CreateMap<IEnumerable<BaseDeferredAction>, IEnumerable<BaseDeferredActionVm>>()
                .ConvertUsing((source, dest, context) =>
                {
                    // A new List is always built, so an empty source yields an empty list rather
                    // than null.
                    var results = new List<BaseDeferredActionVm>();
                    foreach(var actionInfo in source)
                    {
                        results.Add(context.Mapper.Map<BaseDeferredActionVm>(actionInfo));
                    }
                    return results;
                });
            // Routes any DeferredAction<T> to the converter that selects the concrete view model.
            config.CreateMap(typeof(DeferredAction<>), typeof(BaseDeferredActionVm))
                .ConvertUsing(typeof(DeferredActionToBaseVmConverter<>));
        }
    }
}
