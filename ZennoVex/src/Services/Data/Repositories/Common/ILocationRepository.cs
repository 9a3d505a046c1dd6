namespace ZennoVex.Services.Data.Repositories.Common
{
    using ZennoVex.Services.Data.Models.Common;
    using System.Collections.Generic;
    using System.Threading.Tasks;

    /// <summary>
    /// Internal repository for store locations and their hierarchy.
    /// </summary>
    internal interface ILocationRepository : IRepository<LocationData>
    {
        /// <summary>
        /// Gets all locations with hierarchical children based on a parent location id
        /// </summary>
        /// <param name="id"><see cref="string"/> parental location id</param>
        /// <param name="isAllHierarchy">all children or only direct</param>
        /// <returns><see cref="IList{LocationData}"/> array of available locations</returns>
        Task<IList<LocationData>> GetAllByParent(string id, bool isAllHierarchy = true);

        /// <summary>
        /// Returns the locations with the given ids.
        /// </summary>
        Task<IList<LocationData>> GetAllByIds(IEnumerable<string> ids);
    }
}
