/*
 * Declares the asynchronous operations on distributed tasks: fetching follow-ups, changing status,
 * assigning, deleting, requesting help and linking a store visit. Each member returns
 * ResponseMetaData around its payload.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ZennoVex.Services.Api.Models;
using ZennoVex.Services.Api.Models.Tasks;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Services.App.Models.Tasks;

namespace ZennoVex.Services.Api.Services.Tasks
{
	public interface IDistributedTaskApiService : IApiService
	{
		/// <summary>
		/// lastUpdateDate is nullable, and take is 0 when omitted. The ids-only variant below pages
		/// with skip instead.
		/// </summary>
		Task<ResponseMetaData<IList<DistributedTask>>> GetAllFollowUpTasks(IList<string> parentIds, DateTimeOffset? lastUpdateDate, int take = 0);

		Task<ResponseMetaData<List<string>>> GetAllFollowUpTaskIds(IList<string> parentIds, int skip = 0);

		/// <summary>
		/// Get and GetStoreVisitTask take a long id, while the members that change state take
		/// string ids.
		/// </summary>
		Task<ResponseMetaData<DistributedTask>> Get(long id);

		Task<ResponseMetaData<DistributedTask>> GetStoreVisitTask(long id);

		Task<ResponseMetaData<bool>> Complete(string id);

		Task<ResponseMetaData<bool>> Reopen(string id, Comment changeStatusComment);

		Task<ResponseMetaData<bool>> MarkAsNA(string id);

		Task<ResponseMetaData<bool>> AssignTo(string id, string userId, bool needToNotifyUser);

		Task<ResponseMetaData<IList<MinifiedDistributedTask>>> GetDistributedTasks(string parentTaskId);

		Task<ResponseMetaData<bool>> Delete(string id);

		Task<ResponseMetaData<BaseResponseDto<long?>>> RequestHelp(string taskId, RequestHelpModel model);

		Task<ResponseMetaData<bool>> LinkStoreVisit(string id, string storeVisitId);
	}
}
