/*
 * The values are implicit, from None = 0 to News = 6, so reordering the members changes their
 * numbers.
 */
namespace ZennoVex.Services.App.Models.Common
{
	public enum CommentType
	{
		None,

		StoreVisit,

		KnowledgeBase,

		DistributedTask,

		QuickTask,

		Ticket,

		News,
	}
}
