/*
 * Declares quick walk storage and synchronization. Each change (Delete, CreateOrUpdate,
 * ChangeStatus) returns a DeferredAction and has Local and Remote counterparts, the remote ones
 * taking an optional OnApiStateChangedDelegate. Display options, per-walk statistics and three
 * DataSetTemplate views keyed by location, by creator or by both complete the contract.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ZennoVex.Services.App.Models.DeferredActions;
using ZennoVex.Services.App.Models.QuickWalks;
using ZennoVex.Services.App.Subscriptions;
using ZennoVex.Services.Data.DataSet;

namespace ZennoVex.Services.App.Services.QuickWalks
{
    public interface IQuickWalkService : INetworkingService, IApiStateHolder, ISender<OnApiStateChangedDelegate>,
        ISynchronizationService, ISender<IDataChangeListener>, IDeferrableService<QuickWalk>
    {
        DataSetTemplate QuickWalksByLocationId { get; }
        DataSetTemplate QuickWalksByLocationIdAndCreatorId { get; }
        DataSetTemplate QuickWalksByCreatorId { get; }

        Task<QuickWalk> Synchronize(string id, bool forced = false);

        void LaunchQuickWalksSynchronization();

        /// <summary>
        /// Delete takes only an id; DeleteLocal takes the QuickWalk object, while DeleteRemote
        /// takes the id again and returns a bool.
        /// </summary>
        Task<DeferredAction<QuickWalk>> Delete(string id);

        Task DeleteLocal(QuickWalk quickWalk);

        Task<bool> DeleteRemote(string id, OnApiStateChangedDelegate apiStateChangedDelegate = null);

        Task<DeferredAction<QuickWalk>> CreateOrUpdate(QuickWalk map, bool edit = false);

        /// <summary>
        /// onlyNewTasks, like CreateOrUpdate's edit flag, defaults to false; the remote variant
        /// returns a string, whereas the other remote calls return a bool.
        /// </summary>
        Task CreateOrUpdateLocal(QuickWalk quickWalkItem, bool onlyNewTasks = false);
        Task<string> CreateOrUpdateRemote(QuickWalk quickWalk, OnApiStateChangedDelegate apiStateChangedDelegate = null);

        Task<DeferredAction<QuickWalk>> ChangeStatus(string quickWalkId, QuickWalkStatus submitted);

        Task ChangeStatusLocal(string id, QuickWalkStatus status);

        Task<bool> ChangeStatusRemote(string id, QuickWalkStatus quickWalkStatus,
            OnApiStateChangedDelegate apiStateChangedDelegate = null);

        QuickWalkDisplayOptions GetDefaultDisplayOptions();

        Task<QuickWalkDisplayOptions> ResetDisplayOptions();

        Task SaveDisplayOptions(QuickWalkDisplayOptions displayingOptions);

        Task<QuickWalkDisplayOptions> GetDisplayOptions();

        Task InvalidateStatistic(string quickWalkId);

        IList<QuickWalkFilter> GenerateStatistic(IList<QuickWalk> quickWalks);

        Task<IList<QuickWalk>> GetAll();
        Task<QuickWalk> Get(string newStateId);
        Task Insert(QuickWalk currentState);
        Task<IList<QuickWalk>> GetAllByLocationId(string locationId);
        Task UpdateQuickWalkWithTasks(QuickWalk quickWalk, bool forced = false);
        /// <summary>
        /// Has a public setter, so any holder of the interface can change it, not only the
        /// implementation.
        /// </summary>
        bool IsSynchronizing { get; set; }
    }
}
