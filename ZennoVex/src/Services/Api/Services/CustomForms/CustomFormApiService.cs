/*
 * Wraps the custom form REST endpoints in typed async calls on top of the shared ApiService
 * runners. The two Update overloads map a CustomForm into one of two request DTOs and POST it, one
 * to a store visit route and one to a distributed task requirement route. The read methods issue
 * GET requests and ask the runner for a CustomForm, or a list of previous answers, naming the wire
 * DTO type as well. Each request is handed over as a lambda, so it is only built when the runner
 * invokes it.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Splat;
using ZennoVex.Services.Api.Core;
using ZennoVex.Services.Api.Extensions;
using ZennoVex.Services.Api.Models;
using ZennoVex.Services.Api.Models.CustomForm;
using ZennoVex.Services.Api.Networking;
using ZennoVex.Services.App.Models.CustomForms;
using ZennoVex.Services.App.Services.CustomForms;
using ZennoVexApiModelsCustomFormsCustomFormModel = ZennoVex.Services.Api.Models.ZennoVexApiModelsCustomFormsCustomFormModel;

namespace ZennoVex.Services.Api.Services.CustomForms
{
    internal class CustomFormApiService : ApiService, ICustomFormApiService
    {
        #region Properties

        /// <summary>
        /// Expression-bodied, so the Splat locator is queried on every access rather than the
        /// service being cached in a field.
        /// </summary>
        private ICustomFormService CustomFormService => Locator.Current.GetService<ICustomFormService>();

        #endregion Properties

        #region Public

        /// <summary>
        /// Sends the form's field values for a store visit; customForm.Id fills the storevisits
        /// route segment, so the form's Id is used as the visit identifier.
        /// </summary>
        public async Task<ResponseMetaData<CustomFormConductFieldResponseDto>> Update(CustomForm customForm, RequestMetaInfo requestMetaInfo = null)
        {
            var apiModel = Mapper.Map<CustomForm, CustomFormConductFieldDto>(customForm);

            // The optional meta info is attached last, after the mapped body, on the request the
            // runner builds from this factory.
            return await RunApiCallCustom<CustomFormConductFieldResponseDto>(() => RestWebServiceExtensions.CreatePostRequest("api/v2/storevisits/{0}/conduct/fieldvalues", customForm.Id).AddBody(apiModel).AddMetaInfo(requestMetaInfo));
        }

        /// <summary>
        /// Submits form answers against a distributed task requirement; the form Id, parentId and
        /// reqId fill the three route segments in that order, and the raw string reply is returned
        /// unparsed.
        /// </summary>
        public async Task<ResponseMetaData<string>> Update(CustomForm customForm, string parentId, string reqId, RequestMetaInfo requestMetaInfo = null)
        {
            var apiModel = Mapper.Map<CustomForm, CustomFormAnswersSubmissionDto>(customForm);

            return await RunApiCall<string>(() => RestWebServiceExtensions.CreatePostRequest("api/distributedtasks/{0}/parentId/{1}/requirements/{2}/customform", customForm.Id, parentId, reqId).AddBody(apiModel).AddMetaInfo(requestMetaInfo));
        }

        public async Task<ResponseMetaData<CustomForm>> GetForTask(string guid)
        {
            // The first type argument names the wire model, imported under an alias, and the
            // second the CustomForm the caller receives.
            return await RunApiCall<ZennoVexApiModelsCustomFormsCustomFormModel, CustomForm>(() => RestWebServiceExtensions.CreateGetRequest("api/customforms/{0}", guid));
        }

        public async Task<ResponseMetaData<CustomForm>> GetForSupportGroup(string supportGroupId)
        {
            return await RunApiCall<ZennoVexApiModelsCustomFormsCustomFormModel, CustomForm>(() => RestWebServiceExtensions.CreateGetRequest("api/supportgroups/{0}/customform", supportGroupId));
        }

        public async Task<ResponseMetaData<CustomForm>> GetResponseForTask(string taskId)
        {
            // Reads the task's submitted answers through CustomFormAnswersDto, yet still yields a
            // CustomForm, so callers get answers and form in one model type.
            return await RunApiCall<CustomFormAnswersDto, CustomForm>(() => RestWebServiceExtensions.CreateGetRequest("api/customforms/response/{0}", taskId));
        }

        public async Task<ResponseMetaData<CustomForm>> GetForSupportGroupCategory(string categoryId)
        {
            return await RunApiCall<ZennoVexApiModelsCustomFormsCustomFormModel, CustomForm>(() => RestWebServiceExtensions.CreateGetRequest("api/supportgroups/category/{0}/customform", categoryId));
        }

        public async Task<ResponseMetaData<IList<CustomFormPreviousAnswer>>> GetPreviousAnswers(string svId, string fieldId)
        {
            // Earlier answers to a single field within a store visit, requested as a list of DTOs
            // and returned as a list of CustomFormPreviousAnswer.
            return await RunApiCallCustom<IList<CustomFormPreviousAnswerDto>, IList<CustomFormPreviousAnswer>>(() => RestWebServiceExtensions.CreateGetRequest("api/v2/storevisits/{0}/previousanswers/{1}", svId, fieldId));
        }
        #endregion Public
    }
}
