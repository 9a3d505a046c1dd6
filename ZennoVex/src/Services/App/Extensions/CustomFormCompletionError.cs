/*
 * Lists the reasons a custom form cannot be completed. Each Description holds a text key that
 * differs from the member name.
 */
namespace ZennoVex.Services.App.Extensions
{
	public enum CustomFormCompletionError
	{
		[System.ComponentModel.Description("MobileYouMustAnswerAllQuestions")]
		AllQuestionsShouldBeAnswered,

		[System.ComponentModel.Description("MobilePleaseFinishAllRequiredQuestions")]
		AllRequiredQuestionsShouldBeAnswered
	}
}
