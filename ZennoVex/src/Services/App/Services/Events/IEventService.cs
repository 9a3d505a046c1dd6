/*
 * Declares event creation plus lookups of possible roles and corporate departments, on top of the
 * shared networking, API-state, synchronization and data-change notification interfaces.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Services.App.Models.Events;
using ZennoVex.Services.App.Subscriptions;

namespace ZennoVex.Services.App.Services.Events
{
    public interface IEventService: INetworkingService, IApiStateHolder, ISender<OnApiStateChangedDelegate>, ISynchronizationService, ISender<IDataChangeListener>
    {
        Task<EventCreated> Create(Event data);

        Task<IList<Role>> GetPossibleRoles();

        Task<IList<CorporateDepartment>> GetDepartments();
    }
}
