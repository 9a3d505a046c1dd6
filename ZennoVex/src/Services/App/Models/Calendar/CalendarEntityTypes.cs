/*
 * Lists the kinds of calendar entity. The values start at 1, so 0 has no name.
 */
namespace ZennoVex.Services.App.Models.Calendar
{
	public enum CalendarEntityTypes
	{
		Task = 1,

		Event = 2,

		StoreVisit = 3
	}
}
