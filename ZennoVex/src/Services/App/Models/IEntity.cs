namespace ZennoVex.Services.App.Models
{
	/// <summary>
	/// The base contract for every entity above, which is a settable string Id.
	/// </summary>
	public interface IEntity
	{
		string Id { get; set; }
	}
}
