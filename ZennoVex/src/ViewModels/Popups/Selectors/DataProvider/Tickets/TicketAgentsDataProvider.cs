/*
 * Supplies candidate agents for a ticket to a selector that filters in memory. LoadAgentsData asks
 * the ticket service for possible agents by ticket id and support group id and maps them to
 * UserVm, falling back to an empty list. AgentsForTickets is the loader delegate. When
 * assign-to-me was requested, a current user and group id were given, and that user belongs to the
 * group, it moves the user's entry to the top under the assign-to-me label.
 */
using AutoMapper;
using System.Collections.Generic;
using System.Threading.Tasks;
using Splat;
using ZennoVex.Extensions;
using ZennoVex.Models.Common;
using ZennoVex.Resources;
using ZennoVex.Services.App.Models.Tickets;
using ZennoVex.Services.App.Models.UserProfile;
using ZennoVex.Services.App.Services.Common;
using ZennoVex.Services.App.Services.Tickets;
using ZennoVex.Services.Mappers;
using ZennoVex.ViewModels.Popups.Selectors.Models;

namespace ZennoVex.ViewModels.Popups.Selectors.DataProvider.Tickets
{
    public class TicketAgentsDataProvider : LocalSearchDataProvider
    {
        private readonly string _ticketId;
        /// <summary>
        /// Enables the assign-to-me reordering, which only happens together with a current user and
        /// a support group id.
        /// </summary>
        private readonly bool _needAssignToMe;
        private readonly string _ticketSupportGroupsId;
        private readonly UserProfile _currentUser;

        public TicketAgentsDataProvider(string id = null, string ticketSupportGroupsId = null, bool needAssignToMe = false, UserProfile currentUser = null)
        {
            _ticketId = id;
            _ticketSupportGroupsId = ticketSupportGroupsId;
            _needAssignToMe = needAssignToMe;
            _currentUser = currentUser;
        }

        protected IMapper Mapper => Locator.Current.GetService<IViewModelMapper>();

        public override LoadData LoadDataDelegate => AgentsForTickets;

        public override INameDataVm DefaultValue => null;

        public async Task<IList<UserVm>> LoadAgentsData()
        {
                var _ticketService = Locator.Current.GetService<ITicketService>();
                var foundedAgents = await _ticketService.GetPossibleAgents(_ticketId, _ticketSupportGroupsId);

                // A null service result becomes an empty list, so AgentsForTickets can iterate and
                // edit it without a null check.
                return foundedAgents != null ? Mapper.Map<IList<ZennoVex.Services.App.Models.Common.User>, IList<UserVm>>(foundedAgents) : new List<UserVm>();
        }

        private async Task<IEnumerable<INameDataVm>> AgentsForTickets(params object[] apiCallParams)
        {
            var resultCollection = await LoadAgentsData();

            if (_needAssignToMe && _currentUser != null && _ticketSupportGroupsId != null)
            {
                foreach (var group in _currentUser.SupportGroups)
                {
                    if (group.Id.Equals(_ticketSupportGroupsId))
                    {
                        foreach (var foundedAgent in resultCollection)
                        {
                            // Agent ids are turned into strings to compare them with the profile
                            // id.
                            if (_currentUser.Id.Equals(foundedAgent.Id.ToString()))
                            {
                                // The relabelled entry comes from Copy(). It goes to index 0 only
                                // if removing the original succeeded. Example: [A, Me, B] becomes
                                // [assign-to-me, A, B].
                                var currentUserAgent = foundedAgent.Copy();
                                currentUserAgent.Name = AppStrings.AssignToMe;
                                if (resultCollection.Remove(foundedAgent))
                                {
                                    resultCollection.Insert(0, currentUserAgent);
                                }
                                // Returning right after editing the list ends both loops. This
                                // stops after the first matching group and avoids enumerating a
                                // list that was just modified.
                                return resultCollection;
                            }
                        }
                    }
                }
            }
            return resultCollection;
        }
    }
}
