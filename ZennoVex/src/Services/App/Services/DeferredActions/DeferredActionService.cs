/*
 * Keeps a persistent queue of deferred actions and runs them one at a time on a single background
 * event-loop thread. EnqueueDeferredAction<T> validates an action, stamps its request and expiry
 * times, stores it, applies its local effect and, when the action is immediate, starts a
 * processing pass. A pass is an observable from CreateActionObservable that takes the next stored
 * action, runs it through the strategy looked up from its type, and then either deletes it,
 * postpones it or records a retry. Each emitted value starts another pass on a new task, so the
 * queue drains until a pass finds nothing to run. The static Scheduler, the lock object and
 * _currentActionId are shared between the loop, StopQueue and the removal paths.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Net;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reactive.Threading.Tasks;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AppCenter.Crashes;
using Syncfusion.DataSource.Extensions;
using ZennoVex.Extensions;
using ZennoVex.Helpers;
using ZennoVex.Models.DeferredActions;
using ZennoVex.Models.DeferredActions.Common;
using ZennoVex.Providers;
using ZennoVex.Resources;
using ZennoVex.Services.Api.Core;
using ZennoVex.Services.App.Exceptions;
using ZennoVex.Services.App.Models;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Services.App.Models.DeferredActions;
using ZennoVex.Services.App.Models.DeferredActions.CustomStates;
using ZennoVex.Services.App.Models.QuickWalks;
using ZennoVex.Services.App.Services.App;
using ZennoVex.Services.App.Services.UserProfiles;
using ZennoVex.Services.App.Strategies;
using ZennoVex.Services.Data.Core;
using ZennoVex.Services.Data.DataSet;
using ZennoVex.Services.Data.Models.DeferredActions;
using ZennoVex.Services.Data.Services.DeferredActions;
using UserDialogs = Acr.UserDialogs.UserDialogs;
using Splat;
using ToastNotifier = ZennoVex.Providers.ToastNotifier;

namespace ZennoVex.Services.App.Services.DeferredActions
{
    /// <summary>
    /// Strategies are resolved from Splat's locator by the key that action.Type.ToStrategyId()
    /// returns. They do the validation, local, server, undo and error work for each action, while
    /// this class controls ordering, retries and storage.
    /// </summary>
    internal class DeferredActionService : SynchronizationService<BaseDeferredAction, DeferredActionData>,
        IDeferredActionService
    {
        #region Constants

        /// <summary>
        /// 60 × 60 × 24 × 5 = 432000 seconds. EnqueueDeferredAction&lt;T&gt; adds this to
        /// RequestDate to set ExpirationDate.
        /// </summary>
        public const int DefaultExpiresInSeconds = 60 * 60 * 24 * 5; // five days

        /// <summary>
        /// HandleError grants a plain retry only when RetriesCount &lt;= this value. At -1, that
        /// branch passes only for a negative retry count.
        /// </summary>
        private const int MaxRetriesCount = -1;

        /// <summary>
        /// In HandleError, an error that may use this limit is retried while RetriesCount &lt;= 11.
        /// That allows up to twelve retries, with the last delay being 2^12 = 4096 minutes.
        /// </summary>
        private const int MaxTransportErrorRetriesCount = 11;

        #endregion

        #region Fields

        /// <summary>
        /// This lock is static because Scheduler is static. Every read or replacement of Scheduler,
        /// and every observer notification that depends on it, happens under this lock.
        /// </summary>
        private static readonly object _eventLooperLocker = new object();
        /// <summary>
        /// Each processing pass increments this counter and decrements it in the observable's
        /// finally block. IsQueueInProcessing reports whether any pass is still outstanding.
        /// </summary>
        private volatile int _queuedActionsCounter;

        /// <summary>
        /// The scheduler is created lazily by InvalidateScheduler and set back to null by
        /// DisposeScheduler. While it is null, a finishing pass sends no OnNext or OnCompleted, so
        /// no follow-up pass starts.
        /// </summary>
        private static EventLoopScheduler Scheduler;

        /// <summary>
        /// Holds the id of the action being executed and is null between actions.
        /// RemoveFromQueue(BaseDeferredActionVm) refuses to remove this action, and Replace and
        /// CheckReplaceable pass it to the data service.
        /// </summary>
        private volatile string _currentActionId;


        /// <summary>
        /// Set by the EventLoopScheduler's thread factory. InvalidateScheduler compares the current
        /// thread with it to detect calls that are already on the loop.
        /// </summary>
        private Thread _eventLooperThread;

        /// <summary>
        /// StopQueue sets this flag and the scheduled disposal clears it. While it is set, a pass
        /// emits OnNext before it fetches its action.
        /// </summary>
        private bool _disposing;

        #endregion

        #region Properties

        public DataSetTemplate DeferredActionsByType => DataService.DeferredActionsByType;

        public DataSetTemplate DeferredActionsByTypeAndStatus => DataService.DeferredActionsByTypeAndStatus;

        private IDeferredActionDataService DataService => (IDeferredActionDataService) base.DataService;

        private IUserProfileService UserProfileService => Splat.Locator.Current.GetService<IUserProfileService>();

        #endregion

        #region Ctor

        public DeferredActionService(IDeferredActionDataService deferredActionDataService) : base(
            deferredActionDataService)
        {
            // Whenever connectivity changes, the handler may start a processing pass. This is how
            // a queue halted by a transport or no-internet error starts again.
            Xamarin.Essentials.Connectivity.ConnectivityChanged += Connectivity_ConnectivityChanged;
        }

        #endregion

        #region HandlersImplementations

        /// <summary>
        /// Returns the stored action, or null in three cases: validation fails, any step throws, or
        /// the steps after Initialize fail and RemoveFromQueue undoes the action.
        /// </summary>
        public async Task<DeferredAction<T>> EnqueueDeferredAction<T>(DeferredAction<T> action,
            long expiresInSeconds = DefaultExpiresInSeconds)
            where T : IEntity
        {
            DeferredAction<T> result = null;

            try
            {
                var deferredActionStrategy =
                    Splat.Locator.Current.GetService<IDeferredActionStrategy>(action.Type.ToStrategyId());

                if (await deferredActionStrategy.Validate(action))
                {
                    await deferredActionStrategy.Initialize(action);

                    try
                    {
                        // The expiry is counted from this UTC request time.
                        // CheckActionForExpiration later compares it with DateTime.UtcNow, for
                        // example a request at 10:00 UTC that expires five days later at 10:00
                        // UTC.
                        action.RequestDate = DateTime.SpecifyKind(DateTime.UtcNow, DateTimeKind.Utc);
                        action.ExpirationDate = DateTime.SpecifyKind(
                            action.RequestDate.AddSeconds(expiresInSeconds), DateTimeKind.Utc);

                        // A replaceable action goes through Replace, which passes _currentActionId
                        // along with it. Other actions are inserted as new entries.
                        if (action.Replaceable)
                        {
                            await UpdateDataAsync(Replace, action);
                        }
                        else
                        {
                            await UpdateDataAsync(DataService.Insert, action);
                        }

                        // The local change is applied only after the action is stored. If either
                        // this call or OnCreated throws, the catch below undoes the local change
                        // and deletes the stored action.
                        await deferredActionStrategy.PerformLocalAction(action);

                        await deferredActionStrategy.OnCreated(action);

                        if (action.Immediate)
                        {
                            // Only immediate actions trigger processing here. Other actions wait
                            // for the next pass, a connectivity change or an explicit call.
                            ProcessActionsQueue();
                        }

                        return action;
                    }
                    catch (Exception)
                    {
                        await RemoveFromQueue(deferredActionStrategy, action);
                    }
                }
            }
            catch (Exception exception)
            {
                exception.TrackError();
            }

            return result;
        }

        /// <summary>
        /// Returns at once without starting a pass when the user-data realm is unavailable.
        /// Otherwise the pass is started on a thread-pool task, so the caller never waits for queue
        /// work.
        /// </summary>
        public void ProcessActionsQueue(bool forced = false)
        {
            if (!RealmHelper.Instance.IsUserDataRealmAvailable)
                return;

            Task.Run(() => { EnqueueDeferredAction(forced); });
        }


        /// <summary>
        /// The task is wrapped so that its result is observed on the event loop, unless the caller
        /// is already on the loop thread.
        /// </summary>
        public async Task<T> EnqueueTask<T>(Task<T> task)
        {
            return await InvalidateScheduler(Observable.FromAsync(() => task));
        }

        public async Task<T> EnqueueTask<T>(Func<Task<T>> task)
        {
            return await InvalidateScheduler(Observable.FromAsync(task));
        }

        /// <summary>
        /// The delegate runs inside the observable's subscription, so with the loop scheduler it
        /// runs on the loop thread. An exception is tracked and then becomes the fault of the
        /// returned task.
        /// </summary>
        public Task<T> EnqueueAction<T>(Func<T> action)
        {
            return InvalidateScheduler(
                Observable.Create<T>(observer =>
                {
                    try
                    {
                        observer.OnNext(action.Invoke());

                        observer.OnCompleted();
                    }
                    catch (Exception exception)
                    {
                        exception.TrackError();

                        observer.OnError(exception);
                    }

                    return Task.CompletedTask;
                })).ToTask();
        }

        /// <summary>
        /// The counter is raised before the pass is subscribed. The pass itself lowers it in its
        /// finally block, so IsQueueInProcessing stays true from this call until the pass ends.
        /// </summary>
        public void EnqueueDeferredAction(bool forced = false)
        {
            _queuedActionsCounter++;
            // Every OnNext from a pass, sent after an action is handled, starts another pass with
            // forced left false. A pass that finds no runnable action only completes, which ends
            // the chain. Errors are swallowed here because the pass has already tracked them.
            InvalidateScheduler(CreateActionObservable(forced)).Subscribe(unit =>
            {
                Task.Run(() => { EnqueueDeferredAction(); });
            }, exception => { });
        }

        public bool IsQueueInProcessing()
        {
            return _queuedActionsCounter > 0;
        }

        /// <summary>
        /// Each id listed on the entity is looked up and merged. Ids whose action no longer exists
        /// in storage are removed from the entity's list.
        /// </summary>
        public async Task MergeServerData(IDeferrableEntity deferrableEntity)
        {
            for (var index = 0; index < deferrableEntity.DeferredActionIds.Count; index++)
            {
                // Get action from the queue (if it has already been deleted, proceed)
                var deferredAction = await DataService.Get(deferrableEntity.DeferredActionIds[index]);

                if (deferredAction != null)
                {
                    await PerformMerge(deferrableEntity, deferredAction);
                }
                else
                {
                    // The post-decrement cancels the loop's increment, so the element that moved
                    // into this slot is checked next. For example, ids [a, b, c] with a missing
                    // become [b, c], and the loop checks b at index 0.
                    deferrableEntity.DeferredActionIds.RemoveAt(index--);
                }
            }
        }

        /// <summary>
        /// Refuses to remove the action the queue is running. It shows an alert instead, because
        /// the running pass still writes, deletes or undoes that action when it finishes.
        /// </summary>
        public async Task RemoveFromQueue(BaseDeferredActionVm action)
        {
            if (action.Id == _currentActionId)
            {
                await UserDialogs.Instance.AlertAsync(AppStrings.CantDeleteCurrentAction, AppStrings.Waiting);
                return;
            }

            await RunAsync(async () =>
            {
                await Task.Run(async () =>
                {
                    try
                    {
                        var deferredAction = await DataService.Get(action.Id);
                        var deferredActionStrategy =
                            Splat.Locator.Current.GetService<IDeferredActionStrategy>(
                                deferredAction.Type.ToStrategyId());

                        // An attachments upload holding several attachments loses only one of
                        // them, the first attachment of the view model. The rest stay queued. With
                        // one attachment, or none or null, the whole action is removed.
                        if (deferredAction.Type == DeferredActionType.AttachmentsUpload)
                        {
                            if (!((deferredAction as DeferredAction<AttachmentsActionState>)?.NewState.Attachments
                                    .Count > 1))
                            {
                                await RemoveFromQueue(deferredActionStrategy, deferredAction);
                            }
                            else
                            {
                                var actions =
                                    (deferredAction as DeferredAction<AttachmentsActionState>)?.NewState.Attachments;
                                var attachment = (action as AttachmentsDeferredActionVm)?.NewState.Attachments.First();
                                actions.Remove(attachment);

                                // The reduced action is validated again and its local action
                                // applied again before it is stored. If it is no longer valid, the
                                // whole action is undone and deleted.
                                if (await deferredActionStrategy.Validate(deferredAction))
                                {
                                    await deferredActionStrategy.PerformLocalAction(deferredAction);

                                    var dataSetId = await DataService.Insert(deferredAction);

                                    await OnDataChanged(dataSetId);
                                }
                                else
                                {
                                    await RemoveFromQueue(deferredActionStrategy, deferredAction);
                                }
                            }
                        }
                        else
                        {
                            await RemoveFromQueue(deferredActionStrategy, deferredAction);
                        }

                        // Success is shown after any branch that did not throw. A thrown exception
                        // shows its message as a toast instead.
                        StringHelper.ToToast(AppStrings.Successful,
                            ToastNotifier.ToastType.Success);
                    }
                    catch (Exception exception)
                    {
                        StringHelper.ToToast(exception.Message);
                    }
                });
            });
        }

        /// <summary>
        /// Finalization runs only for mergeable strategies. If it throws, the error is tracked and
        /// the record is still deleted.
        /// </summary>
        public async Task Delete(BaseDeferredAction action)
        {
            try
            {
                await FinalizeAction(action);
            }
            catch (Exception ex)
            {
                ex.TrackError();
            }

            await UpdateDataAsync(DataService.Delete, action);
        }

        /// <summary>
        /// Every stored action, in queue order, is checked against the current UTC time. Each
        /// expired action has its local change undone and is deleted.
        /// </summary>
        public async Task CheckQueueActionsForExpiration()
        {
            foreach (var action in await DataService.GetAllOrdered())
            {
                if (!CheckActionForExpiration(action)) continue;

                var deferredActionStrategy =
                    Splat.Locator.Current.GetService<IDeferredActionStrategy>(
                        action.Type.ToStrategyId());

                await RemoveFromQueue(deferredActionStrategy, action);
            }
        }

        #endregion

        #region Public Methods

        public async Task CleanQueue(IList<string> actionIds)
        {
            // A null or empty id list returns immediately without reading storage.
            if (null == actionIds || !actionIds.Any()) return;

            var actions = await DataService.GetAllByIds(actionIds);

            foreach (var action in actions)
            {
                try
                {
                    // A failing undo is tracked but does not stop the action's deletion or the
                    // rest of the loop.
                    await Splat.Locator.Current.GetService<IDeferredActionStrategy>(action.Type.ToStrategyId())
                        .UndoLocalAction(action);
                }
                catch (Exception exception)
                {
                    exception.TrackError();
                }

                await Delete(action);
            }
        }

        public async Task<IList<DeferredAction<T>>> GetAllByStrategyId<T>(string strategyId) where T : IEntity
        {
            var actions = await DataService.GetAllByStrategyId(strategyId);

            var list = new List<DeferredAction<T>>();

            foreach (var action in actions)
            {
                // Any stored action that is not a DeferredAction<T> is added as null rather than
                // skipped, so the list keeps one entry per stored action.
                list.Add(action as DeferredAction<T>);
            }

            return list;
        }

        public async Task<int> CountAllByStrategyId(string strategyId)
        {
            try
            {
                // Any failure reading the count is tracked and reported as 0.
                return await DataService.CountAllByStrategyId(strategyId);
            }
            catch (Exception exception)
            {
                exception.TrackError();
                return 0;
            }
        }

        public async Task<string> PrintQueue()
        {
            var actions = await RunAsync(DataService.GetAllOrdered);

            return string.Join(Environment.NewLine,
                actions.Select(action => action.Serialize()));
        }

        public async Task<bool> HasAnyAction()
        {
            return await RunAsync(async () => await DataService.Count()) > 0;
        }

        /// <summary>
        /// Disposal is only requested here, under the lock. The scheduler itself is torn down later
        /// on its own loop, after the work already queued on it.
        /// </summary>
        public void StopQueue()
        {
            lock (_eventLooperLocker)
            {
                if (Scheduler == null) return;

                _disposing = true;

                DisposeScheduler();
            }
        }

        private void DisposeScheduler()
        {
            // Disposal is queued on the scheduler, so it runs after the items already waiting. It
            // checks Scheduler again under the lock, so a repeated request that arrives after the
            // first disposal does nothing.
            Scheduler.Schedule(() =>
            {
                lock (_eventLooperLocker)
                {
                    if (Scheduler == null) return;

                    Scheduler?.Dispose();
                    Scheduler = null;
                    _disposing = false;
                }
            });
        }

        /// <summary>
        /// Nothing is reported when the queue is empty. Otherwise one tracked error carries every
        /// stored action as a JSON attachment.
        /// </summary>
        public async Task DumpQueue()
        {
            var actions = await RunAsync(() => DataService.GetAllOrdered());

            if (null != actions && actions.Count > 0)
            {
                var exception = new DumpQueueException(Splat.Locator.Current.GetService<IAppService>().DomainUrl + "_" +
                                                       UserProfileService.Profile.Organization.Id + "_" +
                                                       UserProfileService.Profile.FullName + "_" +
                                                       UserProfileService.Profile.Id);

                var actionsDictionary = new OrderedDictionary();
                
                foreach (var action in actions)
                {
                    // Each key joins the type and the id, for example an upload with id 7 becomes
                    // "AttachmentsUpload_7" if that is the type's name. Ids are included so every
                    // key is distinct, because OrderedDictionary.Add throws on a duplicate key.
                    actionsDictionary.Add($"{action.Type}_{action.Id}", action);
                }

                exception.TrackError(attachmentLogs: new[]
                {
                    ErrorAttachmentLog.AttachmentWithBinary(Encoding.UTF8.GetBytes(actionsDictionary.Serialize()),
                        "queue_dump.txt", "text/json")
                });
            }
        }

        #endregion

        public async Task Insert(DeferredAction<QuickWalk> action)
        {
            await UpdateDataAsync(DataService.Insert, action);
        }

        public async Task<IList<DeferredAction<T>>> GetAllByActionIds<T>(IList<string> actionIds) where T : IEntity
        {
            var actions = await DataService.GetAllByActionIds(actionIds);

            return actions.Select(action => action as DeferredAction<T>).ToList();
        }

        public Task InsertAll(IList<DeferredAction<AttachmentsActionState>> deferredActions)
        {
            return UpdateDataAsync(actions => DataService.InsertAll(actions), deferredActions);
        }

        /// <summary>
        /// The undo failing is tracked but never prevents the deletion, so the action always leaves
        /// storage unless Delete itself throws.
        /// </summary>
        private async Task RemoveFromQueue(IDeferredActionStrategy deferredActionStrategy, BaseDeferredAction action)
        {
            try
            {
                await deferredActionStrategy.UndoLocalAction(action);
            }
            catch (Exception e)
            {
                e.TrackError();
            }

            await Delete(action);
        }

        // ReSharper disable once InconsistentNaming
        private Task<DataSetId> Replace<T>(DeferredAction<T> newAction) where T : IEntity
        {
            // Passes the id of the action being executed, or null between actions, along with the
            // new action.
            return DataService.Replace(newAction, _currentActionId);
        }

        // ReSharper disable once FunctionComplexityOverflow
        [SuppressMessage("ReSharper", "FunctionComplexityOverflow")]
        private IObservable<Unit> CreateActionObservable(bool forced = false)
        {
            // One pass handles at most one action. It sends OnNext after handling an action so the
            // subscriber starts the next pass, and it always sends OnCompleted, unless it returned
            // early or failed. Notifications are sent only while Scheduler is non-null, so a
            // stopped queue is not advanced.
            return Observable.Create<Unit>(async observer =>
            {
                try
                {
                    // Without the user-data realm the pass ends with no notifications. The counter
                    // is still decremented in the finally block.
                    if (!RealmHelper.Instance.IsUserDataRealmAvailable) return Disposable.Empty;

                    if (_disposing)
                    {
                        observer.OnNext(new Unit());
                    }

                    // Do next action
                    var action = await RunAsync(() => DataService.GetNextInQueue(forced));

                    // An action that is already the current one is skipped. The pass then only
                    // completes, so no follow-up pass is started.
                    if (null != action && action.Id != _currentActionId)
                    {
                        Console.WriteLine(">> >> >> >> >> >> >> >> ExecuteAction START  >> >> >> >> >> >> >> >>");

                        action.Status = DeferredActionStatus.Pending;

                        var deferredActionHandler =
                            Splat.Locator.Current.GetService<IDeferredActionStrategy>(action.Type.ToStrategyId());

                        try
                        {
                            _currentActionId = action.Id;

                            // Invalid and expired actions both take the else branch and are undone
                            // and deleted without contacting the server.
                            if (await deferredActionHandler.Validate(action) && !CheckActionForExpiration(action))
                            {
                                // A non-null result means a related action is ahead of this one in
                                // the queue. This action is then postponed rather than sent.
                                var relatedActionIds = await DataService.FirstRelatedActionsAheadInQueue(
                                    action, await deferredActionHandler.RelatedActionIds(action));

                                if (null == relatedActionIds)
                                {
                                    // Perform server action

                                    var apiState = new ApiState();

                                    // Actions that change only local state skip the server call.
                                    // The default ApiState is then used as the result, so its
                                    // Success value decides the outcome.
                                    if (!action.LocalChangeOnly)
                                    {
                                        apiState = await deferredActionHandler.PerformServerAction(action);
                                    }

                                    // The action is stored with its Pending status before the
                                    // outcome is handled, so a failure path starts from the saved
                                    // state.
                                    await UpdateDataAsync(DataService.Insert, action);

                                    if (apiState.Success)
                                    {
                                        deferredActionHandler.OnSuccess(action);

                                        Console.WriteLine("Action Succeed - " + action.Type);

                                        action.Status = DeferredActionStatus.Finished;
                                        await Delete(action);
                                    }
                                    else
                                    {
                                        // HandleError returns false only for transport and
                                        // no-internet errors. Returning here skips both OnNext and
                                        // OnCompleted, so the chain of passes stops until
                                        // something triggers processing again.
                                        if (!await HandleError(deferredActionHandler, action, apiState.ApiErrorInfo))
                                            return Disposable.Empty;
                                    }
                                }
                                else
                                {
                                    // Priority is increased, which the log calls reducing it, and
                                    // RetryDate is raised to at least the related action's
                                    // RetryDate. For example, a RetryDate of 10:00 against a
                                    // related 10:30 becomes 10:30.
                                    action.Priority++;

                                    if (action.RetryDate < relatedActionIds.RetryDate)
                                    {
                                        action.RetryDate = relatedActionIds.RetryDate;
                                    }

                                    await UpdateDataAsync(DataService.Insert, action);

                                    Console.WriteLine("Action postponed - " + action.Type + "; Priority reduced - " +
                                                      action.Priority);
                                }
                            }
                            else
                            {
                                Console.WriteLine("Action not valid - " + action.Type);

                                await RemoveFromQueue(deferredActionHandler, action);
                            }
                        }
                        catch (Exception ex)
                        {
                            ex.TrackError();

                            Console.WriteLine("Unexpected exception in time of queue processing - " + action.Type);

                            var apiErrorInfo = new ApiErrorInfo()
                            {
                                Message = ex.Message,
                                ApiError = ApiError.ClientError
                            };

                            // After an unexpected exception the error is handed to the strategy
                            // and the retry logic. The action is then removed regardless of what
                            // HandleError decided.
                            await HandleError(deferredActionHandler, action, apiErrorInfo);

                            await RemoveFromQueue(deferredActionHandler, action);
                        }
                        finally
                        {
                            // Cleared in finally so RemoveFromQueue and CheckReplaceable can deal
                            // with this action again once the pass has handled it.
                            _currentActionId = null;
                            Console.WriteLine("|| || || || || || || || ExecuteAction FINISH || || || || || || || ||");
                        }

                        lock (_eventLooperLocker)
                        {
                            if (Scheduler != null)
                            {
                                observer.OnNext(new Unit());
                            }
                        }

                        deferredActionHandler = null;
                    }

                    lock (_eventLooperLocker)
                    {
                        if (Scheduler != null)
                        {
                            observer.OnCompleted();
                        }
                    }

                    action = null;
                }
                catch (Exception e1)
                {
                    lock (_eventLooperLocker)
                    {
                        if (Scheduler != null)
                        {
                            observer.OnError(e1);
                        }
                    }

                    e1.TrackError();
                }
                finally
                {
                    // Decremented on every exit path, including the early returns, which keeps
                    // IsQueueInProcessing in step with the pass started by EnqueueDeferredAction.
                    _queuedActionsCounter--;
                }

                return Disposable.Empty;
            });
        }

        /// <summary>
        /// Returns false only when the queue should halt on a connection problem. It returns true
        /// after scheduling a retry, after the strategy handles the retry limit being exceeded, or
        /// after removing the action.
        /// </summary>
        private async Task<bool> HandleError(IDeferredActionStrategy deferredActionStrategy, BaseDeferredAction action,
            ApiErrorInfo errorInfo)
        {
            // If the strategy reports that it handled the error, the action is removed.
            if (!await deferredActionStrategy.HandleError(action, errorInfo))
            {
                // A transport error or no internet returns here before the retry check below. So,
                // within that check, only ServiceUnavailable can use the larger transport retry limit.
                if (ApiError.TransportError == errorInfo.ApiError || ApiError.InternetConnectionError == errorInfo.ApiError)
                {
                    // Even when the queue halts, a newer replaceable action with the same ActionId
                    // is swapped in first.
                    await CheckReplaceable(action);

                    Console.WriteLine("Action failed - " + action.Type + "; No internet connection - Queue stopped");

                    return false;
                }

                if (action.RetriesCount <= MaxRetriesCount ||
                    (ApiError.TransportError == errorInfo.ApiError ||
                     errorInfo.ApiError == ApiError.ServiceUnavailable) &&
                    action.RetriesCount <= MaxTransportErrorRetriesCount)
                {
                    // Backoff doubles with each retry: 2^(RetriesCount + 1) minutes. RetriesCount
                    // 0 waits 2 minutes and 3 waits 16 minutes.
                    var penaltyInMinutes = Math.Pow(2, (action.RetriesCount + 1));

                    action.RetryDate =
                        DateTime.SpecifyKind(DateTime.UtcNow.AddMinutes(penaltyInMinutes), DateTimeKind.Utc);
                    action.RetriesCount++;
                    action.Priority++;
                    action.LastError = errorInfo;

                    await UpdateDataAsync(DataService.Insert, action);

                    await CheckReplaceable(action);

                    Console.WriteLine("Action failed - " + action.Type + "; Priority reduced - " + action.Priority +
                                      "; Retries count - " + action.RetriesCount);
                }
                else
                {
                    // Once retries are exhausted, the strategy can keep the action by returning
                    // true. Otherwise it is undone and deleted.
                    if (!await deferredActionStrategy.OnRetriesCountExceeded(action))
                    {
                        await RemoveFromQueue(deferredActionStrategy, action);
                    }
                }
            }
            else
            {
                await RemoveFromQueue(deferredActionStrategy, action);
            }

            return true;
        }

        /// <summary>
        /// For a replaceable action, the first stored action found for replacement by its ActionId,
        /// with _currentActionId also supplied, is written back through Replace with its own id.
        /// </summary>
        private async Task CheckReplaceable(BaseDeferredAction action)
        {
            if (action.Replaceable)
            {
                var newerAction =
                    await RunAsync(() => DataService.GetFirstForReplace(action.ActionId, _currentActionId));

                if (null != newerAction)
                {
                    await UpdateDataAsync(newAction => DataService.Replace(newAction, newerAction.Id), newerAction);
                }
            }
        }

        /// <summary>
        /// Only strategies that support merging take part. After merging server state, the action
        /// is stored again if it still validates, and otherwise undone and deleted.
        /// </summary>
        private async Task PerformMerge(IDeferrableEntity deferrableEntity, BaseDeferredAction deferredAction)
        {
            var deferredActionHandler =
                Splat.Locator.Current.GetService<IDeferredActionStrategy>(deferredAction.Type.ToStrategyId());

            if (!(deferredActionHandler is IMergableDeferredActionStrategy mergableHandler)) return;

            await mergableHandler.MergeServerState(deferredAction, deferrableEntity);

            if (await deferredActionHandler.Validate(deferredAction))
            {
                await DataService.Insert(deferredAction);
            }
            else
            {
                await RemoveFromQueue(deferredActionHandler, deferredAction);
            }
        }

        private static async Task FinalizeAction(BaseDeferredAction action)
        {
            if (Splat.Locator.Current.GetService<IDeferredActionStrategy>(action.Type.ToStrategyId()) is
                IMergableDeferredActionStrategy mergableDeferredActionHandler)
            {
                Console.WriteLine("FinalizeAction");
                await mergableDeferredActionHandler.Finalize(action);
            }
        }

        private void Connectivity_ConnectivityChanged(object sender,
            Xamarin.Essentials.ConnectivityChangedEventArgs e)
        {
            // The session check and the pass start are marshalled to the main thread. A pass
            // starts only when there is internet access, the realm is available and the session,
            // checked with the argument true, has not expired.
            Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
            {
                var isSessionExpired = Splat.Locator.Current.GetService<IUserProfileService>().Settings.Session
                    .IsExpired(true);

                if (e.NetworkAccess == Xamarin.Essentials.NetworkAccess.Internet &&
                    RealmHelper.Instance.IsUserDataRealmAvailable &&
                    !isSessionExpired)
                {
                    ProcessActionsQueue();
                }
            });
        }

        /// <summary>
        /// Comparison is strict, so an action whose ExpirationDate equals the current UTC time is
        /// not yet expired.
        /// </summary>
        private bool CheckActionForExpiration(BaseDeferredAction action)
        {
            if (action.ExpirationDate < DateTime.UtcNow)
            {
                Console.WriteLine("Action expired - " + action.Type);

                return true;
            }

            return false;
        }

        /// <summary>
        /// Attachment upload and delete actions count once per attachment, and every other action
        /// counts once. For example, four other actions plus attachment actions holding 2, 3 and
        /// null attachments give 4 + 5 = 9.
        /// </summary>
        protected override async Task<int> Count(DataSetId dataSetId)
        {
            var actions = await DataService.GetAll(dataSetId);

            var attachmentActions = actions.Where(action =>
                action.Type == DeferredActionType.AttachmentsDelete ||
                action.Type == DeferredActionType.AttachmentsUpload).ToArray();

            var otherActionsCount =
                actions.Except(attachmentActions).Count();

            var attachmentsCount = 0;

            attachmentActions.ForEach(action =>
            {
                if (action is DeferredAction<AttachmentsActionState> attachmentsAction)
                {
                    if (attachmentsAction.NewState?.Attachments != null)
                    {
                        attachmentsCount += attachmentsAction.NewState.Attachments.Count;
                    }
                }
            });

            return otherActionsCount + attachmentsCount;
        }

        /// <summary>
        /// On the loop thread the observable is returned unchanged, so work started from inside a
        /// pass runs inline and is not queued behind the running item. From any other thread, both
        /// subscription and observation are moved onto the single loop thread, creating the
        /// scheduler if needed.
        /// </summary>
        private IObservable<T> InvalidateScheduler<T>(IObservable<T> observable)
        {
            if (Thread.CurrentThread == _eventLooperThread)
            {
                Console.WriteLine(">> >> >> >> >> >> >> >> SCHEDULED ON CURRENT THREAD  >> >> >> >> >> >> >> >>");

                return observable;
            }

            lock (_eventLooperLocker)
            {
                try
                {
                    // A fresh scheduler, and a fresh background thread, is created after each
                    // StopQueue disposal. _eventLooperThread is updated when the factory builds
                    // the thread.
                    if (Scheduler == null)
                        Scheduler = new EventLoopScheduler(a =>
                            _eventLooperThread = new Thread(a)
                            {
                                Name = "DeferredQueue EventLoop ",
                                IsBackground = true
                            });

                    Console.WriteLine(">> >> >> >> >> >> >> >> SCHEDULED ON EVENT LOOP  >> >> >> >> >> >> >> >>");

                    return observable.ObserveOn(Scheduler).SubscribeOn(Scheduler);
                }
                catch (Exception e)
                {
                    return null;
                }
            }
        }
    }
}
