/*
 * Sync contract: default and filtered data-set templates, listener and cache invalidation, and a
 * SynchronizeData call.
 */
using System.Threading.Tasks;
using ZennoVex.Services.Api.Core;
using ZennoVex.Services.App.Subscriptions;
using ZennoVex.Services.Data.DataSet;

namespace ZennoVex.Services.App.Services
{
    public interface ISynchronizationService : ISender<IDataChangeListener>
    {
        DataSetTemplate DefaultDataSetTemplate { get; }
        DataSetTemplate FilteredDataSetTemplate { get; }

        Task InvalidateListeners();
        Task InvalidateCache();

        /// <summary>
        /// target is nullable, so callers may pass null; the result is a success flag.
        /// </summary>
        Task<bool> SynchronizeData(SynchronizationTarget? target);
    }
}
