/*
 * Contract for custom form calls: updating a form, fetching a form for a task, support group or
 * category, fetching a task's response, and reading previous answers for one field.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ZennoVex.Services.Api.Models;
using ZennoVex.Services.Api.Models.CustomForm;
using ZennoVex.Services.Api.Networking;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Services.App.Models.CustomForms;

namespace ZennoVex.Services.Api.Services.CustomForms
{
	public interface ICustomFormApiService : IApiService
	{
		Task<ResponseMetaData<CustomFormConductFieldResponseDto>> Update(CustomForm customForm,
			RequestMetaInfo requestMetaInfo = null);

		/// <summary>
		/// This overload adds parentId and reqId and returns a string instead of a
		/// CustomFormConductFieldResponseDto; in both overloads RequestMetaInfo is optional and
		/// defaults to null.
		/// </summary>
		Task<ResponseMetaData<string>> Update(CustomForm customForm, string parentId, string reqId,
			RequestMetaInfo requestMetaInfo = null);

		Task<ResponseMetaData<CustomForm>> GetForTask(string guid);

		Task<ResponseMetaData<CustomForm>> GetForSupportGroup(string supportGroupId);

		Task<ResponseMetaData<CustomForm>> GetResponseForTask(string taskId);

		Task<ResponseMetaData<CustomForm>> GetForSupportGroupCategory(string categoryId);

        Task<ResponseMetaData<IList<CustomFormPreviousAnswer>>> GetPreviousAnswers(string svId, string fieldId);
	}
}
