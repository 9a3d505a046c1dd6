/*
 * Declares the asynchronous subtask operations, which fetch or change the status of subtasks under
 * a task.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ZennoVex.Services.Api.Models;
using ZennoVex.Services.App.Models.Tasks;

namespace ZennoVex.Services.Api.Services.Tasks
{
	public interface ISubtaskApiService : IApiService
	{
		Task<ResponseMetaData<IList<Subtask>>> GetAllByTaskId(long id, bool isCorporate = false);

		/// <summary>
		/// Because ids is a params array, callers may pass any number of subtask ids, including
		/// none, after the task id.
		/// </summary>
		Task<ResponseMetaData<bool>> Reopen(string taskId, params string[] ids);

		Task<ResponseMetaData<bool>> Complete(string taskId, params string[] ids);

		Task<ResponseMetaData<bool>> MarkAsNa(string taskId, params string[] ids);
	}
}
