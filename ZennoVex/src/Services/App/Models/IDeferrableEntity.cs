using System.Collections.Generic;

namespace ZennoVex.Services.App.Models
{
	/// <summary>
	/// An entity that can be local and carry deferred action ids. DeferredActionsCount is exposed
	/// read-only, separately from the settable list.
	/// </summary>
	public interface IDeferrableEntity : IEntity
	{
		bool IsLocal { get; set; }

		IList<string> DeferredActionIds { get; set; }

		int DeferredActionsCount { get; }
	}
}
