/*
 * Contract for reading the WorkflowStatus of one entity, chosen by its WorkflowEntityTypes value
 * and id.
 */
using System.Threading.Tasks;
using ZennoVex.Services.Api.Models;
using ZennoVex.Services.App.Models.Common;

namespace ZennoVex.Services.Api.Services.Common
{
    public interface IWorkflowApiService : IApiService
    {
        Task<ResponseMetaData<WorkflowStatus>> GetTaskWorkflow(WorkflowEntityTypes entityType, string id);
    }
}
