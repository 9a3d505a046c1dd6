/*
 * Persists quick walks and keeps the local store in step with a set of ids. Templates add
 * LocationId and CreatorId levels for grouping data sets. DeleteAllNotIn compares local ids for a
 * synchronization mode and location with the ids given and removes the rest in batches. Reads map
 * repository rows through the base mapping helpers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ZennoVex.Extensions;
using ZennoVex.Services.Api.Services.QuickWalks;
using ZennoVex.Services.App.Models.QuickWalks;
using ZennoVex.Services.App.Models.Tasks;
using ZennoVex.Services.Data.DataSet;
using ZennoVex.Services.Data.Models.QuickWalks;
using ZennoVex.Services.Data.Repositories;
using ZennoVex.Services.Data.Repositories.QuickWalks;

namespace ZennoVex.Services.Data.Services.QuickWalks
{
    internal class QuickWalkDataService : DeferrableDataService<QuickWalk, QuickWalkData>, IQuickWalkDataService
    {
        /// <summary>
        /// These three templates extend the default by LocationId, by LocationId then CreatorId,
        /// and by CreatorId alone.
        /// </summary>
        public DataSetTemplate QuickWalksByLocationId => DefaultDataSetTemplate.CreateTemplateByAppendingLevels("LocationId");
        public DataSetTemplate QuickWalksByLocationIdAndCreatorId => DefaultDataSetTemplate.CreateTemplateByAppendingLevels("LocationId", "CreatorId");
        public DataSetTemplate QuickWalksByCreatorId => DefaultDataSetTemplate.CreateTemplateByAppendingLevels("CreatorId");

        protected IQuickWalkRepository Repository => (IQuickWalkRepository)base.Repository;
        public QuickWalkDataService(IDeferrableRepository<QuickWalkData> repository) : base(repository)
        { }

        public async Task<IList<QuickWalk>> GetAllByLocationId(string locationId)
        {
            return await ExecuteAndMapList(() => Repository.GetAllByLocationId(locationId));
        }
        public Task<DateTimeOffset?> GetLastUpdateDate(SynchronizationMode mode, string locationId)
        {
            // Passed straight to the repository with the same mode and location.
            return Repository.getLastUpdateDate(mode, locationId);
        }

        public async Task<DataSetId> DeleteAllNotIn(IEnumerable<string> ids, SynchronizationMode mode, string locationId)
        {
            try
            {
                var localIds = await GetAllIdsLocal(mode, locationId);
                // A null ids list counts as empty, so every local id for that mode and location is
                // selected for deletion.
                var idsToDelete = localIds.Except(ids?.ToList() ?? new List<string>()).ToList();

                if (idsToDelete?.Count > 0)
                {
                    // Deletes in batches of 1000 ids; for example, 2500 ids run the loop three
                    // times, deleting 1000, 1000 and then 500.
                    while (idsToDelete.Count > 0)
                    {
                        var data = await Repository.GetAllByIdsIn(idsToDelete.Take(1000));
                        await Repository.DeleteAll(data);
                        idsToDelete = idsToDelete.Skip(1000).ToList();
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and not rethrown, so a failed batch leaves later ids in place
                // while the caller still gets the broadcast id.
                ex.TrackError();
            }

            return GetGlobalBroadcastId();
        }

        public async Task<IList<QuickWalk>> GetAll(QuickWalkDisplayOptions displayingOptions)
        {
            var data = await Repository.GetAll(displayingOptions);
            return MapToEntitiesList(data);
        }

        public async Task<IList<QuickWalk>> GetAllNonLocal()
        {
            return await ExecuteAndMapList(Repository.GetAllNonLocal);
        }

        private async Task<List<string>> GetAllIdsLocal(SynchronizationMode mode, string locationId = null)
        {
            // Forwards to the repository's GetAddIdsLocal with the same mode and optional
            // location.
            return await Repository.GetAddIdsLocal(mode, locationId);
        }
    }
}
