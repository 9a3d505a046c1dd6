/*
 * Keeps a local ticket store in step with a remote ticket API and holds one filter per ticket
 * group in memory. Reads come from the local data service, filtered by the active group's filter.
 * For the location group they are further narrowed by location ids from the location service. Each
 * change goes to the API through CallApiAsync or SynchronizeAsync, and the stored ticket is then
 * refreshed with SynchronizeMainDataAsync. That refresh copies detail fields from the stored
 * record into the fetched header before inserting it. Support-group, resolve, reopen and agent
 * changes also rerun SynchronizeAll over the active group's filter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Splat;
using ZennoVex.Extensions;
using ZennoVex.Services.Api.Models;
using ZennoVex.Services.Api.Services.Tickets;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Services.App.Models.Tickets;
using ZennoVex.Services.App.Models.Tickets.NewTicket;
using ZennoVex.Services.App.Services.Common;
using ZennoVex.Services.App.Services.CustomForms;
using ZennoVex.Services.App.Services.UserProfiles;
using ZennoVex.Services.App.Subscriptions;
using ZennoVex.Services.Data;
using ZennoVex.Services.Data.Models.Tickets;
using ZennoVex.Services.Data.Services.Tickets;
using Ticket = ZennoVex.Services.App.Models.Tickets.Ticket;

namespace ZennoVex.Services.App.Services.Tickets
{
    class TicketService : SynchronizationService<Ticket, TicketData>, ITicketService
    {
        /// <summary>
        /// Relies on the constructor handing the base an ITicketApiService, so the cast matches
        /// what was passed in.
        /// </summary>
        protected new ITicketApiService ApiService => (ITicketApiService)base.ApiService;

        /// <summary>
        /// Chooses which cached filter GetAll and SynchronizeAll use; TicketGroup.None means a
        /// fresh default filter on every call.
        /// </summary>
        public TicketGroup ActiveTicketGroup { get; set; }

        protected new ITicketDataService DataService => (ITicketDataService)base.DataService;
        /// <summary>
        /// These services are looked up through Splat's Locator on every access rather than held;
        /// GetService yields null when nothing is registered for the type.
        /// </summary>
        private ICommentService CommentService => Locator.Current.GetService<ICommentService>();
        private IUserProfileService UserProfileService => Locator.Current.GetService<IUserProfileService>();
        private ILocationService LocationService => Locator.Current.GetService<ILocationService>();
        private ICustomFormService CustomFormService => Locator.Current.GetService<ICustomFormService>();

        /// <summary>
        /// One filter per group, created the first time that group is requested and kept until
        /// ClearFilterOptions; the None group is never cached here.
        /// </summary>
        private readonly Dictionary<TicketGroup, TicketsFilterOptions> _filterList = new Dictionary<TicketGroup, TicketsFilterOptions>();

        internal TicketService(ITicketDataService dataService, ITicketApiService apiService) : base(dataService, apiService)
        {
        }

        /// <summary>
        /// Reads from the local store only, using the active group's filter; only the
        /// MyLocationTickets group gets the extra location narrowing below.
        /// </summary>
        public async Task<IList<Ticket>> GetAll()
        {
            var filterOptions = GetFilterOptions(ActiveTicketGroup);
            var data = await DataService.GetAll(filterOptions);
            if (filterOptions.Group == TicketGroup.MyLocationTickets)
            {
                // A null or empty result skips the location lookups and is returned as it is.
                if (data?.Count > 0)
                {
                    // With IsIncludeReportingLocations the ids come from GetWithChild for the
                    // filter's location, otherwise from that one location. For example, location A
                    // whose GetWithChild list is A, B and C keeps tickets at A, B or C, but only
                    // A's tickets without the flag.
                    IList<Location> locations = new List<Location>();
                    if (filterOptions.IsIncludeReportingLocations)
                        locations = await LocationService.GetWithChild(filterOptions.Location.Id, true);
                    else
                        locations.Add(await LocationService.Get(filterOptions.Location.Id, false));

                    // If the lookup returns no locations, no narrowing is done and every stored
                    // ticket for the filter is returned.
                    if (locations?.Count > 0)
                    {
                        var locationIds = locations.Select(x => x.Id).ToArray();
                        // Tickets whose Location is null compare with a null id, so they only
                        // survive if one of the location ids is itself null.
                        data = data.Where(x => locationIds.Contains(x.Location?.Id)).ToList();
                    }
                }

            }
            return data;
        }

        /// <summary>
        /// Local lookup only, run through the base's RunAsync wrapper; nothing is fetched from the
        /// API.
        /// </summary>
        public async Task<Ticket> GetByUniqueId(string uniqueGuid)
        {
            return await RunAsync(async () =>
            {
                return await DataService.GetByUniqueGuid(uniqueGuid);
            });
        }

        /// <summary>
        /// Sends the base's loads for filtered data sets through the filtered GetAll above, so
        /// those loads honour the active group and location narrowing; other data sets use the base
        /// behaviour.
        /// </summary>
        protected override async Task<IList<Ticket>> GetAll(Data.DataSet.DataSetId dataSetId)
        {
            if (IsFilteredDataSetId(dataSetId))
                return await GetAll();
            else
                return await base.GetAll(dataSetId);
        }

        /// <summary>
        /// For any group but None the same cached instance is returned each time, so a caller that
        /// edits it changes the stored filter directly. None gets a new blank object whose edits
        /// are not kept.
        /// </summary>
        public TicketsFilterOptions GetFilterOptions(TicketGroup group)
        {
            if (group == TicketGroup.None)
                return new TicketsFilterOptions();

            if (!_filterList.ContainsKey(group))
                _filterList.Add(group, CreateFilterOptions(group));

            return _filterList[group];
        }

        /// <summary>
        /// Keyed by the options' own Group. Removing first avoids the exception Dictionary.Add
        /// throws on a duplicate key. Options saved under None are stored, but GetFilterOptions
        /// never reads them back.
        /// </summary>
        public void SaveFilterOptions(TicketsFilterOptions filterOptions)
        {
            if (_filterList.ContainsKey(filterOptions.Group))
                _filterList.Remove(filterOptions.Group);

            _filterList.Add(filterOptions.Group, filterOptions);
        }

        /// <summary>
        /// Takes the location from the user's login location, so the profile must be loaded before
        /// the first filter is built.
        /// </summary>
        private TicketsFilterOptions CreateFilterOptions(TicketGroup group)
        {
            var filter = new TicketsFilterOptions
            {
                Group = group,
                Location = UserProfileService.Profile.LoginLocation
            };

            // The two support-group views start at MyOpen; every other group starts at AllOpen.
            if (group == TicketGroup.MySupportGroups || group == TicketGroup.AllSupportGroups)
                filter.RangeStatus = TicketRangeStatus.MyOpen;
            else
                filter.RangeStatus = TicketRangeStatus.AllOpen;

            return filter;
        }

        /// <summary>
        /// Builds a default but does not cache it; the caller has to pass it to SaveFilterOptions
        /// to replace the stored filter.
        /// </summary>
        public TicketsFilterOptions ResetFilterOptions(TicketGroup group)
        {
            return CreateFilterOptions(group);
        }

        /// <summary>
        /// Resets both the active group and every cached filter, so the next request for each group
        /// rebuilds its defaults from the current profile.
        /// </summary>
        public void ClearFilterOptions()
        {
            ActiveTicketGroup = TicketGroup.None;
            _filterList.Clear();
        }

        public async Task SynchronizeAll()
        {
            await SynchronizeAsync(async () =>
            {
                // Pages through the API 500 at a time. For example, 1,200 tickets load as offsets
                // 0, 500 and 1000, returning 500, 500 and 200, and the short page stops the loop.
                // Exactly 1,000 tickets cost one extra request that returns 0.
                var takeAmount = 500;
                var page = 0;
                var apiResult = await ApiService.GetAll(GetFilterOptions(ActiveTicketGroup), page * takeAmount, takeAmount);
                // Only the follow-up pages are guarded. A failure there is tracked, and the pages
                // gathered so far are still merged; a failure on the first page is not caught
                // here.
                try
                {
                    var hasMore = apiResult.Response.Count == takeAmount;
                    while (hasMore)
                    {
                        page++;
                        var tickets = await ApiService.GetAll(GetFilterOptions(ActiveTicketGroup), page * takeAmount, takeAmount);
                        (apiResult.Response as List<Ticket>)?.AddRange(tickets.Response);
                        hasMore = tickets.Response.Count == takeAmount;
                    }
                }
                catch (Exception exc)
                {
                    exc.TrackError();
                }
                return apiResult;
            }, async (model) =>
            {
                // Merges using the same filter that selected the pages, so the data service can
                // scope the merge to that filtered set.
                return await DataService.MergeAll(model, GetFilterOptions(ActiveTicketGroup));
            }, logMessage: nameof(SynchronizeAll));
        }

        /// <summary>
        /// Full refresh of one ticket from the API's complete record. The stored record supplies
        /// only the range, group and support-group lists, which are set to null if nothing is
        /// stored yet.
        /// </summary>
        public async Task<Ticket> SynchronizeAsync(string id)
        {
            return await SynchronizeAsync(async () =>
           {
               return await ApiService.GetFull(id);
           }, async (model) =>
           {
               var temp = await DataService.Get(id);
               model.TicketRanges = temp?.TicketRanges;
               model.TicketGroups = temp?.TicketGroups;
               model.SupportGroups = temp?.SupportGroups;
               // Marks the stored ticket as carrying full details, which SynchronizeMainDataAsync
               // later copies forward.
               model.All = true;

               // Comments and the custom form are written to their own services before the ticket
               // is inserted.
               CommentService.ReplaceAll(id, CommentType.Ticket, model.Comments);
               await CustomFormService.UpdateTicketCustomForm(model.Id, model.CustomFormGuid, model.CustomFields);
               return await DataService.Insert(model);
           }, logMessage: nameof(SynchronizeAsync));
        }

        public async Task<IList<Comment>> SynchronizeComments(string id)
        {
            // Returns the comments from a full ticket refresh, so every call costs a complete API
            // fetch.
            var ticket = await SynchronizeAsync(id);
            return ticket.Comments;
        }

        public async Task AddFollower(string id, string followerId)
        {
            // After the add, the whole follower list is fetched from the API and stored, rather
            // than the one new follower being appended locally. The ticket must already be in the
            // local store.
            await SynchronizeAsync(async () =>
            {
                await ApiService.AddFollower(id, followerId);
                return await ApiService.GetFollowers(id);
            }, async (model) =>
            {
                var ticket = await DataService.Get(id);
                ticket.Followers = model;
                return await DataService.Insert(ticket);
            }, logMessage: nameof(AddFollower));

            // Runs after the follower list is stored, because the main-data refresh copies
            // Followers from the stored record.
            await SynchronizeMainDataAsync(id);
        }

        public async Task DeleteFollower(string id, string followerId)
        {
            // Mirrors AddFollower: the follower list is fetched again after the delete and
            // replaces the stored list.
            await SynchronizeAsync(async () =>
            {
                await ApiService.DeleteFollower(id, followerId);
                return await ApiService.GetFollowers(id);
            }, async (model) =>
            {
                var ticket = await DataService.Get(id);
                ticket.Followers = model;
                return await DataService.Insert(ticket);
            }, logMessage: nameof(DeleteFollower));

            await SynchronizeMainDataAsync(id);
        }

        /// <summary>
        /// Straight API pass-through; the result is not stored locally.
        /// </summary>
        public async Task<IList<User>> GetRequestorsByTicketId(string id)
        {
            return await CallApiAsync(async () =>
            {
                return await ApiService.GetRequestorsByTicketId(id);
            });
        }

        public async Task<bool> ChangeRequestor(string ticketId, string requestorId)
        {
            // The API result is discarded and true is returned whenever the call and the refresh
            // finish without throwing.
            await CallApiAsync(async () =>
            {
                return await ApiService.ChangeRequestor(ticketId, requestorId);
            });

            await SynchronizeMainDataAsync(ticketId);
            return true;
        }

        public async Task<IList<User>> GetPossibleFollowers(string id)
        {
            return await CallApiAsync(async () =>
            {
                return await ApiService.GetPossibleFollowers(id);
            });
        }

        public async Task<IList<User>> GetPossibleAgents(string id, string supportGroupId)
        {
            return await CallApiAsync(async () =>
            {
                return await ApiService.GetPossibleAgents(id, supportGroupId);
            });
        }

        public async Task AddTimeLog(string id, int time)
        {
            // The time log is written, then the ticket's full history is fetched and stored, since
            // that history is what the main-data refresh copies forward.
            await SynchronizeAsync(async () =>
            {
                await ApiService.UpdateTimeLog(id, time);

                return await ApiService.GetHistory(id);
            }, async (model) =>
            {
                var ticket = await DataService.Get(id);
                ticket.History = model;
                return await DataService.Insert(ticket);
            }, logMessage: nameof(AddTimeLog));

            await SynchronizeMainDataAsync(id);
        }

        public async Task<bool> ChangePriority(string id, string priorityId)
        {
            await CallApiAsync(async () =>
            {
                return await ApiService.ChangePriority(id, priorityId);
            });

            await SynchronizeMainDataAsync(id);
            return true;
        }

        public async Task<bool> ChangeSupportGroup(string ticketId, string supportGroupId)
        {
            // As with Resolve, Reopen and ChangeAgent, the whole filtered list is resynchronised
            // after this change. ChangePriority, Resume and Wait refresh only this ticket.
            await CallApiAsync(async () =>
            {
                return await ApiService.ChangeSupportGroup(ticketId, supportGroupId);
            });
            await SynchronizeMainDataAsync(ticketId);
            await SynchronizeAll();

            return true;
        }

        public async Task<bool> Resolve(string id)
        {
            await CallApiAsync(async () =>
            {
                return await ApiService.Resolve(id);
            });

            await SynchronizeMainDataAsync(id);
            await SynchronizeAll();
            return true;
        }

        public async Task<bool> Reopen(string id)
        {
            await CallApiAsync(async () =>
            {
                return await ApiService.Reopen(id);
            });

            await SynchronizeMainDataAsync(id);
            await SynchronizeAll();
            return true;
        }

        public async Task<bool> ChangeAgent(string id, string agentId)
        {
            await CallApiAsync(async () =>
            {
                return await ApiService.ChangeAgent(id, agentId);
            });

            await SynchronizeMainDataAsync(id);
            await SynchronizeAll();
            return true;
        }

        public async Task<bool> Resume(string id)
        {
            await CallApiAsync(async () =>
            {
                return await ApiService.Resume(id);
            });

            await SynchronizeMainDataAsync(id);
            return true;
        }

        public async Task<bool> Wait(string id)
        {
            await CallApiAsync(async () =>
            {
                return await ApiService.Wait(id);
            });

            await SynchronizeMainDataAsync(id);
            return true;
        }

        public async Task<long> CreateNewTicket(TicketTemplate ticket)
        {
            // Returns the API's new ticket id; nothing is written locally, so the ticket appears
            // only after a later synchronisation.
            return await CallApiAsync(async () =>
            {
                return await ApiService.Create(ticket);
            });
        }

        public async Task<NewTicketSupportData> GetNewTicketSupportData()
        {
            return await CallApiAsync(async () =>
            {
                return await ApiService.GetNewTicketSupportData();
            });
        }

        public async Task<IList<User>> GetNewTicketRequestersByLocationId(string locationId, string searchName = "")
        {
            return await CallApiAsync(async () =>
            {
                return await ApiService.GetNewTicketRequestersByLocationId(locationId, searchName);
            });
        }

        public async Task<IList<SupportGroupCategory>> GetCategoriesForSupportGroup(string supportGroupId)
        {
            return await CallApiAsync(async () =>
            {
                return await ApiService.GetCategoriesForSupportGroup(supportGroupId);
            });
        }

        public async Task<IList<SupportGroup>> GetSupportGroupsByLevel(string levelId)
        {
            return await CallApiAsync(async () =>
            {
                return await ApiService.GetSupportGroupsByLevel(levelId);
            });
        }

        /// <summary>
        /// Fetches the ticket's main data from the API and copies the detail fields from the stored
        /// record into it before inserting. The local record must already exist, or reading
        /// ticketData fails. Callers that change followers or history store those first, so the
        /// copied values are current.
        /// </summary>
        private async Task<Ticket> SynchronizeMainDataAsync(string id)
        {
            return await SynchronizeAsync(async () =>
            {
                return await ApiService.Get(id);
            }, async (model) =>
            {
                var ticketData = await DataService.Get(id);
                model.All = ticketData.All;
                model.TicketRanges = ticketData.TicketRanges;
                model.TicketGroups = ticketData.TicketGroups;
                model.SupportGroups = ticketData.SupportGroups;
                model.CustomFields = ticketData.CustomFields;
                model.CustomFormGuid = ticketData.CustomFormGuid;
                model.History = ticketData.History;
                model.Merged = ticketData.Merged;

                model.Comments = ticketData.Comments;
                model.Attachments = ticketData.Attachments;
                model.Followers = ticketData.Followers;

                return await DataService.Insert(model);
            }, logMessage: nameof(SynchronizeMainDataAsync));
        }
    }
}
