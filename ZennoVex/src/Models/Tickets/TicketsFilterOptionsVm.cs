/*
 * Holds the ticket list's filter and sort choices. The selected Group drives both its display
 * name, through GetTicketGroupName, and which range statuses GetRangeStatuses offers;
 * SetTicketGroupName maps a display name back to a group and marks the options modified when the
 * group really changes.
 */
using System.Collections.Generic;
using ZennoVex.Models.Common;
using ZennoVex.Resources;
using ZennoVex.Services.App.Models.Tickets;

namespace ZennoVex.Models.Tickets
{
    public class TicketsFilterOptionsVm : BaseVm
    {
        private TicketGroup _group = TicketGroup.MySupportGroups;

        public TicketGroup Group
        {
            get => _group;
            set
            {
                _group = value;
                OnPropertyChanged(nameof(Group));
                // TicketGroupName is derived from Group, so it is announced along with it.
                OnPropertyChanged(nameof(TicketGroupName));
            }
        }

        /// <summary>
        /// AllOpen appears in every group's range list, so this default stays valid after a group
        /// change.
        /// </summary>
        public TicketRangeStatusVm RangeStatus { get; set; } = TicketRangeStatusVm.AllOpen;
        public string SearchTerm { get; set; }
        /// <summary>
        /// In the code shown, IsModified is set to true only by SetTicketGroupName and is never
        /// reset here.
        /// </summary>
        public bool IsModified { get; set; }
        public LocationVm Location { get; set; }
        public SupportGroupVm SupportGroup { get; set; }
        public string TicketGroupName => GetTicketGroupName(Group);
        public TicketSortTypeVm SortType { get; set; }
        public bool IsDesc { get; set; }
        public bool IsIncludeReportingLocations { get; set; } = true;

        public string GetTicketGroupName(TicketGroup group)
        {
            // None and any unlisted value fall through to the loading text.
            return group switch
            {
                TicketGroup.MySupportGroups => AppStrings.MySupportGroups,
                TicketGroup.MyRequestedTickets => AppStrings.MyRequestedTickets,
                TicketGroup.MyLocationTickets => AppStrings.MyLocationsTickets,
                TicketGroup.AllSupportGroups => AppStrings.AllSupportGroups,
                _ => AppStrings.LoadingData,
            };
        }

        /// <summary>
        /// Reverse of GetTicketGroupName, using exact case-sensitive string equality against the
        /// same AppStrings values; e.g. passing AppStrings.AllSupportGroups while Group is
        /// MySupportGroups sets Group, which raises its notifications, and sets IsModified.
        /// </summary>
        public void SetTicketGroupName(string ticketGroup)
        {
            var group = TicketGroup.None;

            if (ticketGroup == AppStrings.MySupportGroups)
            {
                group = TicketGroup.MySupportGroups;
            }
            else if (ticketGroup == AppStrings.MyRequestedTickets)
            {
                group = TicketGroup.MyRequestedTickets;
            }
            else if (ticketGroup == AppStrings.MyLocationsTickets)
            {
                group = TicketGroup.MyLocationTickets;
            }
            else if (ticketGroup == AppStrings.AllSupportGroups)
            {
                group = TicketGroup.AllSupportGroups;
            }

            // An unknown name leaves group at None, and picking the current group changes nothing,
            // so IsModified is not set in either case.
            if (group != TicketGroup.None && group != Group)
            {
                Group = group;
                IsModified = true;
            }
        }

        /// <summary>
        /// Builds a new list on each call, in display order, from the private field;
        /// MySupportGroups and AllSupportGroups get all seven statuses, the other two groups get
        /// subsets, and None gets an empty list.
        /// </summary>
        public List<TicketRangeStatusVm> GetRangeStatuses()
        {
            var statuses = new List<TicketRangeStatusVm>();

            switch (_group)
            {
                case TicketGroup.MySupportGroups:
                    statuses.Add(TicketRangeStatusVm.MyOpen);
                    statuses.Add(TicketRangeStatusVm.Unassigned);
                    statuses.Add(TicketRangeStatusVm.Overdue);
                    statuses.Add(TicketRangeStatusVm.AllOpen);
                    statuses.Add(TicketRangeStatusVm.Waiting);
                    statuses.Add(TicketRangeStatusVm.Resolved);
                    statuses.Add(TicketRangeStatusVm.Closed);
                    break;
                case TicketGroup.MyRequestedTickets:
                    statuses.Add(TicketRangeStatusVm.AllOpen);
                    statuses.Add(TicketRangeStatusVm.Resolved);
                    statuses.Add(TicketRangeStatusVm.Closed);
                    break;
                case TicketGroup.MyLocationTickets:
                    statuses.Add(TicketRangeStatusVm.AllOpen);
                    statuses.Add(TicketRangeStatusVm.Waiting);
                    statuses.Add(TicketRangeStatusVm.Resolved);
                    statuses.Add(TicketRangeStatusVm.Closed);
                    break;
                case TicketGroup.AllSupportGroups:
                    statuses.Add(TicketRangeStatusVm.MyOpen);
                    statuses.Add(TicketRangeStatusVm.Unassigned);
                    statuses.Add(TicketRangeStatusVm.Overdue);
                    statuses.Add(TicketRangeStatusVm.AllOpen);
                    statuses.Add(TicketRangeStatusVm.Waiting);
                    statuses.Add(TicketRangeStatusVm.Resolved);
                    statuses.Add(TicketRangeStatusVm.Closed);
                    break;
            }

            return statuses;
        }
    }
}
