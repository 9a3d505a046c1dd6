/*
 * Declares the asynchronous ticket operations. They cover paged listing, reading a ticket in short
 * or full form, history, and managing requestors, followers, agents, priority and support group.
 * They also cover status changes such as resolve, reopen, resume and wait, and creating a ticket
 * together with the lookup data a new ticket needs. Each member returns ResponseMetaData around
 * its payload.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ZennoVex.Services.Api.Models;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Services.App.Models.Tickets;
using ZennoVex.Services.App.Models.Tickets.Extended;

namespace ZennoVex.Services.Api.Services.Tickets
{
	public interface ITicketApiService : IApiService
	{
		Task<ResponseMetaData<IList<Ticket>>> GetAll(TicketsFilterOptions filterOptions, int skip, int take);

		Task<ResponseMetaData<Ticket>> Get(string id);

		Task<ResponseMetaData<Ticket>> GetFull(string id);

		/// <summary>
		/// The logged time is passed as an int.
		/// </summary>
		Task<ResponseMetaData<bool>> UpdateTimeLog(string id, int timeLog);

		Task<ResponseMetaData<IList<TicketHistory>>> GetHistory(string id);

		Task<ResponseMetaData<IList<User>>> GetRequestorsByTicketId(string ticketId);

		Task<ResponseMetaData<bool>> ChangeRequestor(string ticketId, string requestorId);

		Task<ResponseMetaData<bool>> AddFollower(string id, string followerId);

		Task<ResponseMetaData<bool>> DeleteFollower(string id, string followerId);

		Task<ResponseMetaData<IList<User>>> GetFollowers(string id);

		Task<ResponseMetaData<IList<User>>> GetPossibleFollowers(string id);

		/// <summary>
		/// Possible agents are looked up for both the ticket and a given support group.
		/// </summary>
		Task<ResponseMetaData<IList<User>>> GetPossibleAgents(string id, string supportGroupId);

		Task<ResponseMetaData<bool>> ChangePriority(string id, string priorityId);

		Task<ResponseMetaData<bool>> ChangeSupportGroup(string ticketId, string supportGroupId);

		Task<ResponseMetaData<bool>> Resolve(string ticketId);

		Task<ResponseMetaData<bool>> Reopen(string ticketId);

		Task<ResponseMetaData<bool>> ChangeAgent(string ticketId, string agentId);

		Task<ResponseMetaData<bool>> Resume(string ticketId);

		Task<ResponseMetaData<bool>> Wait(string ticketId);

		/// <summary>
		/// Creating a ticket returns a long id, while the other members take ticket ids as strings.
		/// </summary>
		Task<ResponseMetaData<long>> Create(TicketTemplate ticketModel);

		/// <summary>
		/// The return model is written with its full namespace, which the usings above do not
		/// import.
		/// </summary>
		Task<ResponseMetaData<ZennoVex.Services.App.Models.Tickets.NewTicket.NewTicketSupportData>> GetNewTicketSupportData();

		Task<ResponseMetaData<IList<User>>> GetNewTicketRequestersByLocationId(string locationId, string searchName = "");

		Task<ResponseMetaData<IList<SupportGroupCategory>>> GetCategoriesForSupportGroup(string supportGroupId);

		Task<ResponseMetaData<IList<SupportGroup>>> GetSupportGroupsByLevel(string levelId);
	}
}
