namespace ZennoVex.Services.App.Models.Common
{
	/// <summary>
	/// An entity that owns attachments. UniqueGuid and Title are read-only, and ContainerEntityId
	/// can be set.
	/// </summary>
	public interface IAttachmentsOwner : IEntity
	{
		string UniqueGuid { get; }

		string Title { get; }

		string ContainerEntityId { get; set; }
	}
}
