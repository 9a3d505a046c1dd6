/*
 * Date-range choices for filtering news, numbered in order from All (0) to LastYear (4).
 */
namespace ZennoVex.Services.App.Models.News
{
	public enum NewsFilterDateRange
	{
		All = 0,
		Last7Days = 1,
		Last30Days = 2,
		Last90Days = 3,
		LastYear = 4
	}
}
