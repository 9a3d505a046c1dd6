using System.ComponentModel;

namespace ZennoVex.Services.App.Models.Common
{
	/// <summary>
	/// Lists what an attachment can belong to. None is 0, so both default(AttachmentType) and
	/// DefaultValue give None.
	/// </summary>
	[DefaultValue(AttachmentType.None)]
	public enum AttachmentType
	{
		None = 0,

		CorporateTask = 1,

		DistributedTask = 2,

		DistributedTaskComment = 3,

		StoreVisitComment = 4,

		CustomFormQuestion = 5,

		KnowledgeBaseArticle = 6,

		CustomFormResponse = 7,

		RecurringTask = 8,

		Ticket = 9,

		Event = 10
	}
}
