/*
 * Lists the calendar event kinds with explicit values. No member has the value 8, so casting 8
 * gives an unnamed value.
 */
namespace ZennoVex.Services.App.Models.Calendar
{
	public enum CalendarEventTypes
	{
		Task = 1,

		DistTaskUser = 2,

		DistTaskLocation = 3,

		DistTaskStoreVisit = 4,

		PredistTaskLocation = 5,

		PredistTaskUser = 6,

		Event = 7,

		PredistributedTask = 9,

		QuickTask = 10,

		QuickTaskDist = 11,

		QuickTaskCorp = 12,

		ValidationTask = 13,

		StoreVisitTask = 14,

		StoreVisit = 15,
	}
}
