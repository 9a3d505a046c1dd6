/*
 * Base for deferred-action strategies. Each public IDeferredActionStrategy member casts the
 * untyped BaseDeferredAction to DeferredAction<TState> with 'as' and forwards it to a typed
 * overload that subclasses override. The constructor builds a type-to-matcher mapping, adds a
 * matcher for the strategy's own action type, and registers every matcher in Splat's Locator under
 * that type's strategy id. Initialize and RelatedActionIds later resolve matchers by that id to
 * compute the action's own id and the ids of the actions it relates to. States are persisted
 * through DeferrableService under keys made of the action id plus "new" or "old". Errors are shown
 * as an alert while the action is Pending and as an error toast otherwise.
 */
using Acr.UserDialogs;
using Splat;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ZennoVex.Extensions;
using ZennoVex.Helpers;
using ZennoVex.Providers;
using ZennoVex.Resources;
using ZennoVex.Services.Api.Core;
using ZennoVex.Services.App.Extensions;
using ZennoVex.Services.App.Models;
using ZennoVex.Services.App.Models.DeferredActions;
using ZennoVex.Services.App.Services;
using ZennoVex.Services.App.Validators;
using ToastNotifier = ZennoVex.Providers.ToastNotifier;

namespace ZennoVex.Services.App.Strategies
{
    public abstract class DeferredActionStrategy<TState, TValidation, TEnum>
         : IDeferredActionStrategy
        where TState : class, IEntity
        where TValidation : class
    {
        #region Constants

        /// <summary>
        /// Suffix of the storage key for the pre-change state. For an action whose Id is 42 the key
        /// becomes "42/old".
        /// </summary>
        private const string OldPostfix = "old";

        /// <summary>
        /// Suffix of the storage key for the post-change state. For Id 42 the key becomes "42/new",
        /// which is the same key SaveStates, FillStates and DeleteStates all use.
        /// </summary>
        private const string NewPostfix = "new";

        #endregion Constants

        #region Properties

        protected abstract IValidator<TValidation, TEnum> Validator { get; }

        protected abstract IDeferrableService<TState> DeferrableService { get; }

        /// <summary>
        /// Keys of the mapping the constructor registered, which include the strategy's own action
        /// type. RelatedActionIds iterates them to look up matchers.
        /// </summary>
        private IEnumerable<DeferredActionType> RelatedActionTypes { get; }

        #endregion Properties

        #region Methods

        #region public

        #region IDeferredActionStrategy

        #region Overrided

        /// <summary>
        /// Like every forwarding member below, an action of another state type becomes null through
        /// the 'as' cast and reaches the typed overload as null.
        /// </summary>
        public async Task Initialize(BaseDeferredAction action)
        {
            await Initialize(action as DeferredAction<TState>);
        }

        public async Task OnCreated(BaseDeferredAction action)
        {
            await OnCreated(action as DeferredAction<TState>);
        }

        public virtual async Task<bool> Validate(BaseDeferredAction action)
        {
            return await Validate(action as DeferredAction<TState>);
        }

        public Task<IList<string>> RelatedActionIds(BaseDeferredAction action)
        {
            return RelatedActionIds(action as DeferredAction<TState>);
        }

        public virtual async Task PerformLocalAction(BaseDeferredAction action)
        {
            await PerformLocalAction(action as DeferredAction<TState>);
        }

        public virtual async Task UndoLocalAction(BaseDeferredAction action)
        {
            await UndoLocalAction(action as DeferredAction<TState>);
        }

        public Type GetActionType()
        {
            return typeof(DeferredAction<TState>);
        }

        public Type GetStateType()
        {
            return typeof(TState);
        }

        public async Task<bool> OnRetriesCountExceeded(BaseDeferredAction action)
        {
            return await OnRetriesCountExceeded(action as DeferredAction<TState>);
        }

        public string BuildDeferredActionTitle(BaseDeferredAction action)
        {
            return BuildDeferredActionTitle(action as DeferredAction<TState>);
        }

        public async Task<BaseDeferredAction> MergeActions(BaseDeferredAction oldAction, BaseDeferredAction newAction)
        {
            return await MergeActions(oldAction as DeferredAction<TState>, newAction as DeferredAction<TState>);
        }

        public Task SaveStates(BaseDeferredAction action)
        {
            return SaveStates(action as DeferredAction<TState>);
        }

        public Task FillStates(BaseDeferredAction action)
        {
            return FillStates(action as DeferredAction<TState>);
        }

        public Task DeleteStates(BaseDeferredAction action)
        {
            return DeleteStates(action as DeferredAction<TState>);
        }

        public void OnSuccess(BaseDeferredAction action)
        {
            OnSuccess(action as DeferredAction<TState>);
        }

        public async Task<bool> HandleError(BaseDeferredAction action, ApiErrorInfo apiErrorInfo)
        {
            return await HandleError(action as DeferredAction<TState>, apiErrorInfo);
        }

        #endregion Overrided

        #region NotOverrideable

        /// <summary>
        /// Collects the state that the implementation reports through the callback, and each report
        /// overwrites the previous one, so the last report wins. The callback returns false every
        /// time. If the implementation never invokes it, a fresh default ApiState is returned.
        /// </summary>
        public virtual async Task<ApiState> PerformServerAction(BaseDeferredAction action)
        {
            ApiState apiState = new ApiState();

            await PerformServerAction(action as DeferredAction<TState>, delegate (object sender, ApiState state)
            {
                apiState = state;
                return false;
            });

            return apiState;
        }

        #endregion NotOverrideable

        #endregion IDeferredActionStrategy

        #region DeferredActionStrategy

        #region NotOverrideable

        /// <summary>
        /// For each related type, resolves the matcher registered under that type's strategy id and
        /// asks it for ids based on NewState. A matcher that returns null contributes nothing. For
        /// example, one matcher returning two ids plus another returning null give a two-element
        /// list. With no related types the result is an empty list, never null.
        /// </summary>
        public async Task<IList<string>> RelatedActionIds(DeferredAction<TState> action)
        {
            var relatedActionIds = new List<string>();

            if (RelatedActionTypes != null)
            {
                foreach (var type in RelatedActionTypes)
                {
                    var matcher = Locator.Current.GetService<IDeferredActionTypeMatcher<TState>>(type.ToStrategyId());
                    var ids = await matcher.Match(action.NewState, type);

                    if (ids != null)
                    {
                        relatedActionIds.AddRange(ids);
                    }
                }
            }

            return relatedActionIds;
        }

        #endregion NotOverrideable

        #region Overrideable

        protected virtual Task<bool> HandleError(DeferredAction<TState> action, ApiErrorInfo apiErrorInfo)
        {
            return Task.FromResult(false);
        }

        protected virtual void OnSuccess(DeferredAction<TState> action)
        {
            Task.FromResult(false);
        }

        /// <summary>
        /// Sets ActionId to the first id from the matcher registered for the action's own type. A
        /// null or empty result leaves ActionId null, and a missing registration throws
        /// InvalidOperationException.
        /// </summary>
        protected virtual async Task Initialize(DeferredAction<TState> action)
        {
            var matcher = Locator.Current.GetService<IDeferredActionTypeMatcher<TState>>(action.Type.ToStrategyId());

            if (matcher == null)
            {
                throw new InvalidOperationException("Can't initialize action. There are no matcher registered for " +
                    $"provided handlerId: {action.Type.ToString()}");
            }

            action.ActionId = (await matcher.Match(action.NewState, action.Type))?.FirstOrDefault();
        }

        /// <summary>
        /// Private, so subclasses cannot replace it. It shows the generic unexpected-server-error
        /// text through the string overload and returns false.
        /// </summary>
        private Task<bool> OnRetriesCountExceeded(DeferredAction<TState> action)
        {
            ShowErrorMessage(action, AppStrings.UnexpectedServerError);
            return Task.FromResult(false);
        }

        /// <summary>
        /// Casts both states to TValidation. If neither cast succeeds, because both are null or of
        /// other types, it returns false without calling the Validator. Otherwise the validator's
        /// IsValid is returned, and a non-silent failure also shows its first error to the user.
        /// </summary>
        protected virtual async Task<bool> Validate(DeferredAction<TState> action)
        {
            var oldState = action.OldState as TValidation;
            var newState = action.NewState as TValidation;
            if (oldState != null || newState != null)
            {
                var validationResult = await Validator.Validate(oldState, newState);

                if (!validationResult.IsValid && !validationResult.IsSilent)
                {
                    ShowErrorMessage(action, validationResult.ValidationErrors.FirstOrDefault());
                }

                return validationResult.IsValid;
            }

            return false;
        }

        /// <summary>
        /// Keeps the newer action but gives it the older action's OldState. For example, A (s0 to
        /// s1) merged with B (s1 to s2) becomes one action from s0 to s2.
        /// </summary>
        protected virtual Task<DeferredAction<TState>> MergeActions(DeferredAction<TState> oldAction,
            DeferredAction<TState> newAction)
        {
            newAction.OldState = oldAction.OldState;

            return Task.FromResult(newAction);
        }

        protected virtual Task OnCreated(DeferredAction<TState> action)
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// Declared async void, so callers cannot await it and continue without waiting for the
        /// alert or toast.
        /// </summary>
        protected async void ShowErrorMessage(DeferredAction<TState> action, TEnum reason)
        {
            var errorMessage = BuildErrorMessage(action, reason);
            await DisplayError(action, errorMessage);
        }

        /// <summary>
        /// Reloads both states by their stored ids, using the same "{Id}/new" and "{Id}/old" keys
        /// that SaveStates writes. If the suffixes ever differed between these methods, stored
        /// states would not be found.
        /// </summary>
        protected virtual async Task FillStates(DeferredAction<TState> action)
        {
            action.NewState = await DeferrableService.GetDeferredActionState(action.NewStateId, $"{action.Id}/{NewPostfix}");
            action.OldState = await DeferrableService.GetDeferredActionState(action.OldStateId, $"{action.Id}/{OldPostfix}");
        }

        /// <summary>
        /// Writes only the states that are set, so a null NewState or OldState is simply not
        /// stored.
        /// </summary>
        protected virtual async Task SaveStates(DeferredAction<TState> action)
        {
            if (action.NewState != null)
            {
                await DeferrableService.InsertDeferredActionState(action.NewState, $"{action.Id}/{NewPostfix}");
            }

            if (action.OldState != null)
            {
                await DeferrableService.InsertDeferredActionState(action.OldState, $"{action.Id}/{OldPostfix}");
            }
        }

        /// <summary>
        /// Deletes only the states currently present on the action. A state that is null in memory
        /// is not deleted, even if one was stored under its key.
        /// </summary>
        protected virtual async Task DeleteStates(DeferredAction<TState> action)
        {
            if (action.NewState != null)
            {
                await DeferrableService.DeleteDeferredActionState(action.NewState, $"{action.Id}/{NewPostfix}");
            }

            if (action.OldState != null)
            {
                await DeferrableService.DeleteDeferredActionState(action.OldState, $"{action.Id}/{OldPostfix}");
            }
        }

        /// <summary>
        /// Takes text that is already localized and wraps it in the error pattern together with the
        /// action title before displaying it.
        /// </summary>
        protected virtual async void ShowErrorMessage(DeferredAction<TState> action, string reason)
        {
            var errorMessage = BuildErrorMessage(action, reason);

            await DisplayError(action, errorMessage);
        }

        protected abstract string BuildDeferredActionTitle(DeferredAction<TState> action);

        protected abstract Task PerformLocalAction(DeferredAction<TState> action);

        protected abstract Task UndoLocalAction(DeferredAction<TState> action);

        protected abstract Task PerformServerAction(DeferredAction<TState> action, OnApiStateChangedDelegate apiStateChangedDelegate);

        #endregion Overrideable

        #region private and internal

        /// <summary>
        /// Does nothing for a null message, which BuildErrorMessage returns when a reason has no
        /// text. For a Pending action it awaits a modal alert until the user dismisses it; any
        /// other status gets a non-blocking error toast instead.
        /// </summary>
        protected async Task DisplayError(DeferredAction<TState> action, string errorMessage)
        {
            if (errorMessage == null)
            {
                return;
            }

            if (action.Status == DeferredActionStatus.Pending)
            {
                await UserDialogs.Instance.AlertAsync(errorMessage, AppStrings.Error, AppStrings.OK);
            }
            else
            {
                StringHelper.ToToast(errorMessage, ToastNotifier.ToastType.Error);
            }
        }

        /// <summary>
        /// Returns null when the reason has no localized text. Reasons that IsShowOnlyReason
        /// accepts return the bare text, and all others are wrapped in the pattern with the action
        /// title.
        /// </summary>
        protected string BuildErrorMessage(DeferredAction<TState> action, TEnum reason)
        {
            var errorDescription = reason.ToMultilingualString();
            if (string.IsNullOrEmpty(errorDescription))
            {
                return null;
            }

            if (!ErrorDescriptionExtension.IsShowOnlyReason(reason))
            {
                return BuildErrorMessage(action, errorDescription);
            }

            return reason.ToMultilingualString();
        }

        protected string BuildErrorMessage(DeferredAction<TState> action, string reason)
        {
            // The pattern receives the action title as {0} and the reason as {1}.
            return string.Format(GetErrorMessagePattern(action), BuildDeferredActionTitle(action), reason);
        }

        /// <summary>
        /// An override must return a pattern that accepts the same two arguments, the title and the
        /// reason.
        /// </summary>
        protected virtual string GetErrorMessagePattern(DeferredAction<TState> action)
        {
            return AppStrings.WasNotPerformedBecausePattern;
        }

        #endregion private and internal

        #endregion DeferredActionStrategy

        #endregion public

        #endregion Methods

        #region Ctor and Dispose

        /// <summary>
        /// Gets the mapping from GetCurrentActionRelatesOnMapping and the own matcher from
        /// GetMatcher. When no matcher is found, it falls back to ObjectToActionMatcher for IEntity
        /// states and throws for anything else. The own type is then put into the mapping before
        /// the keys are captured, so RelatedActionTypes includes it.
        /// </summary>
        protected DeferredActionStrategy(DeferredActionType deferredActionType)
        {
            Dictionary<DeferredActionType, IDeferredActionTypeMatcher<TState>> dictionary =
                this.GetCurrentActionRelatesOnMapping<TState>();

            var matcher = this.GetMatcher<TState>();

            if (matcher == null)
            {
                if (typeof(IEntity).IsAssignableFrom(typeof(TState)))
                {
                    matcher = new ObjectToActionMatcher<TState>();
                }
                else
                {
                    throw new InvalidOperationException("All DeferredAction strategies with custom states should have Matcher attribute!!!");
                }
            }

            dictionary.Put(deferredActionType, matcher);

            RelatedActionTypes = dictionary.Keys.ToList();

            foreach (var pair in dictionary)
            {
                // The contract name is the type's strategy id, which is exactly what Initialize
                // and RelatedActionIds pass to GetService.
                Locator.CurrentMutable.RegisterConstant(pair.Value, pair.Key.ToStrategyId());
            }
        }

        #endregion Ctor and Dispose
    }
}
