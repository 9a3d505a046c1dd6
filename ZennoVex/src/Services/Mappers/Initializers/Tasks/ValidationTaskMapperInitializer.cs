/*
 * Registers AutoMapper maps from API task DTOs to app task models. The validation-task map renames
 * a few members, writes the raw source values into the integer-backed properties (PriorityInt,
 * StatusInt and the others) while ignoring their typed counterparts, and then fills departments
 * after the member mapping. The distribution maps add no member rules beyond the IgnoreAllUnmapped
 * extension.
 */
using AutoMapper;
using ZennoVex.Extensions;
using ZennoVex.Services.Api.Models.Tasks;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Services.App.Models.Tasks;
using System.Linq;

namespace ZennoVex.Services.Mappers.Initializers.Tasks
{
    /// <inheritdoc />
    /// <summary>
    /// Maps between API Objects and Model Objects for Validation Tasks.
    /// </summary>
    public class ValidationTaskMapperInitializer : IApiMapperInitializer
    {
        /// <inheritdoc />
        public void InitializeApiMapping(IMapperConfigurationExpression config)
        {
            // A priority that ToNullableInt turns into null is stored as -1. Languages keep only
            // their Ids, and null Languages map to null.
            config.CreateMap<PreDistributedTaskDto, ValidationTask>()
                .IgnoreAllUnmapped()
                .ForMember(dest => dest.AssignedRole, opts => opts.MapFrom(src => src.Role))
                .ForMember(dest => dest.Title, opts => opts.MapFrom(src => src.Name))
                .ForMember(dest => dest.Languages, opts => opts.MapFrom((src, dest) =>
                    src.Languages?.Select(x => x.Id)))
                .ForMember(dest => dest.Priority, opts => opts.Ignore())
                .ForMember(dest => dest.PriorityInt, opts => opts.MapFrom(src => src.Priority.ToNullableInt() ?? -1))
                .ForMember(dest => dest.DistributionScope, opts => opts.Ignore())
                .ForMember(dest => dest.DistributionScopeInt, opts => opts.MapFrom(src => src.DistributionScope))
                .ForMember(dest => dest.Status, opts => opts.Ignore())
                .ForMember(dest => dest.StatusInt, opts => opts.MapFrom(src => src.Status))
                .ForMember(dest => dest.DistributionStatus, opts => opts.Ignore())
                .ForMember(dest => dest.DistributionStatusInt, opts => opts.MapFrom(src => src.DistributionStatus))
                .AfterMap((src, dst, ctx) =>
                {
                    // Each role adds one department whose Id is its DepartmentId as a string, so
                    // duplicate department ids stay duplicated. Null Roles leave
                    // DistributionDepartments null.
                    dst.DistributionDepartments = src.Roles?.Select
                        (x => new DistributionDepartment { Id = x.DepartmentId.ToString() }).ToList();
                });
            
            // Neither this map nor the item map below sets any member explicitly.
            config.CreateMap<ValidationTaskDistributionsDto, ValidationTaskDistributions>()
                .IgnoreAllUnmapped();
            
            config.CreateMap<ValidationTaskDistributionItemDto, ValidationTaskDistributionItem>()
                .IgnoreAllUnmapped();
        }
    }
}
