/*
 * Creates or updates a quick walk as a deferred action. The local store is written with the new
 * state, and undo writes the old state back. The server step pushes the walk, re-fetches it, maps
 * a local id to the server id, and stores the server copy with its tasks. Merging resolves each
 * field the same way: if the server still holds the old value, the local new value wins; otherwise
 * the server value is copied into both local states. Reference bookkeeping adds the action id to
 * the stored walk's DeferredActionIds and later removes it.
 */
using System.Linq;
using System.Threading.Tasks;
using Splat;
using ZennoVex.Extensions;
using ZennoVex.Helpers;
using ZennoVex.Resources;
using ZennoVex.Services.Api.Services.QuickWalks;
using ZennoVex.Services.App.Models.DeferredActions;
using ZennoVex.Services.App.Models.QuickWalks;
using ZennoVex.Services.App.Models.Tasks;
using ZennoVex.Services.App.Services;
using ZennoVex.Services.App.Services.QuickWalks;
using ZennoVex.Services.App.Validators;
using ZennoVex.Services.App.Validators.QuickWalks;

namespace ZennoVex.Services.App.Strategies.QuickWalks
{
    public class QuickWalkCreationStrategy : MergableDeferredActionStrategy<QuickWalk, QuickWalk, QuickWalkCreationErrors>
    {
        #region Fields

        /// <summary>
        /// Both services are resolved from Splat's locator on every access rather than held in a
        /// field.
        /// </summary>
        private IQuickWalkService QuickWalkService => Locator.Current.GetService<IQuickWalkService>();
        private IQuickWalkApiService QuickWalkApiService => Locator.Current.GetService<IQuickWalkApiService>();

        #endregion

        #region Properties

        protected override IDeferrableService<QuickWalk> DeferrableService => QuickWalkService;
        protected override IValidator<QuickWalk, QuickWalkCreationErrors> Validator => Locator.Current.GetService<IValidator<QuickWalk, QuickWalkCreationErrors>>();

        #endregion

        #region Construtors

        public QuickWalkCreationStrategy(DeferredActionType deferredActionType) : base(deferredActionType)
        {
        }

        #endregion
        #region MergableDeferredActionStrategy

        protected override string BuildDeferredActionTitle(DeferredAction<QuickWalk> action) =>
            StringHelper.Format(AppStrings.DeferredQuickWalkActionNamePattern, action.NewState.Title);

        protected override string GetErrorMessagePattern(DeferredAction<QuickWalk> action) => AppStrings.WasNotCreatedBecausePattern;

        protected override async Task PerformLocalAction(DeferredAction<QuickWalk> action) =>
            await QuickWalkService.CreateOrUpdateLocal(action.NewState, false);

        protected override async Task UndoLocalAction(DeferredAction<QuickWalk> action) =>
            await QuickWalkService.CreateOrUpdateLocal(action.OldState, false);

        protected override async Task PerformServerAction(DeferredAction<QuickWalk> action, OnApiStateChangedDelegate apiStateChangedDelegate)
        {
            // Tasks in the old state but missing from the new state are appended back, so the
            // remote write still carries them. Whether a task counts as present depends on the
            // QuickTask type's equality.
            foreach (var task in action.OldState.QuickTasks)
            {
                if (!action.NewState.QuickTasks.Contains(task))
                {
                    action.NewState.QuickTasks.Add(task);
                }
            }
            // Sorting by CreatedAt puts the re-added tasks, which were appended at the end, back
            // in creation order.
            action.NewState.QuickTasks = action.NewState.QuickTasks.OrderBy(x => x.CreatedAt).ToList();
            var newId = await QuickWalkService.CreateOrUpdateRemote(action.NewState, apiStateChangedDelegate);
            // When the remote call returns no id but the walk's own id is numeric, that id is used
            // for the re-fetch. For example, Id "42" gives newId "42", while a non-numeric local
            // id leaves newId null and skips synchronisation.
            if (newId == null && int.TryParse(action.NewState.Id, out var newestId))
            {
                newId = newestId.ToString();
            }
            if (!string.IsNullOrEmpty(newId))
            {
                var serverQuickWalk = await QuickWalkService.Synchronize(newId, false);
                if (serverQuickWalk != null)
                {
                    // An id that does not parse as a long is swapped for the server id through
                    // SyncId, and then on the new state, before the walk and its tasks are stored.
                    if (action.NewState.Id.ToNullableLong() == null)
                    {
                        await QuickWalkService.SyncId(action.NewState.Id, serverQuickWalk);
                        action.NewState.Id = serverQuickWalk.Id;
                    }
                    await QuickWalkService.UpdateQuickWalkWithTasks(serverQuickWalk, true);
                }
            }
        }

        /// <summary>
        /// The title follows the merge rule. With old "A", new "B" and server "A", the server copy
        /// becomes "B". With server "C", old and new both become "C". With no old state,
        /// OldState?.Title is null, so only a null server title counts as unchanged.
        /// </summary>
        protected override Task MergeServerState(DeferredAction<QuickWalk> action, QuickWalk serverState)
        {
            if(serverState == null || action.NewState == null)
            {
                return Task.CompletedTask;
            }
            if (action.OldState?.Title == serverState.Title)
            {
                serverState.Title = action.NewState.Title;
            }
            else
            {
                if(action.OldState != null)
                {
                    action.OldState.Title = serverState.Title;
                }
                action.NewState.Title = serverState.Title;
            }
            // A server task that the old state knew but the new state lacks is removed from the
            // server copy, so the local deletion wins; i-- keeps the index on the element that
            // moved into the gap. Server tasks unknown to the old state are left untouched.
            if (action.NewState.QuickTasks?.Count > 0)
            {
                if (serverState.QuickTasks?.Count > 0)
                {
                    for (var i = 0; i < serverState.QuickTasks.Count; i++)
                    {
                        var serverTask = serverState.QuickTasks[i];
                        var oldTask = action.OldState?.QuickTasks?.FirstOrDefault(x => x.Id == serverTask.Id);
                        var newTask = action.NewState.QuickTasks.FirstOrDefault(x => x.Id == serverTask.Id);
                        if(oldTask != null && newTask == null)
                        {
                            serverState.QuickTasks.Remove(serverTask);
                            i--;
                        }
                        else if (oldTask != null)
                        {
                            MergeTask(serverTask, oldTask, newTask);
                        }
                    }
                }
            }
            return Task.CompletedTask;
        }

        /// <summary>
        /// Applies the field rule to one task. If any of the three tasks is null, it returns
        /// without changing anything.
        /// </summary>
        private void MergeTask(QuickTask serverTask, QuickTask oldTask, QuickTask newTask)
        {
            if(serverTask == null || oldTask == null || newTask == null)
            {
                return;
            }
            if (oldTask.Title == serverTask.Title)
            {
                serverTask.Title = newTask.Title;
            }
            else
            {
                oldTask.Title = serverTask.Title;
                newTask.Title = serverTask.Title;
            }
            if (oldTask.DueDate == serverTask.DueDate)
            {
                serverTask.DueDate = newTask.DueDate;
            }
            else
            {
                oldTask.DueDate = serverTask.DueDate;
                newTask.DueDate = serverTask.DueDate;
            }
            if (oldTask.Description == serverTask.Description)
            {
                serverTask.Description = newTask.Description;
            }
            else
            {
                oldTask.Description = serverTask.Description;
                newTask.Description = serverTask.Description;
            }
            if (oldTask.Priority == serverTask.Priority)
            {
                serverTask.Priority = newTask.Priority;
            }
            else
            {
                oldTask.Priority = serverTask.Priority;
                newTask.Priority = serverTask.Priority;
            }
            // Role and user are merged as a pair. If both still match the old state, the
            // local pair wins as a whole; when either differs the server pair overwrites.
            if(Equals(oldTask.AssignedRole, serverTask.AssignedRole) && Equals(oldTask.AssignedUser, serverTask.AssignedUser))
            {
                serverTask.AssignedRole = newTask.AssignedRole;
                serverTask.AssignedUser = newTask.AssignedUser;
            }
            else
            {
                oldTask.AssignedRole = serverTask.AssignedRole;
                newTask.AssignedRole = serverTask.AssignedRole;

                oldTask.AssignedUser = serverTask.AssignedUser;
                newTask.AssignedUser = serverTask.AssignedUser;
            }
        }

        protected override async Task AddDeferredActionReferences(DeferredAction<QuickWalk> action)
        {
            // The reference is recorded only when the old state's id parses as a long. The stored
            // walk's list gains the action id, duplicates are dropped, the list is shared with the
            // new state, and then it is saved.
            if (action.OldState.Id.ToNullableLong().HasValue)
            {
                var quickWalk = await QuickWalkService.Get(action.NewState.Id);
                if(quickWalk != null)
                {
                    quickWalk.DeferredActionIds.Add(action.Id);
                    quickWalk.DeferredActionIds = quickWalk.DeferredActionIds.Distinct().ToList();
                    action.NewState.DeferredActionIds = quickWalk.DeferredActionIds;
                    await QuickWalkService.Insert(quickWalk);
                }
            }
        }

        protected override async Task Finalize(DeferredAction<QuickWalk> action)
        {
            var quickWalk = await QuickWalkService.Get(action.NewState.Id);
            // Remove returns false when the id was not listed, and in that case nothing is written
            // back.
            if (quickWalk != null && quickWalk.DeferredActionIds.Remove(action.Id))
            {
                quickWalk.DeferredActionIds = quickWalk.DeferredActionIds.Distinct().ToList();
                action.NewState.DeferredActionIds = quickWalk.DeferredActionIds;
                await QuickWalkService.Insert(quickWalk);
            }
        }

        #endregion
    }
}
