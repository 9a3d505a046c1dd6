/*
 * Calls the distributed-task requirement endpoints. A task id is placed in most routes, and
 * request models are built inline or mapped from the app's Requirement. Reads go through
 * RunApiCall, while every write goes through RunApiCallHasResponse to yield a bool
 * ResponseMetaData.
 */
using AutoMapper;
using ZennoVex.Services.Api.Core;
using ZennoVex.Services.Api.Models;
using ZennoVex.Services.Api.Models.Tasks;
using ZennoVex.Services.Api.Networking;
using ZennoVex.Services.App.Models.Tasks.Requirements;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;

namespace ZennoVex.Services.Api.Services.Tasks.Requirements
{
    class RequirementApiService : ApiService, IRequirementApiService
    {
        public async Task<ResponseMetaData<IList<Requirement>>> GetAllByTaskId(string id)
        {
            return await RunApiCall<IList<ZennoVexApiModelsTasksRequirementModel>, IList<Requirement>>(() =>CreateGetRequest("api/distributedtasks/{0}/requirements", id));
        }

        public async Task<ResponseMetaData<bool>> Complete(string taskId,Requirement requirement)
        {
            // The requirement is mapped to the API model with AutoMapper and posted as the body.
            return await RunApiCallHasResponse(() => CreatePostRequest("api/distributedtasks/{0}/completerequirement", taskId).AddBody(Mapper.Map<Requirement, ZennoVexApiModelsTasksRequirementModel>(requirement)));
        }

        public async Task<ResponseMetaData<bool>> UpdateWorkEffort(string taskId, string addedTime)
        {
            // int.Parse runs inside the factory, so a non-numeric or null addedTime throws when
            // that factory is invoked, not on entry. For example, "30" is sent as AddedTime 30.
            return await RunApiCallHasResponse(() => CreatePutRequest("api/distributedtasks/{0}/addtime", taskId).AddBody(new ZennoVexApiModelsTicketsActionsAddTimeModel()
            {
                AddedTime=int.Parse(addedTime)
            }));
        }

        public async Task<ResponseMetaData<bool>> UpdateRating(string taskId,string rating)
        {
            // The same parsing rule as UpdateWorkEffort applies to rating.
            return await RunApiCallHasResponse(() => CreatePutRequest("api/distributedtasks/{0}/rate", taskId).AddBody(new ZennoVexApiModelsTasksRateTaskActionModel()
            {
                Rating=int.Parse(rating)
            }));
        }

        public async Task<ResponseMetaData<bool>> DeleteFile(string requirementId, string fileName)
        {
            // The file is identified only by the requirement id and file name in the body; no task
            // id is sent.
            return await RunApiCallHasResponse(() => CreatePutRequest("api/distributedtasks/deleteRequiremetFile").AddBody(new RequirementFileDeletingRequest(){FileName=fileName,ReqId=requirementId}
            ));
        }
    }
}
