/*
 * Fetches a workflow status for an id and a WorkflowEntityTypes value.
 */
using System.Threading.Tasks;
using ZennoVex.Services.App.Models.Common;

namespace ZennoVex.Services.App.Services.Common
{
    public interface IWorkflowService : INetworkingService
    {
        Task<WorkflowStatus> GetCorporateTaskStatus(string id, WorkflowEntityTypes entityType);
    }
}
