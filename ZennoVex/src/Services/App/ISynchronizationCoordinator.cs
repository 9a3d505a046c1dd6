/*
 * Lets callers start synchronization with a service, optionally naming a target, and pause or
 * resume it. The target defaults to null.
 */
using ZennoVex.Services.App.Services;

namespace ZennoVex.Services.App
{
	public enum SynchronizationTarget
	{
		FollowUpTasks,
		QuickWalkTasks
	}

	public interface ISynchronizationCoordinator
	{
		void StartSynchronization(ISynchronizationService service, SynchronizationTarget? target = null);

		void Pause();

		void Resume();
	}
}
