/*
 * Declares the asynchronous operations on a task's requirements: listing them, completing one,
 * updating work effort and rating, and deleting a file.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ZennoVex.Services.Api.Models;
using ZennoVex.Services.App.Models.Tasks.Requirements;

namespace ZennoVex.Services.Api.Services.Tasks.Requirements
{
	public interface IRequirementApiService : IApiService
	{
		Task<ResponseMetaData<IList<Requirement>>> GetAllByTaskId(string parse);

		Task<ResponseMetaData<bool>> Complete(string taskId, Requirement requirement);

		/// <summary>
		/// Added time here, and the rating in UpdateRating, are passed as strings rather than
		/// numbers.
		/// </summary>
		Task<ResponseMetaData<bool>> UpdateWorkEffort(string taskId, string addedTime);

		Task<ResponseMetaData<bool>> UpdateRating(string taskId, string rating);

		Task<ResponseMetaData<bool>> DeleteFile(string requirementId, string fileName);
	}
}
