/*
 * Calls the team-task endpoints to read, create, complete and reopen quick tasks, mapping between
 * QuickTask and QuickTaskDto through the inherited Mapper. It inherits from TaskService, so Get
 * can use GetTasksServerError to report a 404 as a deleted task. Complete and Reopen both send a
 * ZennoVexApiModelsTicketsActionsAddCommentModel body and return a bool through
 * RunApiCallHasResponse.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ZennoVex.Services.Api.Models;
using ZennoVex.Services.Api.Models.Tasks;
using ZennoVex.Services.Api.Networking;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Services.App.Models.Tasks;

namespace ZennoVex.Services.Api.Services.Tasks
{
    internal class QuickTaskApiService : TaskService, IQuickTaskApiService
    {
        public async Task<ResponseMetaData<QuickTask>> Get(string id)
        {
            return await RunApiCall<QuickTaskDto, QuickTask>(
                () => RestWebServiceExtensions.CreateGetRequest("api/teamtasks/{0}", id), GetTasksServerError);
        }

        public async Task<ResponseMetaData<QuickTask>> Create(QuickTask quickTask)
        {
            // The app model is mapped to QuickTaskDto for the POST body, and the created task
            // comes back mapped to QuickTask.
            return await RunApiCall<QuickTaskDto, QuickTask>(() =>
                RestWebServiceExtensions.CreatePostRequest("api/teamtasks").AddBody(Mapper.Map<QuickTask, QuickTaskDto>(quickTask)));
        }

        public async Task<ResponseMetaData<bool>> Complete(string quickTaskId)
        {
            // Completion sends an empty comment model as its body, the same type Reopen sends.
            return await RunApiCallHasResponse(() =>
                RestWebServiceExtensions.CreatePutRequest("api/teamtasks/{0}/complete", quickTaskId).AddBody(new ZennoVexApiModelsTicketsActionsAddCommentModel()));
        }

        public async Task<ResponseMetaData<bool>> Reopen(string quickTaskId, Comment comment = null)
        {
            var apiComment = new ZennoVexApiModelsTicketsActionsAddCommentModel();

            if (comment != null)
            {
                apiComment = Mapper.Map<Comment, ZennoVexApiModelsTicketsActionsAddCommentModel>(comment);
                // SendToAllMembers is cleared after mapping, so any value the mapper copied from
                // the Comment is not sent on reopen.
                apiComment.SendToAllMembers = null;
            }

            return await RunApiCallHasResponse(() => RestWebServiceExtensions.CreatePutRequest("api/teamtasks/{0}/reopen", quickTaskId)
                .AddBody(apiComment));
        }

        public Task<ResponseMetaData<IList<Comment>>> GetComments(string id)
        {
            return Task.FromResult<ResponseMetaData<IList<Comment>>>(null);
        }
    }
}
