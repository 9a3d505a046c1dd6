/*
 * Declares the asynchronous operations on inspections and their inspected categories, from
 * synchronizing and fetching to submitting and updating them. Inherited interfaces add networking,
 * API state and synchronization, plus two subscription channels.
 */
namespace ZennoVex.Services.App.Services.UseBy
{
    using ZennoVex.Services.App.Models.DeferredActions;
    using ZennoVex.Services.App.Models.UseBy;
    using ZennoVex.Services.App.Subscriptions;
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;

    /// <summary>
    /// Inherits ISender twice, so an implementation takes Subscribe and Unsubscribe calls for both
    /// OnApiStateChangedDelegate and IDataChangeListener subscribers.
    /// </summary>
    public interface IInspectionService : INetworkingService, IApiStateHolder, ISender<OnApiStateChangedDelegate>, ISynchronizationService, ISender<IDataChangeListener>
    {
        Task<Inspection> SynchronizeAsync();

        Task<IList<Product>> SearchProducts(string inspectionId, string value);

        Task DeleteAll();

        Task<bool> IsExist(DateTime dataTime);

        Task<Inspection> Get(string id);

        Task<Inspection> Submit(string id);

        Task<InspectedCategory> GetInspectedCategory(string inspectionId, string categoryId);

        Task UpdateInspectedCategory(InspectedCategory inspectedCategory, bool isSilent = false);

        Task<bool> CheckInspectionCompleted();

        Task Update(Inspection inspection, bool isSilent = false);

        Task UpdateLastActionDate(string id, string dateTime);

        Task PerformInspectedCategoryActionRemote(InspectedCategory inspectedCategory, InspectedCategoryAction action, OnApiStateChangedDelegate apiStateChangedDelegate);

        /// <summary>
        /// Unlike the remote variant, which returns a plain Task and reports through a delegate,
        /// this one takes ids and returns a DeferredAction&lt;InspectedCategory&gt;.
        /// </summary>
        Task<DeferredAction<InspectedCategory>> PerformInspectedCategoryAction(string inspectionId, string categoryId, InspectedCategoryAction action);

        Task<Settings> GetSettings();
    }
}
