/*
 * Concrete API-search provider built from a loader delegate and an optional default value. Both
 * are fixed at construction, so every search calls the given loader.
 */
using ZennoVex.ViewModels.Popups.Selectors.Models;

namespace ZennoVex.ViewModels.Popups.Selectors.DataProvider
{
    public class SimpleApiSearchDataProvider : ApiSearchDataProvider
    {
        public SimpleApiSearchDataProvider(LoadData loadDataDelegate, INameDataVm defaultValue = null)
        {
            this.LoadDataDelegate = loadDataDelegate;
            this.DefaultValue = defaultValue;
        }

        public override LoadData LoadDataDelegate { get; }

        public override INameDataVm DefaultValue { get; }
    }
}
