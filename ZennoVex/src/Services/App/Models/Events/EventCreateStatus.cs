/*
 * States for creating an event: Draft is 1 and Active is 4, with no members between them.
 */
namespace ZennoVex.Services.App.Models.Events
{
	public enum EventCreateStatus
	{
		Draft = 1,
		Active = 4
	}
}
