/*
 * Wraps the ticket and support-group REST endpoints for the app and converts their DTOs into app
 * models. Each public method builds a request with RestWebServiceExtensions from a URL template
 * plus ids, and hands it as a lambda to helpers inherited from ApiService. Reads go through
 * RunApiCall with both the DTO type and the app model type. Ticket changes go through
 * RunApiCallHasResponse and yield bool metadata. Create uses RunApiCallCustom and unwraps the new
 * id itself. The class keeps no fields, so calls are independent of each other and can be made in
 * any order.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ZennoVex.Extensions;
using ZennoVex.Services.Api.Models;
using ZennoVex.Services.Api.Models.Common;
using ZennoVex.Services.Api.Models.Tickets;
using ZennoVex.Services.Api.Models.Tickets.Extended;
using ZennoVex.Services.Api.Models.Tickets.NewTicket;
using ZennoVex.Services.Api.Models.Tickets.TicketAction;
using ZennoVex.Services.Api.Networking;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Services.App.Models.Tickets;
using ZennoVex.Services.App.Models.Tickets.NewTicket;
using ZennoVex.Services.App.Models.Tickets.Extended;

namespace ZennoVex.Services.Api.Services.Tickets
{
    public class TicketApiService : ApiService, ITicketApiService
    {
        /// <summary>
        /// Returns null, not a ResponseMetaData, when filterOptions is null, so callers must check
        /// for null before reading ApiStateData. The switch turns the group into the first path
        /// segment; a group not listed there leaves groupParam as the empty string.
        /// </summary>
        public async Task<ResponseMetaData<IList<Ticket>>> GetAll(TicketsFilterOptions filterOptions, int skip,
            int take)
        {
            if (filterOptions == null) return null;
            var groupParam = string.Empty;
            switch (filterOptions.Group)
            {
                case TicketGroup.MySupportGroups:
                    groupParam = "mygroups";
                    break;
                case TicketGroup.MyRequestedTickets:
                    groupParam = "myrequested";
                    break;
                case TicketGroup.MyLocationTickets:
                    groupParam = "mylocation";
                    break;
                case TicketGroup.AllSupportGroups:
                    groupParam = "all";
                    break;
            }
            // Sort, sort order, search term, ids and both dates are fixed here; only paging,
            // status range, support group, location and the reporting flag vary. For example,
            // MyRequestedTickets with skip 20 and take 10 gives
            // "api/tickets/myrequested/{RangeStatus}?...&skip=20&take=10&..." A missing
            // SupportGroup or Location sends an empty value, and the bool is written as "True" or
            // "False".
            var urlString =
                $"api/tickets/{groupParam}/{filterOptions.RangeStatus}?searchTerm=&skip={skip}&take={take}&sortBy=DueByOrder&supportGroupId={filterOptions.SupportGroup?.Id ?? ""}&ids=&sortOrder=desc&startDate=0&endDate=0&selectedLocation={filterOptions.Location?.Id ?? ""}&includeReportingLocations={filterOptions.IsIncludeReportingLocations}";
            // The request is passed as a factory rather than built here; the DTO list type is what
            // gets deserialized and the Ticket list type is what callers receive.
            return await RunApiCall<IList<TicketDto>, IList<Ticket>>(() => RestWebServiceExtensions.CreateGetRequest(urlString));
        }

        /// <summary>
        /// Returns the same Ticket model as GetFull, but from the plain ticket endpoint and the
        /// smaller TicketDto.
        /// </summary>
        public async Task<ResponseMetaData<Ticket>> Get(string id)
        {
            return await RunApiCall<TicketDto, Ticket>(() => RestWebServiceExtensions.CreateGetRequest("api/tickets/{0}", id));
        }

        /// <summary>
        /// Reads the "/full" endpoint into TicketFullDto before mapping to Ticket, so the same app
        /// model can come from two different DTO shapes.
        /// </summary>
        public async Task<ResponseMetaData<Ticket>> GetFull(string id)
        {
            return await RunApiCall<TicketFullDto, Ticket>(() =>
                RestWebServiceExtensions.CreateGetRequest("api/tickets/{0}/full", id));
        }


        /// <summary>
        /// Sends a PUT to the ticket's timeentries with the value wrapped by GetTimeLogModel; the
        /// result carries only a bool outcome, not the updated ticket.
        /// </summary>
        public async Task<ResponseMetaData<bool>> UpdateTimeLog(string id, int timeLog)
        {
            return await RunApiCallHasResponse(() =>
                RestWebServiceExtensions.CreatePutRequest("api/tickets/{0}/timeentries", id).
                    AddBody(GetTimeLogModel(timeLog)));
        }

        private ZennoVexApiModelsTicketsActionsAddTimeModel GetTimeLogModel(int time)
        {
            return new ZennoVexApiModelsTicketsActionsAddTimeModel
            {
                AddedTime = time
            };
        }

        public async Task<ResponseMetaData<IList<TicketHistory>>> GetHistory(string id)
        {
            return await RunApiCall<IList<TicketHistoryDto>, IList<TicketHistory>>(() =>
                RestWebServiceExtensions.CreateGetRequest("api/tickets/{0}/history", id));
        }

        /// <summary>
        /// Reads the same "requestors" path that ChangeRequestor writes with PUT.
        /// </summary>
        public async Task<ResponseMetaData<IList<User>>> GetRequestorsByTicketId(string id)
        {
            return await RunApiCall<IList<UserDto>, IList<User>>(() =>
                RestWebServiceExtensions.CreateGetRequest("api/tickets/{0}/requestors", id));
        }

        public async Task<ResponseMetaData<bool>> ChangeRequestor(string ticketId, string requestorId)
        {
            return await RunApiCallHasResponse(() =>
                RestWebServiceExtensions.CreatePutRequest("api/tickets/{0}/requestors", ticketId)
                    .AddBody(GetChangeRequestorModel(requestorId)));
        }

        /// <summary>
        /// POSTs to the ticket's followers path, and the body repeats the ticket id in its
        /// TicketIds list.
        /// </summary>
        public async Task<ResponseMetaData<bool>> AddFollower(string id, string followerId)
        {
            return await RunApiCallHasResponse(() =>
                RestWebServiceExtensions.CreatePostRequest("api/tickets/{0}/followers", id)
                    .AddBody(GetAddFollowerRequestModel(id, followerId)));
        }

        /// <summary>
        /// Both ids go through the null-conditional operator, so a null ticketId yields a list
        /// holding one null entry rather than an empty list.
        /// </summary>
        private UpdateFollowerModel GetAddFollowerRequestModel(string ticketId, string followerId)
        {
            return new UpdateFollowerModel
            {
                FollowerId = followerId?.ToLong(),
                TicketIds = new List<long?> {ticketId?.ToLong()}
            };
        }

        /// <summary>
        /// Both ids go in the path and no body is sent.
        /// </summary>
        public async Task<ResponseMetaData<bool>> DeleteFollower(string id, string followerId)
        {
            return await RunApiCallHasResponse(() =>
                RestWebServiceExtensions.CreateDeleteRequest("api/tickets/{0}/followers/{1}", id,
                    followerId));
        }

        public async Task<ResponseMetaData<IList<User>>> GetFollowers(string id)
        {
            return await RunApiCall<IList<UserDto>, IList<User>>(() =>
                RestWebServiceExtensions.CreateGetRequest("api/tickets/{0}/followers",
                    id));
        }

        /// <summary>
        /// Sends an empty searchTerm, so the query carries no search filter.
        /// </summary>
        public async Task<ResponseMetaData<IList<User>>> GetPossibleFollowers(string id)
        {
            return await RunApiCall<IList<UserDto>, IList<User>>(() =>
                RestWebServiceExtensions.CreateGetRequest("api/tickets/{0}/searchfollowers?searchTerm=",
                    id));
        }

        /// <summary>
        /// The support group id is the second path placeholder after the ticket id.
        /// </summary>
        public async Task<ResponseMetaData<IList<User>>> GetPossibleAgents(string id, string supportGroupId)
        {
            return await RunApiCall<IList<UserDto>, IList<User>>(() =>
                RestWebServiceExtensions.CreateGetRequest("api/tickets/{0}/agents/{1}?searchTerm=",
                    id, supportGroupId));
        }


        /// <summary>
        /// Unlike the agent, requestor and support group changes, the priority id is sent as a
        /// string without ToLong conversion.
        /// </summary>
        public async Task<ResponseMetaData<bool>> ChangePriority(string ticketId, string priorityId)
        {
            return await RunApiCallHasResponse(() =>
                RestWebServiceExtensions.CreatePutRequest("api/tickets/{0}/priority", ticketId)
                    .AddBody(GetChangePriorityModel(priorityId)));
        }

        public async Task<ResponseMetaData<bool>> ChangeSupportGroup(string ticketId, string supportGroupId)
        {
            return await RunApiCallHasResponse(() =>
                RestWebServiceExtensions.CreatePutRequest("api/tickets/{0}/supportgroups", ticketId)
                    .AddBody(GetChangeSupportGroupModel(supportGroupId)));
        }

        /// <summary>
        /// Resolve, Reopen, Resume and Wait send the same GetActionComment body and differ only in
        /// the action segment of the path.
        /// </summary>
        public async Task<ResponseMetaData<bool>> Resolve(string id)
        {
            return await RunApiCallHasResponse(() =>
                RestWebServiceExtensions.CreatePutRequest("api/tickets/{0}/resolve", id).AddBody(GetActionComment()));
        }

        public async Task<ResponseMetaData<bool>> Reopen(string id)
        {
            return await RunApiCallHasResponse(() =>
                RestWebServiceExtensions.CreatePutRequest("api/tickets/{0}/reopen", id).AddBody(GetActionComment()));
        }

        public async Task<ResponseMetaData<bool>> ChangeAgent(string ticketId, string agentId)
        {
            return await RunApiCallHasResponse(() =>
                RestWebServiceExtensions.CreatePutRequest("api/tickets/{0}/agents", ticketId)
                    .AddBody(GetChangeAgentModel(agentId)));
        }

        public async Task<ResponseMetaData<bool>> Resume(string ticketId)
        {
            return await RunApiCallHasResponse(() =>
                RestWebServiceExtensions.CreatePutRequest("api/tickets/{0}/resume", ticketId)
                    .AddBody(GetActionComment()));
        }

        public async Task<ResponseMetaData<bool>> Wait(string ticketId)
        {
            return await RunApiCallHasResponse(() =>
                RestWebServiceExtensions.CreatePutRequest("api/tickets/{0}/wait", ticketId)
                    .AddBody(GetActionComment()));
        }

        /// <summary>
        /// The TicketTemplate is mapped to NewTicketDto inside the lambda, and the reply is read as
        /// a LongResponse wrapper rather than mapped to a model.
        /// </summary>
        public async Task<ResponseMetaData<long>> Create(TicketTemplate ticketModel)
        {
            var response = await RunApiCallCustom<LongResponse>(() =>
                RestWebServiceExtensions.CreatePostRequest("api/tickets").AddBody(
                    Mapper.Map<TicketTemplate, NewTicketDto>(ticketModel)));
            // Keeps the call's ApiStateData and unwraps the id; a missing Response or Data becomes
            // 0, so callers should read ApiStateData to tell a failed call from a real id.
            return new ResponseMetaData<long>
            {
                ApiStateData = response.ApiStateData,
                Response = response.Response?.Data ?? default
            };
        }

        /// <summary>
        /// Takes no ticket id; it loads the lookup data used when building a new ticket.
        /// </summary>
        public async Task<ResponseMetaData<NewTicketSupportData>> GetNewTicketSupportData()
        {
            return await RunApiCall<NewTicketSupportDataDto, NewTicketSupportData>(() =>
                RestWebServiceExtensions.CreateGetRequest("api/tickets/new/ticketdata"));
        }

        /// <summary>
        /// A null searchName becomes an empty string before it is placed in the query, matching the
        /// default value.
        /// </summary>
        public async Task<ResponseMetaData<IList<User>>> GetNewTicketRequestersByLocationId(string locationId,
            string searchName = "")
        {
            return await RunApiCall<IList<UserDto>, IList<User>>(() =>
                RestWebServiceExtensions.CreateGetRequest("api/tickets/new/requestors?locationId={0}&searchTerm={1}",
                    locationId, searchName ?? ""));
        }

        /// <summary>
        /// Uses the supportgroups endpoints rather than tickets, with the group id as the only path
        /// parameter.
        /// </summary>
        public async Task<ResponseMetaData<IList<SupportGroupCategory>>> GetCategoriesForSupportGroup(
            string supportGroupId)
        {
            return await RunApiCall<IList<SupportGroupCategoryDto>, IList<SupportGroupCategory>>(() =>
                RestWebServiceExtensions.CreateGetRequest("api/supportgroups/{0}/categories", supportGroupId));
        }

        /// <summary>
        /// The level id goes straight into the path; the result is a list of SupportGroup models.
        /// </summary>
        public async Task<ResponseMetaData<IList<SupportGroup>>> GetSupportGroupsByLevel(string levelId)
        {
            return await RunApiCall<IList<SupportGroupDto>, IList<SupportGroup>>(() =>
                RestWebServiceExtensions.CreateGetRequest("api/supportgroups/bylevel/{0}", levelId));
        }

        /// <summary>
        /// Shared body for the status actions: public comment flag set, with empty comment and
        /// attachments strings.
        /// </summary>
        private TicketActionCommentDto GetActionComment()
        {
            return new TicketActionCommentDto
            {
                IsPublicComment = true,
                Comment = "",
                Attachments = ""
            };
        }

        /// <summary>
        /// The agent id string is converted with the ToLong extension; the comment fields match
        /// GetActionComment.
        /// </summary>
        private TicketChangeAgentDto GetChangeAgentModel(string agentId)
        {
            return new TicketChangeAgentDto
            {
                AgentId = agentId.ToLong(),
                IsPublicComment = true,
                Comment = "",
                Attachments = ""
            };
        }

        /// <summary>
        /// Same comment defaults as the other change models, with the requestor id converted by
        /// ToLong.
        /// </summary>
        private TicketChangeRequestorDto GetChangeRequestorModel(string reuqestorId)
        {
            return new TicketChangeRequestorDto
            {
                RequestorId = reuqestorId.ToLong(),
                IsPublicComment = true,
                Comment = "",
                Attachments = ""
            };
        }

        /// <summary>
        /// Priority keeps the caller's string as is, with the same public comment and empty text
        /// fields.
        /// </summary>
        private TicketChangePriorityDto GetChangePriorityModel(string priorityId)
        {
            return new TicketChangePriorityDto
            {
                IsPublicComment = true,
                Comment = "",
                Attachments = "",
                Priority = priorityId
            };
        }

        /// <summary>
        /// The support group id is converted with ToLong, and the comment fields are set the same
        /// way as in the other action bodies.
        /// </summary>
        private TicketChangeSupportGroupDto GetChangeSupportGroupModel(string supportGroupId)
        {
            return new TicketChangeSupportGroupDto
            {
                SupportGroupId = supportGroupId.ToLong(),
                IsPublicComment = true,
                Comment = "",
                Attachments = ""
            };
        }
    }
}
