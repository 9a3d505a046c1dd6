/*
 * Persists the subtasks state of a deferred action, tagging each subtask Id with the stored
 * state's Id on write. When reading, it passes each tag through GetSplitId with the same '#'
 * separator.
 */
using Syncfusion.DataSource.Extensions;
using ZennoVex.Services.App.Models.DeferredActions.CustomStates;
using ZennoVex.Services.App.Models.Tasks;
using ZennoVex.Services.Data.DataSet;
using ZennoVex.Services.Data.Models.DeferredActions.States;
using ZennoVex.Services.Data.Models.Tasks;
using ZennoVex.Services.Data.Repositories.DeferredActions.States;
using ZennoVex.Extensions;

namespace ZennoVex.Services.Data.Services.DeferredActions.States
{
    internal class SubtasksActionStateDataService : DeferrableDataService<SubtasksActionState, SubtasksActionStateData>, ISubtasksActionStateDataService
    {
        public SubtasksActionStateDataService(ISubtasksActionStateRepository repository) : base(repository)
        {}

        protected override void WrapId(SubtasksActionState entity, string actionId, SubtasksActionStateData data)
        {
            base.WrapId(entity, actionId, data);
            // Runs after base.WrapId so the suffix uses the data Id the base step left; subtask
            // "t3" in state "s7" is stored as "t3#s7".
            data.Subtasks.ForEach(subtask => subtask.Id = subtask.Id + '#' + data.Id);
        }

        protected override void RestoreId(SubtasksActionState entity)
        {
            base.RestoreId(entity);
            // The null check on entity skips the subtask pass when there is no entity, but
            // Subtasks itself must be non-null when entity is present.
            entity?.Subtasks.ForEach(subtask => subtask.Id = subtask.Id.GetSplitId('#'));
        }
    }
}
