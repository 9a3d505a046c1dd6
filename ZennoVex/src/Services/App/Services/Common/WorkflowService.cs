/*
 * Gets the workflow status of a task by passing its entity type and id to the workflow API, and
 * hands the result back to the caller.
 */
using System.Threading.Tasks;
using AutoMapper;
using ZennoVex.Services.Api.Models;
using ZennoVex.Services.Api.Models.Common;
using ZennoVex.Services.Api.Services;
using ZennoVex.Services.Api.Services.Common;
using ZennoVex.Services.App.Models.Common;
using IApiService = ZennoVex.Services.Api.Services.IApiService;

namespace ZennoVex.Services.App.Services.Common
{
	internal class WorkflowService : NetworkingService, IWorkflowService
	{
		/// <summary>
		/// The base class holds an IApiService, so the injected instance must also implement
		/// IWorkflowApiService or this cast fails.
		/// </summary>
		protected IWorkflowApiService ApiService => (IWorkflowApiService) base.ApiService;

		public WorkflowService(IApiService apiService) : base(apiService)
		{
		}

		public async Task<WorkflowStatus> GetCorporateTaskStatus(string id, WorkflowEntityTypes entityType)
		{
			// Runs with ignoreErrors set, so API errors are not raised to the caller.
			return await CallApiAsync(async () => 
			{
				// retrieve the status - this goes against the workflow service.
				return await ApiService.GetTaskWorkflow(entityType, id);
			}, ignoreErrors: true);
		}
	}
}
