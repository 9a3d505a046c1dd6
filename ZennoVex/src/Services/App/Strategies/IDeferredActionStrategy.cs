/*
 * Declares the per-type steps of a deferred action's life cycle. It covers setup, validation,
 * local apply and undo, server calls, error and retry handling, merging and storing state
 * snapshots. Every step receives the BaseDeferredAction being processed.
 */
namespace ZennoVex.Services.App.Strategies
{
    using ZennoVex.Services.Api.Core;
    using ZennoVex.Services.App.Models.DeferredActions;
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;

    public interface IDeferredActionStrategy
    {
        Task Initialize(BaseDeferredAction action);

        Task OnCreated(BaseDeferredAction action);

        Task<bool> Validate(BaseDeferredAction action);

        Task<IList<string>> RelatedActionIds(BaseDeferredAction action);

        Task PerformLocalAction(BaseDeferredAction action);

        /// <summary>
        /// Returns the ApiState of the server call instead of throwing it, and HandleError takes
        /// the error details as an ApiErrorInfo.
        /// </summary>
        Task<ApiState> PerformServerAction(BaseDeferredAction action);

        Task<bool> HandleError(BaseDeferredAction action, ApiErrorInfo apiErrorInfo);

        Task UndoLocalAction(BaseDeferredAction action);

        /// <summary>
        /// Two Type values: one for the action and one for its stored state.
        /// </summary>
        Type GetActionType();

        Type GetStateType();

        Task<bool> OnRetriesCountExceeded(BaseDeferredAction action);

        string BuildDeferredActionTitle(BaseDeferredAction action);

        /// <summary>
        /// Combines two actions and returns a single BaseDeferredAction.
        /// </summary>
        Task<BaseDeferredAction> MergeActions(BaseDeferredAction oldAction, BaseDeferredAction newAction);

        /// <summary>
        /// SaveStates, FillStates and DeleteStates work on the states stored for an action.
        /// </summary>
        Task SaveStates(BaseDeferredAction action);

        Task FillStates(BaseDeferredAction action);

        Task DeleteStates(BaseDeferredAction action);

        void OnSuccess(BaseDeferredAction action);
    }
}
