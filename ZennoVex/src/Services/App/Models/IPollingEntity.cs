namespace ZennoVex.Services.App.Models
{
	/// <summary>
	/// Reports a polled operation's state through completed and failed flags and a percentage. It
	/// does not extend IEntity.
	/// </summary>
	public interface IPollingEntity
	{
		bool IsCompleted { get; set; }

		bool IsFailed { get; set; }

		double PercentCompleted { get; set; }
	}
}
