/*
 * Registers AutoMapper maps from the workflow status and step API DTOs to their app models, each
 * configured through IgnoreAllUnmapped with no per-member rules.
 */
using AutoMapper;
using ZennoVex.Extensions;
using ZennoVex.Services.Api.Models.Common;
using ZennoVex.Services.App.Models.Common;

namespace ZennoVex.Services.Mappers.Initializers.Common
{
    public class WorkflowMapperInitializer : IApiMapperInitializer
    {
        public void InitializeApiMapping(IMapperConfigurationExpression config)
        {
            config.CreateMap<WorkflowStatusDto, WorkflowStatus>().IgnoreAllUnmapped();
            config.CreateMap<WorkflowStepDto, WorkflowStep>().IgnoreAllUnmapped();
        }
    }
}
