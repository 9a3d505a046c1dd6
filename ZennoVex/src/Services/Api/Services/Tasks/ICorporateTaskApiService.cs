/*
 * Declares the asynchronous operations for corporate tasks and recurring tasks. Every member
 * returns a Task of ResponseMetaData that wraps the payload, such as a model, a string id or a
 * bool. Corporate-task members identify the task by a string id. The recurring group works through
 * the RecurringTask, RecurringSettings and RecurringSchedule models. The interface extends
 * IApiService, so any implementation must also meet that contract.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ZennoVex.Services.Api.Models;
using ZennoVex.Services.App.Models.CustomForms;
using ZennoVex.Services.App.Models.Tasks;

namespace ZennoVex.Services.Api.Services.Tasks
{
	public interface ICorporateTaskApiService : IApiService
	{
		Task<ResponseMetaData<IList<CustomForm>>> GetTasksCustomFormTypes(string filter);

		Task<ResponseMetaData<CorporateTask>> Get(string id);

		Task<ResponseMetaData<DistributedLocation>> GetDistribution(string id);

		Task<ResponseMetaData<string>> Create(CorporateTask corporateTask);

		Task<ResponseMetaData<string>> Edit(CorporateTask corporateTask);

		Task<ResponseMetaData<string>> Distribute(string corporateTaskId);

		Task<ResponseMetaData<bool>> ForceClose(string corporateTaskId);

		Task<ResponseMetaData<bool>> Reopen(string corporateTaskId, bool isNotify);

		Task<ResponseMetaData<bool>> Recall(string corporateTaskId);

		Task<ResponseMetaData<bool>> Delete(string corporateTaskId);

		/// <summary>
		/// When a caller omits locationId, the string "0" is passed. GetDistributionStatistics
		/// below has the same default.
		/// </summary>
		Task<ResponseMetaData<DistributedLocation>> GetDistributedLocation(string id, string locationId = "0");

		Task<ResponseMetaData<CorporateTaskStatistic>> GetDistributionStatistics(string id, string locationId = "0");

		Task<ResponseMetaData<bool>> NudgeReceivers(string corporateTaskId, string message);

		Task<ResponseMetaData<RecurringTask>> GetRecurring(string id);

		Task<ResponseMetaData<string>> CreateRecurring(RecurringTask recurringTask);

		Task<ResponseMetaData<string>> EditRecurring(RecurringTask recurringTask);

		Task<ResponseMetaData<bool>> DeleteRecurring(string id);

		Task<ResponseMetaData<bool>> ActivateRecurring(string id);

		Task<ResponseMetaData<RecurringSchedule>> GetRecurringSchedule(RecurringSettings recurringSettings);
	}
}
