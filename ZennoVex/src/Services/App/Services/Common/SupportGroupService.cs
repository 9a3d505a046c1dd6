/*
 * Caches support groups locally and refreshes them from the API when the stored date reads as
 * outdated or a caller forces it. Get and GetAll read the local store first. They call
 * SynchronizeAll only when nothing was found and forced is set, then read the store again.
 * GetSupportGroupsForTicket goes straight to the API through CallApiAsync and stores nothing.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ZennoVex.Services.Api.Models;
using ZennoVex.Services.Api.Services.Common;
using ZennoVex.Services.App.Extensions;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Services.App.Services.Settings;
using ZennoVex.Services.Data.DataSet;
using ZennoVex.Services.Data.Models.Common;
using ZennoVex.Services.Data.Services.Common;
using Splat;

namespace ZennoVex.Services.App.Services.Common
{
    internal class SupportGroupService : SynchronizationService<SupportGroup, SupportGroupData>, ISupportGroupService
    {
        protected new ISupportGroupApiService ApiService => (ISupportGroupApiService)base.ApiService;

        protected new ISupportGroupDataService DataService => (ISupportGroupDataService)base.DataService;

        private IUserKeyValueService UserKeyValueService => Locator.Current.GetService<IUserKeyValueService>();

        internal SupportGroupService(ISupportGroupDataService dataService, ISupportGroupApiService apiService) : base(dataService, apiService)
        { }

        public async Task<SupportGroup> Get(string id, bool forced = false)
        {
            return await RunAsync(async () =>
            {
                var data = await DataService.Get(id);
                // A miss without forced returns null and makes no API call.
                if (data == null && forced)
                {
                    await SynchronizeAll(forced);
                    data = await DataService.Get(id);
                }

                return data;
            });
        }

        public async Task<IList<SupportGroup>> GetAll(bool onlyUserSupport = false, bool forced = false)
        {
            return await RunAsync(async () =>
            {
                var supportGroups = await DataService.GetAll(onlyUserSupport);
                // Only an empty list triggers a forced sync; a null result leaves
                // supportGroups?.Count null, so no sync runs and null is returned.
                if (supportGroups?.Count == 0 && forced)
                {
                    var newSupportGroups = await SynchronizeAll(forced);
                    if (newSupportGroups != null)
                    {
                        // The sync returns the full set, so the store is queried again to apply
                        // the onlyUserSupport filter. A null sync result keeps the empty list.
                        supportGroups = onlyUserSupport ? await DataService.GetAll(onlyUserSupport) : newSupportGroups;
                    }
                }
                return supportGroups;
            });
        }

        public async Task<IList<SupportGroup>> GetSupportGroupsForTicket(string ticketId, string ticketLocationId, string filter)
        {
            return await CallApiAsync(async () =>
            {
                return (await (ApiService).GetSupportGroupsForTicket(ticketId, ticketLocationId, filter));
            }, null);
        }

        public async Task<IList<SupportGroup>> SynchronizeAll(bool forced = false)
        {
            var lastUpdate = await UserKeyValueService.Get<DateTime>("USER_GROUPS_LAST_UPDATE_DATE");
            // Either an outdated date or forced starts a full fetch; otherwise the method returns
            // the stored groups with no network call.
            if (lastUpdate.IsUserMistDataOutdated() || forced)
            {
                return await SynchronizeAsync(async () =>
                {
                    return await ApiService.GetAll();
                },
                async (model) =>
                {
                    // The whole stored set is replaced and only then is the date saved, so a
                    // failed replace leaves the old date in place.
                    var dataSetId = await DataService.ReplaceAll(model);

                    await UserKeyValueService.Insert("USER_GROUPS_LAST_UPDATE_DATE", DateTime.UtcNow);
                    return dataSetId;
                }, null, nameof(SynchronizeAll));
            }

            // Calls GetAll with its default argument, which returns every stored group rather than
            // only the user-support ones.
            return await DataService.GetAll();
        }
    }
}
