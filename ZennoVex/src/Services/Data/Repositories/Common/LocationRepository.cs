/*
 * Reads location records, either by a set of ids or as a subtree rooted at one location.
 * GetAllByParent loads every location into memory and finds the root. It then collects either the
 * direct children or, via the recursive GetAllChild, every descendant. Children are found by
 * comparing ParentId, turned into a string, with a location Id.
 */
using ZennoVex.Services.Data.Core;
using ZennoVex.Services.Data.Models.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Realms;

namespace ZennoVex.Services.Data.Repositories.Common
{
    internal class LocationRepository : Repository<LocationData>, ILocationRepository
    {
        public async Task<IList<LocationData>> GetAllByParent(string id, bool isAllHierarchy = true)
        {
            var realm = await GetRealmInstanceAsync();

            var query = new RealmQueryBuilder<LocationData>();
            // Every stored location is loaded so the hierarchy can be walked in memory without
            // further queries.
            var originalResult = query.Build(realm).ToList();
            var filteredResult = new List<LocationData>();

            var topItem = originalResult.FirstOrDefault(x => x.Id == id);
            if (topItem == null)
            {
                // An unknown id gives null, not an empty list, so callers must check for null.
                return null;
            }

            // The root location is always first in the result, ahead of its children.
            filteredResult.Add(topItem);
            if (isAllHierarchy)
            {
                // Grouping by ParentId text lets each parent's children be fetched in one lookup
                // step, with no rescan of the whole list per level.
                var lookup = originalResult.ToLookup(c => c.ParentId.ToString());
                filteredResult.AddRange(GetAllChild(lookup, id).ToList());
            }
            else
            {
                // Only the immediate children are added here, with no deeper levels.
                filteredResult.AddRange(originalResult.Where(x => x.ParentId.ToString() == id));
            }

            return filteredResult;
        }

        public async Task<IList<LocationData>> GetAllByIds(IEnumerable<string> ids)
        {
            var realm = await GetRealmInstanceAsync();
            return new RealmQueryBuilder<LocationData>()
                     .In(nameof(LocationData.Id), ids)
                     .Build(realm)
                     .ToList();
        }

        /// <summary>
        /// Adds all children of id first, then each child's descendants in turn. Example: if A has
        /// children B and C and B has child D, calling with A returns B, C, D. An id with no
        /// children gives an empty list.
        /// </summary>
        private IList<LocationData> GetAllChild(ILookup<string, LocationData> lookup, string id)
        {
            var result = new List<LocationData>();
            var locations = lookup[id].ToList();
            if (locations.Count > 0)
            {
                result.AddRange(locations);
                foreach (var location in locations)
                {
                    var res = GetAllChild(lookup, location.Id);
                    if (res != null && res.Count > 0)
                    {
                        result.AddRange(res);
                    }
                }
            }

            return result;
        }
    }
}
