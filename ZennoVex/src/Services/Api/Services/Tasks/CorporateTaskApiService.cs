/*
 * Wraps the task service's REST endpoints for corporate (pre-distributed) and recurring tasks.
 * Each method hands a request-building lambda to one of the inherited RunApiCall helpers, and
 * Mapper converts between API DTOs and App models in both directions. Most methods return the
 * helper's result directly. The distribution-info calls post-process it: GetDistributedLocation
 * assembles a location tree from the flat Items list and the SubItems lookup. The class holds no
 * state of its own beyond what TaskService provides.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using ZennoVex.Extensions;
using ZennoVex.Services.Api.Core;
using ZennoVex.Services.Api.Models;
using ZennoVex.Services.Api.Models.Common;
using ZennoVex.Services.Api.Models.Tasks;
using ZennoVex.Services.Api.Networking;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Services.App.Models.CustomForms;
using ZennoVex.Services.App.Models.Tasks;

namespace ZennoVex.Services.Api.Services.Tasks
{
    using App = ZennoVex.Services.App;

    /// <summary>
    /// Inherits request builders, Mapper and the RunApiCall family from TaskService, and exposes
    /// them per endpoint through ICorporateTaskApiService.
    /// </summary>
    public class CorporateTaskApiService : TaskService, ICorporateTaskApiService
    {
        public async Task<ResponseMetaData<App.Models.Tasks.CorporateTask>> Get(string id)
        {
            // The request is passed as a lambda so the helper builds it, and GetTasksServerError
            // supplies the error mapping for failed responses.
            return await RunApiCallCustom<Models.Tasks.CorporateTaskDtoFull, App.Models.Tasks.CorporateTask>(
                () => this.CreateGetRequest("tasks-api/api/v1/PreDistrTaskEditor/GetTask/{0}", id),
                GetTasksServerError);
        }

        public async Task<ResponseMetaData<IList<CustomForm>>> GetTasksCustomFormTypes(string filter)
        {
            return await RunApiCall<IList<Models.ZennoVexApiModelsCustomFormsCustomFormModel>, IList<CustomForm>>(
                () => this.CreateGetRequest("api/customforms/tasks?filter={0}", filter));
        }
        public async Task<ResponseMetaData<DistributedLocation>> GetDistribution(string id)
        {
            return await RunApiCall<Models.ZennoVexApiModelsTasksPreDistributedTaskDistributionItemModel, DistributedLocation>(
                () => this.CreateGetRequest("api/predistributedtasks/{0}/distribution", id));
        }
        public async Task<ResponseMetaData<string>> Create(App.Models.Tasks.CorporateTask corporateTask)
        {
            // The App task is mapped to the wrapper DTO inside the lambda, so mapping happens only
            // when the helper builds the request.
            return await RunApiCallCustom<string>(
                () => this.CreatePostRequest("tasks-api/api/v1/PreDistrTaskEditor/AddTask").
                    AddBody(Mapper.Map<App.Models.Tasks.CorporateTask, Models.Tasks.CorporateTaskWrapperDto>(corporateTask)));
        }
        public async Task<ResponseMetaData<string>> Edit(App.Models.Tasks.CorporateTask corporateTask)
        {
            return await RunApiCallCustom<string>(
                () => this.CreatePutRequest("tasks-api/api/v1/PreDistrTaskEditor/UpdateTask/{0}", corporateTask.Id).
                    AddBody(Mapper.Map<App.Models.Tasks.CorporateTask, Models.Tasks.CorporateTaskWrapperDto>(corporateTask)));
        }
        public async Task<ResponseMetaData<string>> Distribute(string corporateTaskId)
        {
            return await RunApiCall<string>(
                () => this.CreatePostRequest("/api/v1/PreDistrTaskEditor/Distribute/{0}", corporateTaskId),
                data =>
                {
                    // A 405 status becomes TaskDistributionNotValid, keeping the server's message;
                    // any other status makes this callback return null, so it adds no specific
                    // error info.
                    if (data.StatusCode == HttpStatusCode.MethodNotAllowed)
                        return new ApiErrorInfo { ApiError = ApiError.TaskDistributionNotValid, Message = data.Message };

                    return null;
                });
        }

        public async Task<ResponseMetaData<bool>> ForceClose(string corporateTaskId)
        {
            // RunApiCallHasResponse reduces the call to a bool response, so callers get no
            // payload, only whether the action went through.
            return await RunApiCallHasResponse(
                () => this.CreatePostRequest("/tasks-api/api/v1/PreDistrTaskEditor/ForceClose/{0}", corporateTaskId));
        }

        public async Task<ResponseMetaData<bool>> Reopen(string corporateTaskId, bool isNotify)
        {
            return await RunApiCallHasResponse(
                () => this.CreatePostRequest("/tasks-api/api/v1/PreDistrTaskEditor/Reopen/{0}/{1}", corporateTaskId, isNotify));
        }

        public async Task<ResponseMetaData<bool>> Recall(string corporateTaskId)
        {
            return await RunApiCallHasResponse(
                () => this.CreatePostRequest("/tasks-api/api/v1/PreDistrTaskEditor/Recall/{0}", corporateTaskId));
        }

        public async Task<ResponseMetaData<bool>> Delete(string corporateTaskId)
        {
            return await RunApiCallHasResponse(
                () => this.CreateDeleteRequest("/tasks-api/api/v1/PreDistrTaskEditor/Delete/{0}", corporateTaskId));
        }

        public async Task<ResponseMetaData<CorporateTaskStatistic>> GetDistributionStatistics(string id, string locationId = "0")
        {
            // Same request as GetDistributedLocation; only the Distribution part of the response
            // is mapped, and ApiStateData is passed through unchanged.
            var result = await RunApiCall<Models.Tasks.DistributionInfoDto>(
                () => this.CreateGetRequest("api/predistributedtasks/{0}/distributioninfo/{1}", id, locationId));

            return new ResponseMetaData<CorporateTaskStatistic>
            {
                ApiStateData = result.ApiStateData,
                Response = Mapper.Map<Models.Tasks.PreDistrTaskStatistic, CorporateTaskStatistic>(result.Response?.Distribution)
            };
        }

        public async Task<ResponseMetaData<DistributedLocation>> GetDistributedLocation(string id, string locationId = "0")
        {
            var result = await RunApiCall<Models.Tasks.DistributionInfoDto>(
                () => this.CreateGetRequest("api/predistributedtasks/{0}/distributioninfo/{1}", id, locationId));

            // With no result or no Response the method returns null itself, not a ResponseMetaData
            // carrying an error state.
            if (result?.Response != null)
            {
                var locationInfo = new DistributedLocation
                {
                    Location = new App.Models.Common.Location
                    {
                        Id = result.Response.LocationId.ToNullableString(),
                        Name = result.Response.LocationName,
                        ShortName = result.Response.LocationShortName
                    },
                    Items = new List<DistributedLocation>()
                };

                if (result.Response.Parents?.Count > 0)
                {
                    // Parents is taken as nearest-first: the first entry becomes the direct
                    // parent, and a null LocationId there gives an empty string.
                    locationInfo.ParentLocationId = result.Response.Parents.FirstOrDefault().LocationId.ToString();
                    // Null ids become "0" here, so parents with ids 5 and null give breadcrumbs
                    // "5" and "0".
                    locationInfo.ParentLocationsBreadcrumbs = result.Response.Parents.Select(x => x.LocationId.GetValueOrDefault().ToString()).ToList();
                }

                var distribLocations = result.Response.Items;
                if (distribLocations != null && distribLocations.Count > 0)
                {
                    foreach (var distribLocation in distribLocations)
                    {
                        // Each flat Items entry becomes one child of the root; SubItems, keyed by
                        // numeric id, then attaches that child's own children.
                        var locItem = Mapper.Map<Models.Tasks.PreDistrTaskStatistic, DistributedLocation>(distribLocation);

                        // If we have any subitems, map and save in the Items collection
                        var location = result.Response.SubItems?.GetValueOrDefault(distribLocation.LocationId.GetValueOrDefault());
                        if (location != null && location.Any())
                        {
                            // If we call this from location it will contains location => locId and subLocations => other locations,
                            // so we need to set 0 to destrTaskId
                            var mappedLocationItem = Mapper.Map<IList<Models.Tasks.PreDistrTaskStatistic>, IList<DistributedLocation>>(location);
                            // Compares only the first mapped sub-item with the root location to
                            // decide whether this row's DistrTaskId is cleared.
                            if (mappedLocationItem.FirstOrDefault().Location.Id != locationInfo.Location.Id)
                            {
                                locItem.DistrTaskId = 0;
                            }

                            locItem.Items = mappedLocationItem.ToList();
                        }

                        // If we have any subitems, map and save in the Items collection
                        var department = result.Response.SubItems?.GetValueOrDefault(distribLocation.DistrDepartmentId.ToLong());
                        // This lookup runs after the location lookup, so when both keys hit, the
                        // department children replace the location children set above.
                        if (department != null && department.Any())
                        {
                            var mappedDepItem = Mapper.Map<IList<Models.Tasks.PreDistrTaskStatistic>, IList<DistributedLocation>>(department);
                            // Department groupings always clear DistrTaskId, unlike the location
                            // branch, which clears it only on a mismatch.
                            locItem.DistrTaskId = 0;
                            locItem.Items = mappedDepItem.ToList();
                        }

                        locationInfo.Items.Add(locItem);
                    }
                }

                return new ResponseMetaData<DistributedLocation>
                {
                    ApiStateData = result.ApiStateData,
                    Response = locationInfo
                };
            }

            return null;
        }
        public async Task<ResponseMetaData<bool>> NudgeReceivers(string corporateTaskId, string message)
        {
            // The nudge text travels as the Comment field of a task comment DTO in the POST body.
            var requestBody = new TaskCommentDto
            {
                Comment = message,
            };

            return await RunApiCallHasResponse(
                () => this.CreatePostRequest("/api/predistributedtasks/{0}/nudgereceivers", corporateTaskId).AddBody(requestBody));
        }

        public async Task<ResponseMetaData<App.Models.Tasks.RecurringTask>> GetRecurring(string id)
        {
            // The translate=true query is part of the fixed URL, and failures go through the same
            // GetTasksServerError mapping as Get.
            return await RunApiCall<Models.Tasks.RecurringTaskDto, App.Models.Tasks.RecurringTask>(
                () => this.CreateGetRequest("api/recurringtasks/{0}?translate=true", id), GetTasksServerError);
        }

        public async Task<ResponseMetaData<string>> CreateRecurring(App.Models.Tasks.RecurringTask recurringTask)
        {
            var result = await RunApiCall<Models.Tasks.RecurringTaskDto>(
                () => this.CreatePostRequest("/api/recurringtasks/add").
                    AddBody(Mapper.Map<App.Models.Tasks.RecurringTask, Models.Tasks.RecurringTaskDto>(recurringTask)));

            // Only the new task's id is returned: a missing Response gives null, and a Response
            // with a null Id gives "0".
            return new ResponseMetaData<string>
            {
                ApiStateData = result.ApiStateData,
                Response = result.Response?.Id.GetValueOrDefault().ToString()
            };
        }
        public async Task<ResponseMetaData<string>> EditRecurring(App.Models.Tasks.RecurringTask recurringTask)
        {
            var result = await RunApiCall<Models.Tasks.RecurringTaskDto>(
                () => this.CreatePostRequest("/api/recurringtasks/add").
                    AddBody(Mapper.Map<App.Models.Tasks.RecurringTask, Models.Tasks.RecurringTaskDto>(recurringTask)));

            // Success yields an empty string, so callers should read the outcome from
            // ApiStateData, not from the response value.
            return new ResponseMetaData<string>
            {
                ApiStateData = result.ApiStateData,
                Response = string.Empty
            };
        }

        public async Task<ResponseMetaData<bool>> ActivateRecurring(string id)
        {
            return await RunApiCallHasResponse(
                () => this.CreatePutRequest("/api/recurringtasks/{0}/activate", id));
        }

        public async Task<ResponseMetaData<bool>> DeleteRecurring(string id)
        {
            // Deletion goes through the bulk-action endpoint with a one-element id array;
            // long.Parse throws FormatException for a non-numeric id before any request is sent.
            var requestbody = new RecurringTaskBulkActionRequest
            {
                Action = "DeleteBulk",
                TaskType = "Recurring",
                TaskIds = new[] { long.Parse(id) }
            };

            return await RunApiCallHasResponse(
                () => this.CreatePostRequest("api/predistributedtasks/bulkaction/Delete").AddBody(requestbody));
        }

        public async Task<ResponseMetaData<App.Models.Tasks.RecurringSchedule>> GetRecurringSchedule(App.Models.Tasks.RecurringSettings recurringSettings)
        {
            // The settings are mapped before the call, and the route carries a fixed 0 in the id
            // slot, so the schedule is computed from the body alone.
            var requestbody = Mapper.Map<App.Models.Tasks.RecurringSettings, Models.Tasks.RecurringSettingsDto>(recurringSettings);
            return await RunApiCall<Models.Tasks.RecurringScheduleDto, App.Models.Tasks.RecurringSchedule>(
                () => this.CreatePutRequest("/api/recurringtasks/0/scheduledtodistribution").AddBody(requestbody));
        }
    }
}
