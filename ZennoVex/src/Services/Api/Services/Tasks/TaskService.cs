/*
 * Base for task services: adds an error mapper that turns an HTTP 404 into ApiError.TaskDeleted
 * while keeping the server message.
 */
using System.Net;
using ZennoVex.Services.Api.Core;
using ZennoVex.Services.Api.Models;

namespace ZennoVex.Services.Api.Services.Tasks
{
    public abstract class TaskService : ApiService
    {
        protected ApiErrorInfo GetTasksServerError<T>(ResponseData<T> response)
        {
            if (response.StatusCode == HttpStatusCode.NotFound)
            {
                return new ApiErrorInfo
                {
                    ApiError = ApiError.TaskDeleted,
                    Message = response.Message
                };
            }

            // Null for every other status.
            return null;
        }
    }
}
