/*
 * Declares the asynchronous operations on products: synchronizing them against an inspection,
 * querying them, local insert and delete, inspection membership and actions. Actions are either
 * performed remotely or queued as deferred actions.
 */
namespace ZennoVex.Services.App.Services.UseBy
{
    using ZennoVex.Services.App.Models.DeferredActions;
    using ZennoVex.Services.App.Models.UseBy;
    using ZennoVex.Services.App.Subscriptions;
    using ZennoVex.Services.Data.DataSet;
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;

    /// <summary>
    /// Adds IDeferrableService&lt;Product&gt; to the same networking, API state, synchronization
    /// and two-channel subscription bases that IInspectionService uses.
    /// </summary>
    public interface IProductService : INetworkingService, IApiStateHolder, ISender<OnApiStateChangedDelegate>, ISynchronizationService, ISender<IDataChangeListener>, IDeferrableService<Product>
    {
        /// <summary>
        /// A synchronous data set template, exposed beside the asynchronous query methods rather
        /// than through them.
        /// </summary>
        DataSetTemplate ProductsByInspectionIdAndCategoryId { get; }

        Task SynchronizeAll(IEnumerable<Product> products, string inspectionId);

        Task<IList<Product>> GetAllByCategory(string id);

        Task<IList<Product>> GetAllByName(string value);

        Task DeleteAll();

        Task<CategoryStatistic> GetStatisticByCategory(string id);

        Task<Product> Get(string id);

        Task Insert(Product product);

        Task Delete(Product product);

        Task Invalidate(Product product);

        /// <summary>
        /// Both membership calls return a bool result instead of throwing a typed error.
        /// </summary>
        Task<bool> AddProductToInspection(string inspectionId, Product product);

        Task<bool> RemoveProductFromInspection(string inspectionId, Product product);

        Task PerformActionRemote(Product product, ProductAction action, OnApiStateChangedDelegate apiStateChangedDelegate);

        /// <summary>
        /// newUseByDate is optional and nullable, so callers that omit it pass null.
        /// </summary>
        Task<DeferredAction<Product>> PerformAction(string id, ProductAction action, DateTime? newUseByDate = null);

        /// <summary>
        /// Takes only a product id, while PerformAction also takes the action to run.
        /// </summary>
        Task UndoLocalAction(string id);
    }
}
