/*
 * Starts, tracks and cancels PDF exports on the server. Each Get*PdfGuid method calls the export
 * endpoint for one kind of item and returns the Data string of the StringResponse.
 * GetPercentOfCompletion and CancelPdfGenerationByGuid address an export by a guid in the route.
 * Every method follows one pattern: resolve IWebService from the Splat locator, call the API, and
 * return null when the response carries no data. On any exception the method logs the stack trace,
 * hands the exception to TokenUtility.CheckApiException and returns null, so callers see a failure
 * and an empty answer alike as null.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using FFImageLoading;
using System.Web;
using Xamarin.Essentials;
using Xamarin.Forms;
using ZennoVex.Modules.ExportModule;
using System.Diagnostics;
using ZennoVex.Services.Api.Core.WebService;
using Splat;
using ZennoVex.Modules.ExportModule.Models;
using ZennoVex.Services.Api.Models;
using ZennoVex.Models.TaskViews;
using ZennoVex.Converters;
using System.Threading;
using System.Threading.Tasks;
using XFAppStrings = ZennoVex.Resources.AppStrings;

namespace ZennoVex.Modules.ExportModule
{
    public class ExportModule : IExportModule
    {
        /// <summary>
        /// The service is resolved on each access rather than cached, so every call uses whichever
        /// IWebService the locator holds at that moment.
        /// </summary>
        IWebService _webService => Locator.Current.GetService<IWebService>();

        /// <summary>
        /// This is the only method here that accepts a cancellation token and passes it on to the
        /// API call.
        /// </summary>
        public async Task<ExportPercentData> GetPercentOfCompletion(string guid, CancellationToken cancellationToken = default)
        {
            try
            {
                // The body is read straight into ExportPercentageDto, whose Data holds the
                // progress fields.
                var responseData = await _webService.ApiClient.GetAsync<ExportPercentageDto>($"api/mobiledata/exportprogress/{guid}", cancellationToken);

                return responseData?.ResponseObject?.Data;
            }
            catch (Exception ex)
            {
                // Any exception, including one raised during cancellation, ends here, and the
                // caller receives only null.
                Console.WriteLine(ex.StackTrace);
                TokenUtility.CheckApiException(ex);

                return null;
            }
        }


        public async Task<string> CancelPdfGenerationByGuid(string guid)
        {
            try
            {
                var responseData = await _webService.ApiClient.GetAsync<StringResponse>($"api/mobiledata/cancelexport/{guid}");

                return responseData?.ResponseObject?.Data;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.StackTrace);
                TokenUtility.CheckApiException(ex);

                return null;
            }
        }

        public async Task<string> GetCorporateTaskDetailsPdfGuid(string taskId)
        {
            try
            {
                // Interpolating the literal true calls bool.ToString(), so the last route segment
                // is "True"; the other export routes build their flag the same way.
                var responseData = await _webService.ApiClient.GetAsync<StringResponse>($"api/predistributedtasks/{taskId}/exporttopdf/{true}");

                return responseData?.ResponseObject?.Data;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.StackTrace);
                TokenUtility.CheckApiException(ex);

                return null;
            }
        }

        public async Task<string> GetRecurrentTaskDetailsPdfGuid(string taskId)
        {
            try
            {
                var responseData = await _webService.ApiClient.GetAsync<StringResponse>($"api/recurrenttasks/{taskId}/exporttopdf/{true}");

                return responseData?.ResponseObject?.Data;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.StackTrace);
                TokenUtility.CheckApiException(ex);

                return null;
            }
        }

        public async Task<string> GetSubtaskInDistributedTaskPdfGuid(string taskId, string subtaskId)
        {
            try
            {
                // Both ids go into the route, with the task id before the subtask id.
                var responseData = await _webService.ApiClient.GetAsync<StringResponse>($"api/distributedtasks/{taskId}/subtask/{subtaskId}/exporttopdf/{true}");

                return responseData?.ResponseObject?.Data;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.StackTrace);
                TokenUtility.CheckApiException(ex);

                return null;
            }
        }

        public async Task<string> GetDistributdTaskDetailsPdfGuid(string taskId, bool taskCompleted)
        {
            try
            {
                // A completed task exports the OnlyCompleted sections and any other task exports
                // OnlyNotComplted; the choice is sent as the enum's integer value in the route.
                var section = taskCompleted ? SectionsToPrintVm.OnlyCompleted : SectionsToPrintVm.OnlyNotComplted;
                var responseData = await _webService.ApiClient.GetAsync<StringResponse>($"api/distributedtasks/{taskId}/exporttopdf/{(int)section}/{true}");

                return responseData?.ResponseObject?.Data;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.StackTrace);
                TokenUtility.CheckApiException(ex);

                return null;
            }
        }

        public async Task<string> GetCustomFormResponsePdfGuid(string responseGuid)
        {
            try
            {
                var responseData = await _webService.ApiClient.GetAsync<StringResponse>($"api/customforms/response/{responseGuid}/exporttopdf/{true}");

                return responseData?.ResponseObject?.Data;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.StackTrace);
                TokenUtility.CheckApiException(ex);

                return null;
            }
        }

        public async Task<string> GetStoreVisitPdfGuid(string storeVisitId)
        {
            try
            {
                // This is a POST with a null body, and no cancellation token is passed. The export
                // behaviour NoChangesDetected is sent as its integer value in the route.
                var responseData = await _webService.ApiClient.PostAsync<StringResponse>($"api/storevisits/{storeVisitId}/exporttopdf/{true}/{(int)StoreVisitExportBehavior.NoChangesDetected}", null);

                return responseData?.ResponseObject?.Data;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.StackTrace);
                TokenUtility.CheckApiException(ex);

                return null;
            }
        }

        public async Task<string> GetCustomFormQuestionsPdfGuid(string formGuid)
        {
            try
            {
                var responseData = await _webService.ApiClient.GetAsync<StringResponse>($"api/customforms/{formGuid}/exporttopdf/{true}");

                return responseData?.ResponseObject?.Data;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.StackTrace);
                TokenUtility.CheckApiException(ex);

                return null;
            }
        }

        public async Task<string> GetQuickTaskDetailPdfGuid(string taskId)
        {
            try
            {
                var responseData = await _webService.ApiClient.GetAsync<StringResponse>($"api/teamtasks/{taskId}/exporttopdf/{true}");

                return responseData?.ResponseObject?.Data;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.StackTrace);
                TokenUtility.CheckApiException(ex);

                return null;
            }
        }

        public async Task<string> GetQuickTeamTaskDetilPdfGuid(string taskId)
        {
            try
            {
                // Same as GetQuickTaskDetailPdfGuid, except that the route adds a corporate
                // segment after teamtasks.
                var responseData = await _webService.ApiClient.GetAsync<StringResponse>($"api/teamtasks/corporate/{taskId}/exporttopdf/{true}");

                return responseData?.ResponseObject?.Data;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.StackTrace);
                TokenUtility.CheckApiException(ex);

                return null;
            }
        }

        public async Task<string> GetKnowledgeBasePdfGuid(string kbaseId)
        {
            try
            {
                var responseData = await _webService.ApiClient.GetAsync<StringResponse>($"api/kbase/{kbaseId}/exporttopdf/{true}");

                return responseData?.ResponseObject?.Data;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.StackTrace);
                TokenUtility.CheckApiException(ex);

                return null;
            }
        }

        public async Task<string> GetTaskListPdfGuid(object filter)
        {
            try
            {
                // The filter object is posted as the request body, and CancellationToken.None
                // means the caller cannot cancel this request.
                var responseData = await _webService.ApiClient.PostAsync<StringResponse>($"api/taskviews/exporttopdf/{true}", filter, CancellationToken.None);

                return responseData?.ResponseObject?.Data;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.StackTrace);
                TokenUtility.CheckApiException(ex);

                return null;
            }
        }
    }
}
