/*
 * Returns a filtered, paged list of news items. All items are loaded into memory and narrowed step
 * by step by category, search term, owners, keywords and month of update. The list is ordered by
 * newest UpdatedAt first and paged last with Skip and Take. Each filter applies only when its
 * option is set. Filters stack, so an item must pass every active one. Because ordering comes
 * before the filters and each later step keeps input order, the page stays sorted newest first.
 */
using ZennoVex.Services.App.Models.News;
using ZennoVex.Services.Data.Core;
using ZennoVex.Services.Data.Models.News;
using System;
using System.Collections.Generic;
using System.Linq;
using Realms;

namespace ZennoVex.Services.Data.Repositories.News
{
    internal class NewsRepository : Repository<NewsItemData>, INewsRepository
    {
        public async System.Threading.Tasks.Task<IList<NewsItemData>> GetAll(NewsFilterOptions filterOptions)
        {
            var realm = await GetRealmInstanceAsync();
            var query = new RealmQueryBuilder<NewsItemData>();
            var items = query.Build(realm).ToList();
            IEnumerable<NewsItemData> resultItems = null;

            if (filterOptions.Category != null)
            {
                // Category matches compare an item's CategoryId with the selected category's Id.
                resultItems = items.Where(x => x.CategoryId == filterOptions.Category.Id);
            }
            else
            {
                resultItems = items;
            }

            resultItems = resultItems.OrderByDescending(x => x.UpdatedAt);

            if (!string.IsNullOrWhiteSpace(filterOptions.SearchTerm))
            {
                // Title and description match on a case-insensitive substring in the current
                // culture. A keyword must equal the whole term, ignoring case with ordinal
                // comparison.
                resultItems = resultItems.Where(x =>
                    (x.Title != null && x.Title.Contains(filterOptions.SearchTerm, StringComparison.CurrentCultureIgnoreCase))
                    || (x.Description != null && x.Description.Contains(filterOptions.SearchTerm, StringComparison.CurrentCultureIgnoreCase))
                    || x.Keywords.Any(s => s.Equals(filterOptions.SearchTerm, StringComparison.OrdinalIgnoreCase)));
            }

            if (filterOptions.OwnersList?.Count > 0)
            {
                var ownersFilteredItems = new List<NewsItemData>();
                foreach (var item in resultItems)
                {
                    // An item passes when any owner in the list has an Id equal to the item's
                    // Creator.
                    if (filterOptions.OwnersList.FirstOrDefault(x => x.Id == item.Creator) != null)
                    {
                        ownersFilteredItems.Add(item);
                    }
                }

                resultItems = ownersFilteredItems;
            }

            if (filterOptions.KeywordsList?.Count > 0)
            {
                // Only keyword names are compared. Intersect uses the default string comparison,
                // so case must match exactly, and an item needs just one shared keyword.
                var keywordsList = filterOptions.KeywordsList.Select(x => x.Name).ToList();
                var keywordsFilteredItems = new List<NewsItemData>();
                foreach (var item in resultItems)
                {
                    if (item.Keywords?.Count > 0 && keywordsList.Intersect(item.Keywords).Any())
                    {
                        keywordsFilteredItems.Add(item);
                    }
                }

                resultItems = keywordsFilteredItems;
            }

            if (filterOptions.DateUpdatedRange != null)
            {
                // DateTime.Parse reads the range Id as a date and throws a FormatException if the
                // text is not a valid date. Only its year and month are used, so any item updated
                // in that same calendar month passes.
                var selectedUpdatedDate = DateTime.Parse(filterOptions.DateUpdatedRange.Id);
                resultItems = resultItems.Where(x => x.UpdatedAt.HasValue &&
                                               x.UpdatedAt.Value.Year == selectedUpdatedDate.Year &&
                                               x.UpdatedAt.Value.Month == selectedUpdatedDate.Month);
            }

            // Paging runs last, on the filtered and sorted sequence. For example, Skip 20 and Take
            // 10 return items 21 to 30 of the matches.
            resultItems = resultItems.Skip(filterOptions.Skip).Take(filterOptions.Take);

            return resultItems.ToList();
        }
    }
}
