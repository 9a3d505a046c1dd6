/*
 * Declares lookups of conductors, receivers and their roles, each keyed by a long id. It also
 * declares one call that saves a visit schedule from location, conductor, receiver and role ids
 * plus visit options.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ZennoVex.Services.Api.Models;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Services.App.Models.StoreVisits;

namespace ZennoVex.Modules.StoreVisitModule
{
    public interface IStoreVisitModule
    {
        /// <summary>
        /// The date is nullable, so a schedule can be saved without one; the future, self and
        /// private options are three separate flags.
        /// </summary>
        Task<StoreVisit> SaveStoreVisitSchedule(long locationId, long conductorId, long conductorRoleId, long receiverId, long receiverRoleId, bool isFutureVisit, DateTime? date, bool isSelfVisit, bool isPrivateVisit, string visitTypeGuid);

        Task<IList<User>> GetConductors(long id, string search);

        Task<IList<ZennoVexApiModelsCommonUserModel>> GetReceivers(long id);

        Task<IList<Role>> GetRoleConductors(long id);

        Task<IList<Role>> GetRoleReceivers(long id);
    }
}
