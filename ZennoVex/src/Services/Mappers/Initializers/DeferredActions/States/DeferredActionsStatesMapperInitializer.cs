/*
 * Configures AutoMapper maps in both directions between deferred action state models and the data
 * models that store them. Nested objects such as owners and display info are stored as JSON
 * strings through Serialize and read back with Deserialize. Attachment types are stored through
 * Ordinal and read back with ConvertToEnum, so each pair of calls must agree for a state to
 * survive a round trip. Subtasks are copied one by one through the same mapper.
 */
using ZennoVex.Extensions;
using ZennoVex.Services.App.Models.DeferredActions.CustomStates;
using ZennoVex.Services.App.Models.UseBy;
using ZennoVex.Services.Data.Models.DeferredActions.States;

namespace ZennoVex.Services.Mappers.Initializers.DeferredActions.States
{
    public class DeferredActionsStatesMapperInitializer : IDataMapperInitializer
    {
        public void InitializeDataMapping(AutoMapper.IMapperConfigurationExpression config)
        {
            // attachments data mappings
            config.CreateMap<AttachmentsActionState, AttachmentsActionStateData>()
                    .IgnoreAllUnmapped()
                    .ForMember(dest => dest.OwnerJson, options => options.MapFrom(src => src.Owner.Serialize()))
                    .ForMember(dest => dest.AttachmentType, options => options.MapFrom(src => src.AttachmentType.Ordinal()));

            config.CreateMap<AttachmentsActionStateData, AttachmentsActionState>()
                .IgnoreAllUnmapped()
                .ForMember(dest => dest.Owner, options => options.MapFrom(src => src.OwnerJson.Deserialize<Services.App.Models.Common.AttachmentOwner>()))
                .ForMember(dest => dest.AttachmentType, options => options.MapFrom(src => src.AttachmentType.ConvertToEnum<Services.App.Models.Common.AttachmentType>()));

            // custom form task data mappings
            config.CreateMap<TaskCustomFormActionState, TaskCustomFormActionStateData>()
                .IgnoreAllUnmapped()
                .ForMember(dest => dest.DisplayInfoJson, options => options.MapFrom(src => src.DisplayInfo.Serialize()));
            // The reverse map rebuilds DisplayInfo from DisplayInfoJson, so the JSON must be what
            // Serialize produced for an ActionDisplayInfo.
            config.CreateMap<TaskCustomFormActionStateData, TaskCustomFormActionState>()
                .IgnoreAllUnmapped()
                .ForMember(dest => dest.DisplayInfo, options => options.MapFrom(src => src.DisplayInfoJson.Deserialize<ActionDisplayInfo>()));
            
            // inspected category data mapping
            config.CreateMap<InspectedCategory, InspectedCategoryData>()
                .IgnoreAllUnmapped()
                .ForMember(dest => dest.Status, options => options.MapFrom(src => src.StatusStr));
            // Status and StatusStr are copied straight across in each direction with no
            // conversion.
            config.CreateMap<InspectedCategoryData, InspectedCategory>()
                .IgnoreAllUnmapped()
                .ForMember(dest => dest.StatusStr, options => options.MapFrom(src => src.Status));

            // subtask data mappings
            config.CreateMap<SubtasksActionState, SubtasksActionStateData>()
                .IgnoreAllUnmapped()
                .ForMember(dest => dest.DisplayInfoJson, options => options.MapFrom(src => src.DisplayInfo.Serialize()))
                .AfterMap((src, dest, context) =>
                {
                    // A null Subtasks list leaves the destination's list untouched. Otherwise the
                    // list is cleared first, so mapping onto an existing object does not keep or
                    // duplicate earlier entries.
                    if (src.Subtasks != null)
                    {
                        dest.Subtasks.Clear();
                        foreach (var subtask in src.Subtasks)
                        {
                            // Each subtask goes through context.Mapper, so a Subtask to
                            // SubtaskData map must exist in the same configuration, or this call
                            // fails at run time.
                            dest.Subtasks.Add(context.Mapper.Map<Services.App.Models.Tasks.Subtask, Services.Data.Models.Tasks.SubtaskData>(subtask));
                        }
                    }
                });

            config.CreateMap<SubtasksActionStateData, SubtasksActionState>()
                .IgnoreAllUnmapped()
                .ForMember(dest => dest.DisplayInfo, options => options.MapFrom(src => src.DisplayInfoJson.Deserialize<ActionDisplayInfo>()));
        }
    }
}
