namespace ZennoVex.Services.Data.Repositories.Common
{
    using ZennoVex.Services.Data.Models.Common;
    using Realms;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using DataSetId = DataSet.DataSetId;

    /// <summary>
    /// Internal repository for users, searched by role.
    /// </summary>
    internal interface IUserRepository : IRepository<UserData>
    {
        /// <summary>
        /// Gets all users based on role id
        /// </summary>
        /// <param name="roleIds"><see cref="string[]"/> available roles ids</param>
        /// <param name="searchTerm">search term</param>
        /// <param name="maxUsers">max users to get</param>
        /// <returns><see cref="IList{UserData}"/> array of available users</returns>
        Task<IList<UserData>> GetAllByRoleIds(IEnumerable<string> roleIds, string searchTerm = null, int maxUsers = -1);

        /// <summary>
        /// Gets all users based on role ids. <seealso cref="DataSetId.UserAllByRoleIds"/>
        /// </summary>
        /// <param name="roleIds"><see cref="string[]"/> available roles ids</param>
        /// <param name="searchTerm">search term</param>
        /// <returns><see cref="IList{UserData}"/> array of available users</returns>
        Task<IQueryable<UserData>> GetAllRoleIds(IEnumerable<string> roleIds, string searchTerm);
    }
}
