/*
 * Checks that the selector's local search keeps items whose name contains the search text in any
 * letter case, and hands back the given list itself when the text is empty.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xunit;
using ZennoVex.ViewModels.Popups.Selectors.DataProvider;
using ZennoVex.ViewModels.Popups.Selectors.Models;

namespace ZennoVex.Tests.ViewModels
{
    public class SelectorLocalSearchTests
    {
        [Fact]
        public async Task LocalSearchKeepsItemsWhoseNameContainsTheTextIgnoringCase()
        {
            var provider = new SimpleLocalSearchDataProvider(_ => Task.FromResult<IEnumerable<INameDataVm>>(null));
            var items = new List<INameDataVm>
            {
                new SimpleNameDataItem("London Store"),
                new SimpleNameDataItem("Paris Store"),
                new SimpleNameDataItem(null),
                new SimpleNameDataItem("Little LONDON")
            };

            var found = await provider.SearchItemsDelegate("london", items);

            // Matches keep their input order.
            Assert.Equal(new[] { "London Store", "Little LONDON" }, found.Select(i => i.Name));
            // Same requires the identical list instance, not an equal copy.
            Assert.Same(items, await provider.SearchItemsDelegate(string.Empty, items));
        }
    }
}
