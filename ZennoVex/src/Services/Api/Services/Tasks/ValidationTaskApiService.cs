/*
 * Calls the task server's validation endpoints: validate, undo validation, reopen, and the reads
 * for a validation task and its distributions. It derives from ApiService, not TaskService, so
 * none of these calls passes the 404-to-TaskDeleted mapper. State changes return a bool through
 * RunApiCallEmptyResponse, and reads map server DTOs into app models through RunApiCall.
 */
using System.Threading.Tasks;
using ZennoVex.Services.Api.Models;
using ZennoVex.Services.Api.Models.Common;
using ZennoVex.Services.Api.Models.Tasks;
using ZennoVex.Services.Api.Networking;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Services.App.Models.Tasks;

namespace ZennoVex.Services.Api.Services.Tasks
{
    internal class ValidationTaskApiService : ApiService, IValidationTaskApiService
    {
        public async Task<ResponseMetaData<bool>> UndoValidateTask(string id)
        {
            return await RunApiCallEmptyResponse(() =>
                RestWebServiceExtensions.CreatePutRequest("api/distributedtasks/{0}/undovalidation", id));
        }

        public async Task<ResponseMetaData<bool>> ReopenTask(string id, bool isNotify, Comment comment)
        {
            // A DTO is always built, mapped from the comment or empty, so IsNotifyUsers can be set
            // whether or not a comment was given.
            TaskActionDto apiComment = null;

            if (comment != null)
            {
                apiComment = Mapper.Map<Comment, TaskActionDto>(comment);
            }
            else
            {
                apiComment = new TaskActionDto();
            }

            apiComment.IsNotifyUsers = isNotify;

            // Uses the same Reopen route as DistributedTaskApiService.Reopen, but with a
            // TaskActionDto body that carries the notify flag.
            return await RunApiCallEmptyResponse(() => RestWebServiceExtensions.CreatePutRequest("tasks-api/api/v1/DistrTask/Reopen/{0}", id)
                .AddBody(apiComment));
        }

        public async Task<ResponseMetaData<bool>> ValidateTask(string id)
        {
            // Validation sends an empty CommentOrAttachmentModel as its body.
            return await RunApiCallEmptyResponse(() =>
                RestWebServiceExtensions.CreatePutRequest("api/distributedtasks/{0}/validate", id)
                .AddBody(new CommentOrAttachmentModel()));
        }

        public async Task<ResponseMetaData<ValidationTask>> GetValidationTask(string id)
        {
            // The translate=true query flag is part of the URL; the response is mapped from
            // PreDistributedTaskDto into ValidationTask.
            return await RunApiCall<PreDistributedTaskDto, ValidationTask>(() =>
                RestWebServiceExtensions.CreateGetRequest("api/predistributedtasks/{0}/validation?translate=true", id));
        }

        public async Task<ResponseMetaData<ValidationTaskDistributions>> GetValidationDistributions(string id)
        {
            return await RunApiCall<ValidationTaskDistributionsDto, ValidationTaskDistributions>(() =>
                RestWebServiceExtensions.CreateGetRequest("api/predistributedtasks/{0}/validationdistr", id));
        }

        public async Task<ResponseMetaData<ValidationDistribution>> GetValidationDistribution(string id)
        {
            // Uses the one-type-argument RunApiCall with ValidationDistribution, unlike the other
            // reads here, which name both a DTO and an app model.
            return await RunApiCall<ValidationDistribution>(() =>
                RestWebServiceExtensions.CreateGetRequest("api/predistributedtasks/{0}/validation/distribution", id));
        }
    }
}
