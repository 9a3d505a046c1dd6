/*
 * Custom form kinds with power-of-two values 1 to 8, plus None at 0 and TicketHistory at -1.
 */
using System.ComponentModel;
using ZennoVex.Extensions;

namespace ZennoVex.Models.CustomForms
{
	[DefaultValue(None)]
	public enum CustomFormType
	{
		None = 0,

		[Description("MobileNotAnsweredAllRequiredQuestionsForTicket")]
		HelpTicket = 1,
		
		External = 2,

		[Description("MobileNotAnsweredAllRequiredQuestions")]
		Tasks = 4,

		StoreVisit = 8,

		TicketHistory = -1
	}
}
