/*
 * Realm-persisted state for a subtasks deferred action: the subtask objects themselves, a JSON
 * display string, and the same local flag and deferred-action bookkeeping as the other state
 * records.
 */
using System.Collections.Generic;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Realms;
using ZennoVex.Services.Data.Models.Tasks;

namespace ZennoVex.Services.Data.Models.DeferredActions.States
{
    public class SubtasksActionStateData : RealmObject, IDeferrableData, IData
    {
        #region Properties

        [PrimaryKey]
        public string Id { get; set; }

        public IList<SubtaskData> Subtasks { get; }

        public string DisplayInfoJson { get; set; }

        public bool IsLocal { get; set; }

        public IList<string> DeferredActionIds { get; }

        public int DeferredActionsCount { get; set; }

        #endregion
    }
}
