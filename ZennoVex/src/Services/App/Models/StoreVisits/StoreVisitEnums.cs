/*
 * Store-visit enumerations: the visit status, the windows for filtering by scheduled date, and
 * whether a conductor or an assignee is a user or a role.
 */
using System.ComponentModel;

namespace ZennoVex.Services.App.Models.StoreVisits
{
	[DefaultValue(StoreVisitStatus.None)]
	public enum StoreVisitStatus
	{
		None = 0,
		Scheduled = 1,
		InProgress = 2,
		Completed = 4
	}

	public enum ScheduledDateFilter
	{
		All = 0,
		Last12Months = 1,
		Last6Month = 2,
		Last30Days = 3,
		Last7Days = 4,
		Next7Days = 5,
		Next30Days = 6
	}

	public enum ConductorTypes
	{
		/// <summary>
		/// Unlike AssigneeType, ConductorTypes puts None at -1, which leaves User as the zero value
		/// and therefore the default.
		/// </summary>
		None = -1,
		User = 0,
		Role = 1,
	}

	public enum AssigneeType
	{
		User = 0,
		Role = 1,
	}
}
