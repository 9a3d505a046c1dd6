/*
 * Declares the contract for reading, saving, synchronizing and deleting custom forms, with
 * networking, API-state notification, synchronization, data-change notification and deferrable
 * support coming from its base interfaces. Edits come in three shapes: Update returns a
 * DeferredAction, while UpdateLocal and the two UpdateRemote overloads expose the local and remote
 * halves separately.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ZennoVex.Models.CustomForms;
using ZennoVex.Services.Api.Models.CustomForm;
using ZennoVex.Services.Api.Networking;
using ZennoVex.Services.App.Models;
using ZennoVex.Services.App.Models.CustomForms;
using ZennoVex.Services.App.Models.DeferredActions;
using ZennoVex.Services.App.Models.DeferredActions.CustomStates;
using ZennoVex.Services.App.Models.StoreVisits;
using ZennoVex.Services.App.Subscriptions;

namespace ZennoVex.Services.App.Services.CustomForms
{
    public interface ICustomFormService : INetworkingService, IApiStateHolder, ISender<OnApiStateChangedDelegate>,
        ISynchronizationService, ISender<IDataChangeListener>, IDeferrableService<CustomForm>
    {
        Task<CustomForm> Get(string id, CustomFormType type);
        /// <summary>
        /// Returns a DeferredAction&lt;CustomForm&gt; rather than the form itself; the other Update
        /// overload, which takes parent and requirement ids, yields a
        /// DeferredAction&lt;TaskCustomFormActionState&gt; instead.
        /// </summary>
        Task<DeferredAction<CustomForm>> Update(CustomForm customForm, string changedSectionId);

        Task UpdateLocal(CustomForm customForm);

        /// <summary>
        /// Both remote overloads default metaInfo and the callback to null, so callers may omit
        /// them; this one returns the response DTO, while the parentId/reqId overload returns a
        /// string.
        /// </summary>
        Task<CustomFormConductFieldResponseDto> UpdateRemote(CustomForm customForm,
            RequestMetaInfo metaInfo = null,
            OnApiStateChangedDelegate apiStateChangedDelegate = null);

        Task<string> UpdateRemote(CustomForm customForm, string parentId, string reqId,
            RequestMetaInfo metaInfo = null, OnApiStateChangedDelegate apiStateChangedDelegate = null);

        Task<CustomForm> SynchronizeSupportGroupCustomForm(string supportGroupId);

        Task<CustomForm> SynchronizeSupportGroupCategoryCustomForm(string categoryId);

        Task<IList<CustomFormPreviousAnswer>> SynchronizePreviousAnswers(string svId, string cfGuid, string fieldId);

        /// <summary>
        /// Generic over IEntity, so a single method accepts a list of any owning entity type,
        /// passed together with a CustomFormType.
        /// </summary>
        Task DeleteAllByOwningEntities<T>(IList<T> owningEntities, CustomFormType type) where T : IEntity;


        /// <summary>
        /// doCalculations defaults to false when a caller omits it.
        /// </summary>
        Task InsertAll(List<StoreVisit> storeVisits, IEnumerable<CustomForm> customForms, bool doCalculations = false);

        Task<CustomForm> SynchronizeAsync(string taskId, string guid, string responseGuid);

        Task<CustomForm> UpdateTicketCustomForm(string ticketId, string formGuid, IList<BaseCustomFormField> fields);

        Task Delete(CustomForm customForm);

        Task<DeferredAction<TaskCustomFormActionState>> Update(CustomForm customForm, string parentId,
            string requirementId);

        Task<CustomForm> GetByFormGuid(string formId);
        Task Insert(CustomForm currentState);
        Task UpdateCommentsCount(CustomForm customForm, string fieldGuid, int count);
        Task InvalidateAutoCreatedTasks(CustomForm copiedForm);
    }
}
