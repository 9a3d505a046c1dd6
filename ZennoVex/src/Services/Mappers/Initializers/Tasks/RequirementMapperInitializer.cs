/*
 * Registers AutoMapper maps between the domain Requirement and its API, recurring-task, DTO, data
 * and view-model shapes. Each of the three Initialize methods adds its maps to a shared
 * IMapperConfigurationExpression. Requirement carries its type and status in several forms (enum,
 * int, string), and each map chooses which form to read or fill.
 */
using AutoMapper;
using ZennoVex.Extensions;
using ZennoVex.Models.Tasks.Requirements;
using ZennoVex.Services.Api.Models.Tasks;
using ZennoVex.Services.Api.Models;
using ZennoVex.Services.App.Models.Tasks.Requirements;
using ZennoVex.Services.Data.Models.Tasks.Requirements;

namespace ZennoVex.Services.Mappers.Initializers.Tasks
{
    /// <summary>
    /// Implements IFullMapperInitializer by splitting the maps into API, data and view-model
    /// groups.
    /// </summary>
    public class RequirementMapperInitializer: IFullMapperInitializer
    {
        /// <summary>
        /// Maps that go to or from transport models. Type and status cross these maps as ints or
        /// strings, never as the domain enums.
        /// </summary>
        public void InitializeApiMapping(IMapperConfigurationExpression config)
        {
            // The incoming Type enum is stored through TypeInt via ToInt(), and the typed Type
            // member is ignored. The custom form guid lands in the generic Value member.
            config.CreateMap<ZennoVexApiModelsTasksRequirementModel, Requirement>()
            .IgnoreAllUnmapped()
            .ForMember(dest => dest.Type, opts => opts.Ignore())
            .ForMember(dest => dest.Value, opts => opts.MapFrom(src => src.CfGuid))
            .ForMember(dest => dest.TypeInt, opts => opts.MapFrom(src => src.Type.ToInt()));

            // Outbound, CfGuid is read back from Value, and the model's Type is filled from the
            // integer TypeInt.
            config.CreateMap<Requirement, ZennoVexApiModelsTasksRequirementModel>()
            .IgnoreAllUnmapped()
            .ForMember(dest => dest.Type, opts => opts.Ignore())
            .ForMember(dest => dest.CfGuid, opts => opts.MapFrom(src => src.Value))
            .ForMember(dest => dest.Type, opts => opts.MapFrom(src => src.TypeInt));

            // The recurring-task DTO uses the same CfGuid/Value and Type/TypeInt pairing as the
            // API model.
            config.CreateMap<RecurringTaskRequirementDto, Requirement>()
            .IgnoreAllUnmapped()
            .ForMember(dest => dest.Type, opts => opts.Ignore())
            .ForMember(dest => dest.Value, opts => opts.MapFrom(src => src.CfGuid))
            .ForMember(dest => dest.TypeInt, opts => opts.MapFrom(src => src.Type.ToInt()));

            config.CreateMap<Requirement, RecurringTaskRequirementDto>()
            .IgnoreAllUnmapped()
            .ForMember(dest => dest.Type, opts => opts.Ignore())
            .ForMember(dest => dest.CfGuid, opts => opts.MapFrom(src => src.Value))
            .ForMember(dest => dest.Type, opts => opts.MapFrom(src => src.TypeInt));

            // Status and Type go out as their integer forms, and IsOptional is renamed to
            // Optional.
            config.CreateMap<Requirement, RequirementDto>()
            .IgnoreAllUnmapped()
            .ForMember(dest => dest.Status, opts => opts.MapFrom(src => src.StatusInt))
            .ForMember(dest => dest.Type, opts => opts.MapFrom(src => src.TypeInt))
            .ForMember(dest => dest.Title, opts => opts.MapFrom(src => src.Title))
            .ForMember(dest => dest.Optional, opts => opts.MapFrom(src => src.IsOptional));

            // Inbound, the DTO's Type and Status feed TypeString and StatusString, not the int
            // members, and the enum members are ignored. This direction goes through the string
            // forms rather than mirroring the outbound int path.
            config.CreateMap<RequirementDto, Requirement>()
            .IgnoreAllUnmapped()
            .ForMember(dest => dest.Status, opts => opts.Ignore())
            .ForMember(dest => dest.Type, opts => opts.Ignore())
            .ForMember(dest => dest.TypeString, opts => opts.MapFrom(src => src.Type))
            .ForMember(dest => dest.StatusString, opts => opts.MapFrom(src => src.Status))
            .ForMember(dest => dest.Title, opts => opts.MapFrom(src => src.Title))
            .ForMember(dest => dest.IsOptional, opts => opts.MapFrom(src => src.Optional));


            // The short DTO keeps only Title, the guid held in Value, and the optional flag. Type
            // and status are not set by this map.
            config.CreateMap<Requirement, RequirementDtoShort>()
            .IgnoreAllUnmapped()
            .ForMember(dest => dest.Title, opts => opts.MapFrom(src => src.Title))
            .ForMember(dest => dest.CustomFormGuid, opts => opts.MapFrom(src => src.Value))
            .ForMember(dest => dest.Optional, opts => opts.MapFrom(src => src.IsOptional));

            // Filling a Requirement from the short DTO leaves its type and status members unset by
            // this map.
            config.CreateMap<RequirementDtoShort, Requirement>()
            .IgnoreAllUnmapped()
            .ForMember(dest => dest.Title, opts => opts.MapFrom(src => src.Title))
            .ForMember(dest => dest.Value, opts => opts.MapFrom(src => src.CustomFormGuid))
            .ForMember(dest => dest.IsOptional, opts => opts.MapFrom(src => src.Optional));
        }

        /// <summary>
        /// IgnoreAllUnmapped is not applied here, so members not named below map by AutoMapper's
        /// name convention.
        /// </summary>
        public void InitializeDataMapping(IMapperConfigurationExpression config)
        {
            config.CreateMap<Requirement, RequirementData>()
            .ForMember(dest => dest.Status, options => options.MapFrom(src => src.StatusInt))
            .ForMember(dest => dest.Type, options => options.MapFrom(src => src.TypeInt));

            // Status is ignored so that only StatusInt receives the stored value.
            config.CreateMap<RequirementData, Requirement>()
            .ForMember(dest => dest.StatusInt, options => options.MapFrom(src => src.Status))
            .ForMember(dest => dest.Status, options => options.Ignore())
            .ForMember(dest => dest.TypeInt, options => options.MapFrom(src => src.Type));
        }

        public void InitializeViewModelMapping(IMapperConfigurationExpression config)
        {
            // ReverseMap registers the enum map in both directions.
            config.CreateMap<TaskRequirementType, RequirementType>().ReverseMap();

            // Produces the underlying number as text. For example, a member with value 3 becomes
            // "3", not its name.
            config.CreateMap<TaskRequirementType, string>().ConvertUsing(type => ((int)type).ToString());

            // RequirementConverter performs the whole conversion, so this map has no per-member
            // settings.
            config.CreateMap<Requirement, RequirementVm>().ConvertUsing(new RequirementConverter());

            // Each requirement view model maps the same way. RequirementType feeds Type, and the
            // IsCompleted flag becomes Completed or NotCompleted of TaskRequirementStatusVm for
            // Status.
            config.CreateMap<FileUploadRequirementVm, Requirement>()
            .IgnoreAllUnmapped()
            .ForMember(dest => dest.Type, opts => opts.MapFrom(source => source.RequirementType))
            .ForMember(dest => dest.Status, opts => opts.MapFrom(source => source.IsCompleted ? TaskRequirementStatusVm.Completed : TaskRequirementStatusVm.NotCompleted));

            config.CreateMap<QualityRatingRequirementVm, Requirement>()
            .IgnoreAllUnmapped()
            .ForMember(dest => dest.Type, opts => opts.MapFrom(source => source.RequirementType))
            .ForMember(dest => dest.Status, opts => opts.MapFrom(source => source.IsCompleted ? TaskRequirementStatusVm.Completed : TaskRequirementStatusVm.NotCompleted));

            config.CreateMap<CustomFormRequirementVm, Requirement>()
            .IgnoreAllUnmapped()
            .ForMember(dest => dest.Type, opts => opts.MapFrom(source => source.RequirementType))
            .ForMember(dest => dest.Status, opts => opts.MapFrom(source => source.IsCompleted ? TaskRequirementStatusVm.Completed : TaskRequirementStatusVm.NotCompleted));

            // Same pattern as the three view-model maps above, applied to the actual-work-effort
            // view model.
            config.CreateMap<ActualWorkEffortRequirementVm, Requirement>()
            .IgnoreAllUnmapped()
            .ForMember(dest => dest.Type, opts => opts.MapFrom(source => source.RequirementType))
            .ForMember(dest => dest.Status, opts => opts.MapFrom(source => source.IsCompleted ? TaskRequirementStatusVm.Completed : TaskRequirementStatusVm.NotCompleted));
        }
    }
}
