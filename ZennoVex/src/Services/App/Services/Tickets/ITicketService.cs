/*
 * Declares the contract for support tickets: lookup by unique id, synchronization of tickets and
 * comments, followers, time logs, changes to requestor, priority, support group and agent, and
 * state changes such as resolve, reopen, wait and resume. Filter options are read, saved, reset
 * and cleared synchronously, keyed by TicketGroup. Creating a ticket draws on support data,
 * requesters, categories and support groups.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ZennoVex.Models.Tickets;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Services.App.Models.Tickets;
using ZennoVex.Services.App.Models.Tickets.NewTicket;
using IDataChangeListener = ZennoVex.Services.App.Subscriptions.IDataChangeListener;
using OnApiStateChangedDelegate = ZennoVex.Services.App.Services.OnApiStateChangedDelegate;

namespace ZennoVex.Services.App.Services.Tickets
{
    public interface ITicketService : INetworkingService, Subscriptions.IApiStateHolder, Subscriptions.ISender<OnApiStateChangedDelegate>, ISynchronizationService, Subscriptions.ISender<IDataChangeListener>
    {
        /// <summary>
        /// ActiveTicketGroup is the one settable property, the only state the contract exposes to
        /// callers.
        /// </summary>
        TicketGroup ActiveTicketGroup { get; set; }

        Task<Ticket> GetByUniqueId(string uniqueGuid);

        Task<IList<Ticket>> GetAll();

        Task SynchronizeAll();

        Task<Ticket> SynchronizeAsync(string id);

        Task<IList<Comment>> SynchronizeComments(string id);

        Task AddFollower(string id, string followerId);

        Task DeleteFollower(string id, string followerId);

        Task AddTimeLog(string id, int time);

        Task<IList<User>> GetRequestorsByTicketId(string id);

        Task<bool> ChangeRequestor(string ticketId, string requestorId);

        Task<IList<User>> GetPossibleFollowers(string id);

        Task<IList<User>> GetPossibleAgents(string id,string supportGroupId);

        Task<bool> ChangePriority(string id, string priorityId);

        Task<bool> ChangeSupportGroup(string ticketId, string supportGroupId);

        Task<bool> Resolve(string id);

        Task<bool> Reopen(string id);

        Task<bool> ChangeAgent(string id, string agentId);

        Task<bool> Resume(string id);

        Task<bool> Wait(string id);

        /// <summary>
        /// Get and Reset take a TicketGroup and return options, Save takes the options alone, and
        /// Clear takes nothing.
        /// </summary>
        TicketsFilterOptions GetFilterOptions(TicketGroup group);

        void SaveFilterOptions(TicketsFilterOptions filterOptions);

        TicketsFilterOptions ResetFilterOptions(TicketGroup group);

        void ClearFilterOptions();

        /// <summary>
        /// Returns the new ticket's id as a long rather than a Ticket model.
        /// </summary>
        Task<long> CreateNewTicket(TicketTemplate ticket);

        Task<NewTicketSupportData> GetNewTicketSupportData();

        /// <summary>
        /// searchTerm defaults to the empty string when omitted.
        /// </summary>
        Task<IList<User>> GetNewTicketRequestersByLocationId(string locationId, string searchTerm = "");

        Task<IList<SupportGroupCategory>> GetCategoriesForSupportGroup(string supportGroupId);

        Task<IList<SupportGroup>> GetSupportGroupsByLevel(string levelId);
    }
}
