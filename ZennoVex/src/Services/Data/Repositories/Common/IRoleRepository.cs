/*
 * Role queries by level, by id set and by managed level ids.
 */
namespace ZennoVex.Services.Data.Repositories.Common
{
    using ZennoVex.Services.Data.Models.Common;
    using System.Collections.Generic;
    using System.Threading.Tasks;

    internal interface IRoleRepository : IRepository<RoleData>
    {
        /// <summary>
        /// GetAll takes a numeric level id, while GetAllManaged takes string level ids as params,
        /// so it can be called with any number of them.
        /// </summary>
        Task<IList<RoleData>> GetAll(long levelId);

        Task<IList<RoleData>> GetAllByIds(IEnumerable<string> ids);

        Task<IList<RoleData>> GetAllManaged(params string[] levelIds);
    }
}
