/*
 * Declares the asynchronous get, create, complete and reopen operations for quick tasks, plus
 * comment retrieval, each wrapped in ResponseMetaData.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ZennoVex.Services.Api.Models;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Services.App.Models.Tasks;

namespace ZennoVex.Services.Api.Services.Tasks
{
	public interface IQuickTaskApiService : IApiService
	{
		Task<ResponseMetaData<QuickTask>> Get(string id);

		Task<ResponseMetaData<QuickTask>> Create(QuickTask quickTask);

		Task<ResponseMetaData<bool>> Complete(string id);

		/// <summary>
		/// The comment is optional; if it is omitted, null is passed.
		/// </summary>
		Task<ResponseMetaData<bool>> Reopen(string id, Comment comment = null);

		Task<ResponseMetaData<IList<Comment>>> GetComments(string id);
	}
}
