/*
 * Storage kinds for support ticket attachments, numbered explicitly from 1, so the default value 0
 * matches no member.
 */
namespace ZennoVex.Services.Api.Models.UserProfiles
{
	public enum SupportTicketAttachmentType
	{
		ZennoVexOldStorage = 1 ,
		SELNERIOStorage = 2,
	}
}
