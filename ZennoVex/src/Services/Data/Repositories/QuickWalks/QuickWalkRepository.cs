/*
 * Reads and prunes the locally stored quick walks in a Realm database by composing LINQ queries
 * over QuickWalkData. GetAll narrows by location, status and creator inside the query, sorts
 * there, then applies the free-text search in memory. The sync helpers share
 * InSynchronizationScope, which splits records by closed or non-closed ServerStatus and an
 * optional location. Because they share it, the ids GetAddIdsLocal reports and the records
 * DeleteAllNotIn removes cover the same scope. getLastUpdateDate uses the same split to read an
 * UpdatedAt value for that scope.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Realms;
using ZennoVex.Services.Api.Services.QuickWalks;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Services.App.Models.QuickWalks;
using ZennoVex.Services.Data.Core;
using ZennoVex.Services.Data.Models.QuickWalks;
using ZennoVex.Extensions;

namespace ZennoVex.Services.Data.Repositories.QuickWalks
{
    internal class QuickWalkRepository : DeferrableRepository<QuickWalkData>, IQuickWalkRepository
    {
        /// <summary>
        /// Every query filter below is OR-ed with IsLocal, so local walks pass the location, status
        /// and creator conditions. They are still dropped when IsDeleted is set or when they fail
        /// the search term.
        /// </summary>
        public async Task<IList<QuickWalkData>> GetAll(QuickWalkDisplayOptions displayingOptions)
        {
            var realm = await GetRealmInstanceAsync();

            var builder = new RealmQueryBuilder<QuickWalkData>();
            var query = builder
                .Build(realm)
                .Where(x => !x.IsDeleted);

            // Location, Filter and Sorting are dereferenced without checks, so displayingOptions
            // must carry all three.
            var locationId = displayingOptions.Location.Id;
            // Status is stored as an int, so the filter enum is compared through its ordinal. It
            // is computed even for All, where no branch uses it.
            var statusInt = EnumExtensions.Ordinal(displayingOptions.Filter.Value);
            
            // Exactly one branch applies. With a status and a location, both must match. With only
            // a location, for example Filter All and location "L1", the second branch applies.
            // With only a status, the third applies. With neither, nothing is restricted.
            if (displayingOptions.Filter.Value != QuickWalkStatus.All && !string.IsNullOrEmpty(locationId))
            {
                query = query
                    .Where(x => (x.LocationId == locationId && x.Status == statusInt) || x.IsLocal);
            }
            else if (!string.IsNullOrEmpty(locationId))
            {
                query = query
                    .Where(x => x.LocationId == locationId || x.IsLocal);
            }
            else if(displayingOptions.Filter.Value != QuickWalkStatus.All)
            {
                query = query.Where(x => x.Status == statusInt || x.IsLocal);
            }

            // The pattern match applies this filter only when Creator and its Id are both
            // non-null.
            if (displayingOptions.Creator?.Id is string creatorId)
            {
                query = query
                    .Where(x => x.CreatorId == creatorId || x.IsLocal);
            }

            // With Order.None, or a SortType outside the three cases, the query keeps the
            // database's own order.
            if (displayingOptions.Sorting.Order != Order.None)
            {
                var desc = displayingOptions.Sorting.Order == Order.Descending;
                switch (displayingOptions.Sorting.SortType)
                {
                    case QuickWalkSortingType.Title:
                        query = desc
                            ? query.OrderByDescending(x => x.Title)
                            : query.OrderBy(x => x.Title);
                        break;
                    case QuickWalkSortingType.Creator:
                        query = desc
                            ? query.OrderByDescending(x => x.CreatorName)
                            : query.OrderBy(x => x.CreatorName);
                        break;
                    case QuickWalkSortingType.CreatedDate:
                        query = desc
                            ? query.OrderByDescending(x => x.CreatedAt)
                            : query.OrderBy(x => x.CreatedAt);
                        break;
                }
            }

            // The search runs on the materialized list using ordinal, case-insensitive Contains on
            // Title or Id. Where keeps the order already applied.
            var result = query.ToList();

            if (!string.IsNullOrWhiteSpace(displayingOptions.SearchTerm))
            {
                result = result
                    .Where(x => (!string.IsNullOrWhiteSpace(x.Title) && x.Title.Contains(displayingOptions.SearchTerm, StringComparison.OrdinalIgnoreCase)) ||
                                (!string.IsNullOrWhiteSpace(x.Id) && x.Id.Contains(displayingOptions.SearchTerm, StringComparison.OrdinalIgnoreCase))).ToList();
            }

            return result;
        }

        /// <summary>
        /// A null or empty locationId returns every non-deleted walk instead of filtering.
        /// </summary>
        public Task<IList<QuickWalkData>> GetAllByLocationId(string locationId)
        {
            if (!string.IsNullOrEmpty(locationId))
            {
                return this.GetAll(x => x.LocationId == locationId && !x.IsDeleted);
            }

            return this.GetAll(x => !x.IsDeleted);
        }

        /// <summary>
        /// Only OnlyClosed and OnlyNonClosed are accepted; any other mode throws. The result is
        /// null when no record matches. Unlike GetAddIdsLocal, this query does not exclude
        /// IsDeleted records.
        /// </summary>
        public async Task<DateTimeOffset?> getLastUpdateDate(SynchronizationMode mode, string locationId)
        {
            var closedInt = EnumExtensions.Ordinal(QuickWalkStatus.Closed);

            IQueryable<QuickWalkData> query;

            switch (mode)
            {
                case SynchronizationMode.OnlyClosed:
                    // UpdatedAt goes to the base GetAll as its second argument, and LastOrDefault
                    // below takes the final record of what it returns.
                    query = (await this.GetAll(x => x.ServerStatus == closedInt, x => x.UpdatedAt));
                    break;
                case SynchronizationMode.OnlyNonClosed:
                    query = (await this.GetAll(x => x.ServerStatus != closedInt, x => x.UpdatedAt));
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(mode), mode, null);
            }

            // Only null skips the location filter. An empty string restricts to records whose
            // LocationId is empty.
            if (locationId != null)
            {
                query = query.Where(x => x.LocationId == locationId);
            }

            return query.LastOrDefault()?.UpdatedAt;
        }

        public async Task DeleteAllNotIn(IEnumerable<string> ids, SynchronizationMode mode, string locationId)
        {
            var builder = new RealmQueryBuilder<QuickWalkData>();
            // The Id condition is placed on the builder before any realm exists. Build runs later
            // against the realm handed in by the write.
            builder.In(nameof(QuickWalkData.Id), ids, true);

            var realm = await GetRealmInstanceAsync();

            // The deletion has to run inside a write transaction, on a query of the realm that the
            // write hands in.
            await realm.WriteAsync(rlm =>
            {
                // Scoping by mode and location keeps the deletion to the same status group and
                // location that GetAddIdsLocal reports for that sync.
                DeleteAllInternal(rlm, InSynchronizationScope(builder.Build(rlm), mode, locationId));
            });
        }

        public async Task<List<string>> GetAddIdsLocal(SynchronizationMode mode, string locationId = null)
        {
            var realm = await GetRealmInstanceAsync();
            var builder = new RealmQueryBuilder<QuickWalkData>();
            var query = builder.Build(realm)
                .Where(x => !x.IsDeleted);

            // AsEnumerable moves the Id projection into memory after the scoped query has been
            // evaluated.
            return InSynchronizationScope(query, mode, locationId).AsEnumerable().Select(x => x.Id).ToList();
        }

        /// <summary>
        /// The walks of the sync scope: closed or not closed as mode says, and of locationId when
        /// it is given.
        /// </summary>
        private static IQueryable<QuickWalkData> InSynchronizationScope(IQueryable<QuickWalkData> query, SynchronizationMode mode, string locationId)
        {
            // The scope tests ServerStatus, while the display filter in GetAll tests Status.
            var closedInt = EnumExtensions.Ordinal(QuickWalkStatus.Closed);

            switch (mode)
            {
                case SynchronizationMode.OnlyClosed:
                    query = query.Where(x => x.ServerStatus == closedInt);
                    break;
                case SynchronizationMode.OnlyNonClosed:
                    query = query.Where(x => x.ServerStatus != closedInt);
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(mode), mode, null);
            }

            // As in getLastUpdateDate, only null means all locations.
            if (locationId != null)
            {
                query = query.Where(x => x.LocationId == locationId);
            }

            return query;
        }
    }
}
