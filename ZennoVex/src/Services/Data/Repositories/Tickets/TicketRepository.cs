/*
 * Builds a filtered, searched and sorted list of tickets, and fetches one ticket by unique GUID.
 * Every ticket is loaded into memory first, then filtered by group, range and support group. A
 * free-text search follows, then a sort chosen by the options, then an optional full-only filter.
 * A new list is returned each time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Realms;
using ZennoVex.Extensions;
using ZennoVex.Services.App.Models.Tickets;
using ZennoVex.Services.Data.Core;
using ZennoVex.Services.Data.Models.Tickets;

namespace ZennoVex.Services.Data.Repositories.Tickets
{
	internal class TicketRepository : Repository<TicketData>, ITicketRepository
	{
		public async Task<IList<TicketData>> GetAll(TicketsFilterOptions filterOptions, bool onlyFull = false)
		{
			var realmInstance = await GetRealmInstanceAsync();
			// ToList pulls every ticket into memory, so the list Contains checks run as plain
			// LINQ. With no support group set, 0 is matched, so only tickets whose SupportGroups
			// contain 0 pass.
			IEnumerable<TicketData> result = new RealmQueryBuilder<TicketData>()
				.Build(realmInstance)
				.ToList()
				.Where(x => x.TicketGroups.Contains((int)filterOptions.Group) &&
								x.TicketRanges.Contains((int)filterOptions.RangeStatus) &&
								x.SupportGroups.Contains(filterOptions.SupportGroup?.Id.ToInt() ?? 0));

			// A blank or whitespace term skips the search. Otherwise, a term such as "ab" matches
			// a name "LAB test" or an Id containing "AB", ignoring case.
			if (!string.IsNullOrWhiteSpace(filterOptions.SearchTerm))
			{
				result = result.Where(x =>
					(x.Name != null && x.Name.Contains(filterOptions.SearchTerm, StringComparison.CurrentCultureIgnoreCase)) ||
					(x.Id != null && x.Id.Contains(filterOptions.SearchTerm, StringComparison.CurrentCultureIgnoreCase)));
			}

			// A sort type without a case here leaves the filtered order unchanged.
			switch (filterOptions.SortType)
			{
				case TicketSortType.DueDate:
					result = filterOptions.IsDesc ? result.OrderByDescending(x => x.DueDate) : result.OrderBy(x => x.DueDate);
					break;
				case TicketSortType.Title:
					result = filterOptions.IsDesc ? result.OrderByDescending(x => x.Name) : result.OrderBy(x => x.Name);
					break;
				case TicketSortType.Status:
					result = filterOptions.IsDesc ? result.OrderByDescending(x => x.Status) : result.OrderBy(x => x.Status);
					break;
				case TicketSortType.Priority:
					result = filterOptions.IsDesc ? result.OrderByDescending(x => x.PriorityInt) : result.OrderBy(x => x.PriorityInt);
					break;
				case TicketSortType.LastAction:
					result = filterOptions.IsDesc ? result.OrderByDescending(x => x.LastActionDate) : result.OrderBy(x => x.LastActionDate);
					break;
			
			}

			if (onlyFull)
			{
				// Applied after sorting; Where keeps the order already set.
				result = result.Where(x => x.All == true);
			}

			return result.ToList();
		}

		public async Task<TicketData> GetByUniqueGuid(string uniqueGuid) =>
			await Get(x => x.UniqueGuid == uniqueGuid);
	}
}
