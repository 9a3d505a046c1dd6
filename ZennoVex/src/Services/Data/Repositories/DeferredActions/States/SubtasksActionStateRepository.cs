/*
 * Deferrable repository for subtask action state records, adding no members of its own.
 */
using ZennoVex.Services.Data.Models.DeferredActions.States;

namespace ZennoVex.Services.Data.Repositories.DeferredActions.States
{
    internal class SubtasksActionStateRepository : DeferrableRepository<SubtasksActionStateData>, ISubtasksActionStateRepository
    {
    }
}
