/*
 * Declares the asynchronous operations for validation tasks: validating, undoing validation and
 * reopening, plus reading the task and its distributions.
 */
using ZennoVex.Services.Api.Models;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Services.App.Models.Tasks;
using System.Threading.Tasks;

namespace ZennoVex.Services.Api.Services.Tasks
{
	public interface IValidationTaskApiService : IApiService
	{
		Task<ResponseMetaData<bool>> UndoValidateTask(string id);

		/// <summary>
		/// Reopening takes both a notify flag and a Comment that travels with the status change.
		/// </summary>
		Task<ResponseMetaData<bool>> ReopenTask(string id, bool isNotify, Comment comment);

		Task<ResponseMetaData<bool>> ValidateTask(string id);

		Task<ResponseMetaData<ValidationTask>> GetValidationTask(string id);

		Task<ResponseMetaData<ValidationTaskDistributions>> GetValidationDistributions(string id);

		Task<ResponseMetaData<ValidationDistribution>> GetValidationDistribution(string id);
	}
}
