/*
 * Runs a deferred update of a store-visit custom form through the base strategy's hooks: apply
 * locally, undo, submit to the server, merge server answers back, and keep action-id lists on the
 * stored form and store visit. The form and its store visit are looked up by the same Id
 * throughout. Before submission, a store-visit form lacking a Guid first gets one by starting the
 * visit remotely. The form is then trimmed against its old state and sent only if any field
 * remains. AddDeferredActionReferences records the action id that Finalize later removes.
 */
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using ZennoVex.Extensions;
using ZennoVex.Helpers;
using ZennoVex.Models;
using ZennoVex.Models.CustomForms;
using ZennoVex.Services.App.Models.StoreVisits;
using ZennoVex.Providers;
using ZennoVex.Resources;
using ZennoVex.Services.Api.Core;
using ZennoVex.Services.Api.Extensions;
using ZennoVex.Services.App.Extensions;
using ZennoVex.Services.App.Models.CustomForms;
using ZennoVex.Services.App.Models.DeferredActions;
using ZennoVex.Services.App.Services;
using ZennoVex.Services.App.Services.CustomForms;
using ZennoVex.Services.App.Services.DeferredActions;
using ZennoVex.Services.App.Services.Tasks;
using ZennoVex.Services.App.Services.StoreVisits;
using ZennoVex.Services.App.Validators;
using ZennoVex.Services.App.Validators.CustomForms;
using Splat;
using ToastNotifier = ZennoVex.Providers.ToastNotifier;

namespace ZennoVex.Services.App.Strategies.CustomForms
{
    [RelatesOn(DeferredActionType.AttachmentsUpload, typeof(EntityToActionMatcher<CustomForm>))]
    [RelatesOn(DeferredActionType.AttachmentsDelete, typeof(EntityToActionMatcher<CustomForm>))]
    public class CustomFormUpdateStrategy : MergableDeferredActionStrategy<CustomForm, CustomForm, CustomFromUpdateErrors>
    {
        /// <summary>
        /// Each service property calls the Splat locator on every access; the strategy holds no
        /// instances.
        /// </summary>
        private ICustomFormService CustomFormService => Locator.Current.GetService<ICustomFormService>();
        private IDeferredActionService DeferredActionService => Locator.Current.GetService<IDeferredActionService>();
        private IStoreVisitService StoreVisitService => Locator.Current.GetService<IStoreVisitService>();

        protected override IValidator<CustomForm, CustomFromUpdateErrors> Validator => Locator.Current.GetService<IValidator<CustomForm, CustomFromUpdateErrors>>();

        protected override IDeferrableService<CustomForm> DeferrableService => CustomFormService;

        public CustomFormUpdateStrategy(DeferredActionType deferredActionType) : base(deferredActionType) { }

        protected override string BuildDeferredActionTitle(DeferredAction<CustomForm> action) => AppStrings.DeferredCustomFormUpdateName;

        protected override string GetErrorMessagePattern(DeferredAction<CustomForm> action) => AppStrings.WasNotSubmittedBecausePattern;

        /// <summary>
        /// Every API error is reported as not handled here, whatever its content.
        /// </summary>
        protected override Task<bool> HandleError(DeferredAction<CustomForm> action, ApiErrorInfo apiErrorInfo) => Task.FromResult(false);

        protected override async Task PerformLocalAction(DeferredAction<CustomForm> action)
        {
            // An unchanged form is not rewritten locally.
            if (action.NewState.AnyFieldsChanged(action.OldState))
                await CustomFormService.UpdateLocal(action.NewState);
        }

        protected override async Task UndoLocalAction(DeferredAction<CustomForm> action)
        {
            // If a store visit exists under the old form's Id, the old form is written back;
            // otherwise the new form is deleted locally. With a null action or OldState, Get
            // receives null.
            if (await StoreVisitService.Get(action?.OldState?.Id) is StoreVisit)
                await CustomFormService.UpdateLocal(action?.OldState);
            else
                await CustomFormService.Delete(action?.NewState);
        }

        protected override async Task PerformServerAction(DeferredAction<CustomForm> action, OnApiStateChangedDelegate apiStateChangedDelegate)
        {
            // The Guid from starting the visit is copied onto NewState so the following update
            // carries it. If no form comes back, Guid stays null and the update still proceeds.
            if (action.NewState.FormType == CustomFormType.StoreVisit && action.NewState.Guid is null)
            {
                var form = await StoreVisitService.StartConductRemote(action.NewState.Id, apiStateChangedDelegate);
                if (form is CustomForm)
                    action.NewState.Guid = form.Guid;
            }

            // The result of MinimizeForm is unused, so any trimming lands on NewState itself. If
            // every section then has zero fields, no update is sent, and the delegate still
            // receives a fresh ApiState with a null sender.
            action.NewState.MinimizeForm(action.OldState);
            if (action.NewState.Sections.Any(section => section.Fields.Any()))
            {
                var result = await CustomFormService.UpdateRemote(action.NewState, action.CreateRequestMetaInfo(), apiStateChangedDelegate);
                // Only a TaskCreationResult of 2 shows the info toast; a null result or any other
                // value shows nothing.
                if (result?.TaskCreationResult == 2)
                    StringHelper.ToToast(AppStrings.SubmitSurveyError, ToastNotifier.ToastType.Info);

                await StoreVisitService.SynchronizeAsync(action.NewState.Id);
            }
            else
                apiStateChangedDelegate?.Invoke(null, new ApiState());
        }

        protected override async Task MergeServerState(DeferredAction<CustomForm> action, CustomForm serverState)
        {
            // When the form-level merge returns true, the user is alerted with the form name and
            // the visit's schedule date. If no visit is found, the whole null-conditional chain is
            // null, so the date part interpolates as empty text.
            if (action.NewState.MergeServerState(action.OldState, serverState))
            {
                var storeVisit = await StoreVisitService.Get(action.NewState?.Id);
                UserDialogs.Instance.Alert(
                    $"{AppStrings.SomeAnswers} {action.NewState?.Name} " +
                    $"{AppStrings.From.ToLower()} {((storeVisit)?.ScheduleDate.ToDateTimeFormat(DateTimeFormatType.DateFormat))} {AppStrings.AnswersAlreadyCompleted}", AppStrings.Warning);
            }
        }

        protected override async Task Finalize(DeferredAction<CustomForm> action)
        {
            // The stored copy, read as a StoreVisit-type form, and the action's own NewState both
            // drop the action id, then the stored copy is saved back with Insert.
            var form = await CustomFormService.Get(action?.NewState?.Id, CustomFormType.StoreVisit);
            if (form is CustomForm)
            {
                form.DeferredActionIds?.Remove(action?.Id);
                action?.NewState?.DeferredActionIds?.Remove(action.Id);
                await CustomFormService.Insert(form);
            }

            // The store visit with the same Id drops the action id too and is re-saved.
            var storeVisit = await StoreVisitService.Get(action?.NewState?.Id);
            if (storeVisit is StoreVisit)
            {
                storeVisit.DeferredActionIds.Remove(action?.Id);
                await StoreVisitService.Insert(storeVisit);
            }
        }

        protected override async Task<DeferredAction<CustomForm>> MergeActions(DeferredAction<CustomForm> oldAction, DeferredAction<CustomForm> newAction)
        {
            // The base merge runs first. Its result's sections are then replaced by merging the
            // earlier action's sections, as receiver, with the incoming ones.
            newAction = await base.MergeActions(oldAction, newAction);
            newAction.NewState.Sections = oldAction.NewState.Sections.Merge(newAction.NewState.Sections);

            await CustomFormService.InvalidateAutoCreatedTasks(newAction.NewState);

            return newAction;
        }

        protected override async Task AddDeferredActionReferences(DeferredAction<CustomForm> action)
        {
            // Mirrors Finalize: the id is added to the stored form, to NewState and to the store
            // visit, each saved with Insert, so Finalize can remove the same id later.
            var form = await CustomFormService.Get(action?.NewState?.Id, CustomFormType.StoreVisit);
            if (form is CustomForm)
            {
                form.DeferredActionIds?.Add(action?.Id);
                action?.NewState?.DeferredActionIds?.Add(action.Id);
                await CustomFormService.Insert(form);
            }

            var storeVisit = await StoreVisitService.Get(action?.NewState?.Id);
            if (storeVisit is StoreVisit)
            {
                storeVisit.DeferredActionIds?.Add(action?.Id);
                await StoreVisitService.Insert(storeVisit);
            }
        }
    }
}
