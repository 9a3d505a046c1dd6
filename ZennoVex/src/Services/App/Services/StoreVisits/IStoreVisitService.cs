/*
 * Declares the store visit contract: retrieval and synchronization, starting a conduct, saving
 * custom form responses, and deleting or changing status through deferred actions with Local and
 * Remote halves. It also covers two parallel sets of display options, invalidation by locale
 * suffix and by login location, and lookups of visit types and conductors.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Services.App.Models.CustomForms;
using ZennoVex.Services.App.Models.DeferredActions;
using ZennoVex.Services.App.Models.StoreVisits;
using ZennoVex.Services.App.Subscriptions;

namespace ZennoVex.Services.App.Services.StoreVisits
{
    public interface IStoreVisitService : IDeferrableService<BaseStoreVisit>, INetworkingService, IApiStateHolder,
        ISender<OnApiStateChangedDelegate>, ISynchronizationService, ISender<IDataChangeListener>
    {
        Task<StoreVisit> UpdateCustomFormResponse(string storeVisitId,
            CustomForm storeVisitCustomForm);

        Task<StoreVisit> Get(string id);

        Task<StoreVisit> SynchronizeAsync(string id);

        /// <summary>
        /// StartConductRemote has no default for its callback, unlike the optional callbacks in the
        /// other services here; the same holds for DeleteRemote and ChangeStatusRemote.
        /// </summary>
        Task<CustomForm> StartConduct(string id);
        Task<CustomForm> StartConductRemote(string id, OnApiStateChangedDelegate apiStateChangedDelegate);

        Task<IList<StoreVisit>> GetAllStoreVisit();

        Task SynchronizeAllAsync();

        Task<StoreVisitsDisplayingOptions> GetDisplayOptions();

        Task SaveDisplayOptions(StoreVisitsDisplayingOptions displayingOptions);

        StoreVisitsDisplayingOptions GetDefaultDisplayOptions();

        Task ResetDisplayOptions();

        /// <summary>
        /// This second set mirrors the four display-option members above, with its own get, save,
        /// default and reset methods.
        /// </summary>
        Task<StoreVisitsDisplayingOptions> GetDisplayOptionsForAllSv();

        Task SaveDisplayOptionsForAllSv(StoreVisitsDisplayingOptions displayingOptions);

        StoreVisitsDisplayingOptions GetDefaultDisplayOptionsForAllSv();

        Task ResetDisplayOptionsForAllSv();

        Task InvalidateLocale(string localeSuffix);
        Task InvalidateLoginLocation(string locationId);
        Task Insert(BaseStoreVisit storeVisit);
        Task<DeferredAction<BaseStoreVisit>> Delete(string id);
        Task DeleteLocal(BaseStoreVisit storeVisit);
        Task<bool> DeleteRemote(BaseStoreVisit storeVisit, OnApiStateChangedDelegate apiStateChangedDelegate);
        /// <summary>
        /// date is optional and defaults to null; ChangeStatusRemote takes the matching conductedOn
        /// value with no default, so callers must pass it explicitly, even when it is null.
        /// </summary>
        Task<DeferredAction<BaseStoreVisit>> ChangeStatus(string id, StoreVisitStatus newStatus, DateTime? date = null);
        Task ChangeStatusLocal(string newStateId, StoreVisitStatus newStatus);

        Task<bool> ChangeStatusRemote(string id, StoreVisitStatus newStatus, DateTime? conductedOn,
            OnApiStateChangedDelegate apiStateChangedDelegate);

        Task<IList<string>> GetAllIds();

        Task<IList<StoreVisitType>> GetStoreVisitTypes(bool isForFiltering = false);
        Task<IList<User>> GetConductors(long id, string search);

        Task<IList<StoreVisitConductorUserRole>> GetConductorsUserRole(long id, string search);
    }
}
