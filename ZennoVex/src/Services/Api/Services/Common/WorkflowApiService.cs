/*
 * Reads the workflow status of a task: the entity type's enum name and the id form the two path
 * segments of one GET, and the status DTO comes back as WorkflowStatus.
 */
using System;
using System.Threading.Tasks;
using ZennoVex.Services.Api.Models;
using ZennoVex.Services.Api.Models.Common;
using ZennoVex.Services.Api.Networking;
using ZennoVex.Services.App.Models.Common;

namespace ZennoVex.Services.Api.Services.Common
{
    internal class WorkflowApiService : ApiService, IWorkflowApiService
    {
        public async Task<ResponseMetaData<WorkflowStatus>> GetTaskWorkflow(WorkflowEntityTypes entityType, string id)
        {
            return await this.RunApiCallCustom<WorkflowStatusDto, WorkflowStatus>(() =>
                RestWebServiceExtensions.CreateGetRequest("tasks-api/api/v1/task-workflow/get-status-for-task/{0}/{1}", entityType.ToString(), id));
        }
    }
}
