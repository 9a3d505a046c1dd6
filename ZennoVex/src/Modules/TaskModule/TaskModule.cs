/*
 * Wraps the task-related server calls and returns their results to callers as DTOs, app models,
 * null or false. Some requests go through the generated client behind ApiService. Gallery and
 * store-visit requests go through the web service's ApiClient with hand-built paths and come back
 * in a BaseResponseDto envelope that is unwrapped to its Data. Every method catches its own
 * exceptions, writes the stack trace to the console and returns null or false. All but
 * GetDistributedTaskUsers also pass the exception to TokenUtility.CheckApiException. The _All
 * methods call their filtered counterparts with a new GalleryModelRequest, and store visits are
 * mapped to app models through the mapper.
 */
using AutoMapper;
using Microsoft.Rest;
using Splat;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ZennoVex.Helpers;
using ZennoVex.Services.Api;
using ZennoVex.Services.Api.Core.WebService;
using ZennoVex.Services.Api.Models;
using ZennoVex.Services.Api.Models.Common;
using ZennoVex.Services.Api.Models.Tasks;
using ZennoVex.Services.Api.Models.Tasks.StoreVisitTasks;
using ZennoVex.Services.App.Models.StoreVisits;
using ZennoVex.Services.App.Models.Tasks;
using ZennoVex.Services.App.Models.UserProfile;

namespace ZennoVex.Modules.TaskModule
{
    /// <summary>
    /// Holds no state of its own; every dependency is looked up through the properties below when a
    /// call runs.
    /// </summary>
    public class TaskModule : ITaskModule
    {

        /// <summary>
        /// Resolved from the Splat locator on every access, not cached. If nothing is registered,
        /// Splat returns null and the first member access throws. The calling method's catch turns
        /// that into null or false.
        /// </summary>
        IWebService _webService => Splat.Locator.Current.GetService<IWebService>();
        /// <summary>
        /// Used for the DistributedTasks and QuickTasks calls. The gallery and store-visit calls
        /// use _webService.ApiClient directly instead.
        /// </summary>
        protected Services.Api.ZennoVexApi ApiService => _webService.ApiClientAutoRest;
        /// <summary>
        /// Looked up as IApiMapper but used through the IMapper surface; only GetStoreVisitList
        /// maps anything.
        /// </summary>
        protected IMapper ApiMapper => Splat.Locator.Current.GetService<Services.Mappers.IApiMapper>();

        /// <summary>
        /// Returns false on a failed status as well as on an exception; the exception is passed to
        /// the token check, which may act on expired login.
        /// </summary>
        public async Task<bool> AssignSubTaskToUser(string taskID, TaskCommentDto action)
        {
            try
            {
                var response = await ApiService.DistributedTasks.AssignSubTaskWithHttpMessagesAsync(taskID, body: action);
                // Only the HTTP status decides the result; the response body is ignored.
                return response.Response.IsSuccessStatusCode;
            }
            catch (System.Exception ex)
            {
                System.Console.WriteLine(ex.StackTrace);
                TokenUtility.CheckApiException(ex);
                return false;
            }
        }

        /// <summary>
        /// Empty filters request every item; the inner method already catches, so this catch guards
        /// only the request creation.
        /// </summary>
        public async Task<GallerySurveyResultsDto> GetSurveyResultsGalleryItems_All(long taskGuid)
        {
            try
            {
                GalleryModelRequest searchFilters = new GalleryModelRequest();

                // A null from the inner method is passed straight through, so callers cannot tell
                // an empty result from a failure.
                return await GetSurveyResultsGalleryItems(taskGuid, searchFilters);
            }
            catch (System.Exception ex)
            {
                System.Console.WriteLine(ex.StackTrace);
                TokenUtility.CheckApiException(ex);
                return null;
            }
        }
        /// <summary>
        /// The filters in the request are sent as the body, and the task id goes into the path.
        /// </summary>
        public async Task<GallerySurveyResultsDto> GetSurveyResultsGalleryItems(long taskGuid, GalleryModelRequest request)
        {
            try
            {
                // Uses PUT with the filter body; the gallery for requirements below uses POST.
                var results = await _webService.ApiClient.PutAsync<BaseResponseDto<GallerySurveyResultsDto>>($"api/predistributedtasks/{taskGuid}/requirementsurveyresults", request);
                // Null when the reply or any of its wrappers is missing.
                return results?.ResponseObject?.Data;
            }
            catch (System.Exception ex)
            {
                System.Console.WriteLine(ex.StackTrace);
                TokenUtility.CheckApiException(ex);
                return null;
            }
        }

        public async Task<RequirementGalleryResultsDto> GetAttachementRequirmentGalleryItems_All(long taskId)
        {
            try
            {
                GalleryModelRequest searchFilters = new GalleryModelRequest();

                // Same pattern as the survey gallery, but for the attachment requirements
                // endpoint.
                return await GetAttachementRequirmentGalleryItems(taskId, searchFilters);
            }
            catch (System.Exception ex)
            {
                System.Console.WriteLine(ex.StackTrace);
                TokenUtility.CheckApiException(ex);
                return null;
            }
        }
        public async Task<RequirementGalleryResultsDto> GetAttachementRequirmentGalleryItems(long taskId, GalleryModelRequest request)
        {
            try
            {
                // Sends the filter body with POST, whereas the survey gallery above sends it with
                // PUT.
                var results = await _webService.ApiClient.PostAsync<BaseResponseDto<RequirementGalleryResultsDto>>($"api/predistributedtasks/{taskId}/taskrequirements", request);
                return results?.ResponseObject?.Data;
            }
            catch (System.Exception ex)
            {
                System.Console.WriteLine(ex.StackTrace);
                TokenUtility.CheckApiException(ex);
                return null;
            }
        }

        /// <summary>
        /// Unlike the other calls, an exception here is not passed to the token check.
        /// </summary>
        public async Task<ZennoVexApiInfrastructureCodeApiResponseSystemCollectionsGenericIEnumerableZennoVexApiModelsCommonUserModel> GetDistributedTaskUsers(string taskID, string search)
        {
            try
            {
                // Returns the whole API envelope without unwrapping it, so callers must check its
                // status and data themselves.
                return await ApiService.DistributedTasks.GetUsersAsync(taskID, search);
            }
            catch (System.Exception ex)
            {
                System.Console.WriteLine(ex.StackTrace);
                // Only the console trace is written here, so an expired login raised by this call
                // is not handled.
                return null;
            }
        }

        public async Task<ZennoVexApiInfrastructureCodeApiResponseSystemCollectionsGenericIEnumerableZennoVexApiModelsCommonUserModel> GetDistributedSubTaskUsers(string taskID, string subId, string search)
        {
            try
            {
                // Same as GetDistributedTaskUsers, with the sub-task id added. Failures here do
                // reach the token check.
                return await ApiService.DistributedTasks.GetsubTaskUsersAsync(taskID, subId, search);
            }
            catch (System.Exception ex)
            {
                System.Console.WriteLine(ex.StackTrace);
                TokenUtility.CheckApiException(ex);
                return null;
            }
        }

        public async Task<ZennoVexApiInfrastructureCodeApiResponseSystemCollectionsGenericIEnumerableZennoVexApiModelsTasksTaskHistoryModel> GetDistributedTaskComments(string taskID, CancellationToken cancellationToken)
        {
            try
            {
                // Cancelling the token makes the call throw. The catch then returns null and also
                // passes the cancellation exception to the token check.
                return await ApiService.DistributedTasks.GetCommentsAsync(taskID, cancellationToken);
            }
            catch (System.Exception ex)
            {
                System.Console.WriteLine(ex.StackTrace);
                TokenUtility.CheckApiException(ex);
                return null;
            }
        }

        public async Task<ZennoVexApiInfrastructureCodeApiResponseSystemCollectionsGenericIEnumerableZennoVexApiModelsTasksTaskHistoryModel> GetQuickTaskComments(string taskID, CancellationToken cancellationToken)
        {
            try
            {
                // Reads comments from the QuickTasks group instead of DistributedTasks; the error
                // handling matches the method above.
                return await ApiService.QuickTasks.GetCommentsAsync(taskID, cancellationToken);
            }
            catch (System.Exception ex)
            {
                System.Console.WriteLine(ex.StackTrace);
                TokenUtility.CheckApiException(ex);
                return null;
            }
        }

        /// <summary>
        /// Creates a store visit for the task on the server and returns its short form.
        /// </summary>
        public async Task<StoreVisitShortDto> ConductStoreVisitTask(string taskId, CancellationToken cancellationToken)
        {
            try
            {
                // The task id goes into the path and the call has no body; a null response gives a
                // NullReferenceException, which the catch turns into null.
                var results = await _webService.ApiClient.PostAsync<BaseResponseDto<StoreVisitShortDto>>($"api/storevisitdistributedtasks/{taskId}/createstorevisit", cancellationToken);
                return results.ResponseObject?.Data;
            }
            catch (System.Exception ex)
            {
                System.Console.WriteLine(ex.StackTrace);
                // Cancellation ends up here as well and yields null.
                TokenUtility.CheckApiException(ex);
                return null;
            }
        }

        /// <summary>
        /// Returns app-side StoreVisit models rather than API models.
        /// </summary>
        public async Task<IList<Services.App.Models.StoreVisits.StoreVisit>> GetStoreVisitList(string taskId, CancellationToken cancellationToken)
        {
            try
            {
                var response = await _webService.ApiClient.GetAsync<BaseResponseDto<IList<ZennoVexApiModelsStoreVisitsStoreVisitModel>>>($"api/storevisitdistributedtasks/{taskId}/storevisits", cancellationToken);
                // Mapping runs even when the data is null; the result then depends on the mapper's
                // settings for null collections.
                return ApiMapper.Map<IList<ZennoVexApiModelsStoreVisitsStoreVisitModel>, IList<Services.App.Models.StoreVisits.StoreVisit>>(response?.ResponseObject?.Data);
            }
            catch (System.Exception ex)
            {
                System.Console.WriteLine(ex.StackTrace);
                TokenUtility.CheckApiException(ex);
                // A failed request yields null. A successful reply with missing data goes through
                // the mapper instead, as described above.
                return null;
            }
        }
    }
}
