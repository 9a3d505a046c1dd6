namespace ZennoVex.Services.App.Models.Common
{
	/// <summary>
	/// Adds a settable display Name to the Id inherited from IEntity.
	/// </summary>
	public interface IAssignee : IEntity
	{
		string Name { get; set; }
	}
}
