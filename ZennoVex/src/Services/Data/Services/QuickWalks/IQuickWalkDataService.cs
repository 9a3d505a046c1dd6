/*
 * Declares the deferrable data service between QuickWalk and QuickWalkData. Several members match
 * the quick walk repository's but return domain objects, and the dataset templates cover location
 * and creator filters.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ZennoVex.Services.Api.Services.QuickWalks;
using ZennoVex.Services.App.Models.QuickWalks;
using ZennoVex.Services.Data.DataSet;
using ZennoVex.Services.Data.Models.QuickWalks;

namespace ZennoVex.Services.Data.Services.QuickWalks
{
    public interface IQuickWalkDataService : IDeferrableDataService<QuickWalk, QuickWalkData>
    {
        Task<IList<QuickWalk>> GetAll(QuickWalkDisplayOptions displayingOptions);
        DataSetTemplate QuickWalksByLocationId { get; }
        DataSetTemplate QuickWalksByLocationIdAndCreatorId { get; }
        DataSetTemplate QuickWalksByCreatorId { get; }

        Task<IList<QuickWalk>> GetAllByLocationId(string locationId);

        /// <summary>
        /// The result is a nullable DateTimeOffset, so a null result must be handled.
        /// </summary>
        Task<System.DateTimeOffset?> GetLastUpdateDate(SynchronizationMode mode, string locationId);

        /// <summary>
        /// Unlike the repository's Task-only DeleteAllNotIn, this returns a DataSetId.
        /// </summary>
        Task<DataSetId> DeleteAllNotIn(IEnumerable<string> ids, SynchronizationMode mode, string locationId);
    }
}
