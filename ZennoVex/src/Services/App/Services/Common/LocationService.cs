/*
 * Keeps the local location table in step with the server and answers location questions for the
 * current user. SynchronizeAll fetches locations changed since the stored date and inserts them.
 * It then deletes every local location missing from the server's full id list and refreshes the
 * profile's cached list of the user's location ids. Reads go to the data service; the reporting
 * set depends on the user's permissions. InvalidateLocale clears the stored date when the locale
 * changes, so the next sync asks with no date. Clear removes both the date and all stored
 * locations.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Services.App.Services.Settings;
using ZennoVex.Services.Data.Models.Common;
using ZennoVex.Services.Api.Services.Common;
using ZennoVex.Services.App.Services.UserProfiles;
using ZennoVex.Services.Utilities.Permissions;
using ZennoVex.Services.Data.DataSet;
using ZennoVex.Services.Data.Services.Common;
using ZennoVex.Extensions;
using Splat;

namespace ZennoVex.Services.App.Services.Common
{
    internal class LocationService : SynchronizationService<Location, LocationData>, ILocationService
    {
        protected new ILocationApiService ApiService => (ILocationApiService)base.ApiService;

        protected new ILocationDataService DataService => (ILocationDataService)base.DataService;

        private IUserKeyValueService UserKeyValueService => Splat.Locator.Current.GetService<IUserKeyValueService>();

        private IPermissionService PermissionService => Splat.Locator.Current.GetService<IPermissionService>();

        private IUserProfileService UserProfileService => Splat.Locator.Current.GetService<IUserProfileService>();

        /// <summary>
        /// The reporting template is the default template with a "reporting" level appended;
        /// GetAll(DataSetId) compares against it to serve the permission-based reporting list.
        /// </summary>
        public DataSetTemplate ReportingLocationsDataSetTemplate => DataTemplateExtension.CreateTemplateByAppendingLevels(this.DefaultDataSetTemplate, "reporting");

        internal LocationService(ILocationDataService dataService, ILocationApiService apiService) : base(dataService, apiService)
        {
        }

        public async Task<Location> Get(string id, bool forced = false)
        {
            return await this.RunAsync<Location>(async () =>
            {
                var result = await DataService.Get(id);
                // A local miss triggers a full SynchronizeAll and a second lookup only when forced
                // is true. Even then the result stays null if the server does not have the
                // location.
                if (result == null&&forced==true)
                {
                    await SynchronizeAll();

                    result = await DataService.Get(id);
                }

                return result;
            });
        }

        public async Task<List<long>> GetAllUsersLocationIds()
        {
            // The profile and its primary location must be set, and the primary id must parse as a
            // long, or Convert.ToInt64 throws.
            List<long> result = new List<long> {Convert.ToInt64(UserProfileService.Profile.PrimaryLocation.Id) };
            result.AddRange(UserProfileService.Profile.AdditionalLocationIds);

            // Each of the user's locations is expanded with its whole subtree, one data query per
            // location. Example: primary 1 with children 2 and 3, plus additional 3 with child 4,
            // gives [1,3,2,3,4], and Distinct below reduces it to [1,3,2,4].
            var primaryUsersChildren = await GetWithChild(UserProfileService.Profile.PrimaryLocation.Id, true);

            if (primaryUsersChildren != null && primaryUsersChildren.Any())
            {
                result.AddRange(primaryUsersChildren.Select(x => x.Id.ToLong()));
            }

            foreach (var additionalUserProfileLocationId in UserProfileService.Profile.AdditionalLocationIds)
            {
                var additionalUsersChildren = await GetWithChild(additionalUserProfileLocationId.ToString(),true);

                if (additionalUsersChildren != null && additionalUsersChildren.Any())
                {
                    result.AddRange(additionalUsersChildren.Select(x => x.Id.ToLong()));
                }
            }

            result = result.Distinct().ToList();

            return result;
        }

        public async Task<bool> IsLocationAppliesToCurrentUser(long id)
        {
            // The full id list is rebuilt on every call, not read from the profile's cached copy.
            var locationIds = await GetAllUsersLocationIds();

            return locationIds.Contains(id);
        }

        public async Task<IList<Location>> GetWithChild(string id, bool isAllHierarchy = true)
        {
            return await DataService.GetAllByParent(id,isAllHierarchy);
        }

        public async Task<IList<Location>> GetAllByIds(IEnumerable<string> ids)
        {
            return await DataService.GetAllByIds(ids);
        }

        public async Task<IList<Location>> GetAll()
        {
            return await this.RunAsync<IList<Location>>(async () =>
            {
                return await DataService.GetAll();
            });
        }

        public async Task<IList<Location>> GetAllReporting(string locationId = null)
        {
            if (locationId == null)
            {
                // The checks run in order: P1301 gives every location; P1302 gives the login
                // location and its subtree; otherwise only the login location is returned. A
                // missing login location gives an empty list in the last two cases.
                if (PermissionService.HasP1301Permission())
                {
                    return await GetAll();
                }
                else if (PermissionService.HasP1302Permission())
                {
                    return UserProfileService.Profile.LoginLocation != null ? await GetWithChild(UserProfileService.Profile.LoginLocation.Id, true) : new List<Location>();
                }
                else
                {
                    return UserProfileService.Profile.LoginLocation != null ? new List<Location>() { UserProfileService.Profile.LoginLocation } : new List<Location>();
                }
            }
            else
            {
                // When an explicit location is given, no permission is checked and its whole
                // subtree is returned.
                return await GetWithChild(locationId, true);
            }
        }

        public async Task<IList<Location>> SynchronizeAll()
        {
            DateTime? lastUpdateDate = await UserKeyValueService.Get<DateTime?>(UserSettingsKeys.LocationsLastUpdateDateKey);

            await SynchronizeAsync(
                    async () => await ApiService.GetAll(lastUpdateDate),
                    async (LocationsSynchronizationInfo model) =>
                    {
                        // Max over nullable values yields null when no location has UpdatedAt set.
                        // The latest server timestamp, not the device clock, becomes the next
                        // since-date.
                        DateTime? lastUpdateDateUsers = model.ManagedLocations.Where(x => x.UpdatedAt != null).Max(x => x.UpdatedAt);

                        var dataSetId = await DataService.InsertAll(model.ManagedLocations);

                        // With no timestamps, the stored date is left as it was.
                        if (lastUpdateDateUsers != null)
                        {
                            await UserKeyValueService.Insert(UserSettingsKeys.LocationsLastUpdateDateKey, lastUpdateDateUsers.Value);
                        }

                        // Deletion uses the server's full id list, so locations removed on the
                        // server disappear even when only changes were fetched.
                        var deleteDataSetId = await DataService.DeleteAllNotIn(model.AllLocationsIds);

                        // The merged id covers the data sets touched by both the insert and the
                        // delete.
                        return dataSetId.Merge(deleteDataSetId);
                    });

            // This runs after the sync, so the cached ids reflect the updated table.
            UserProfileService.Profile.PrimaryAdditionalChildrenLocationIds = await GetAllUsersLocationIds();

            return await GetAll();
        }

        protected override async Task<IList<Location>> GetAll(DataSetId dataSetId)
        {
            // The reporting data set is answered by the permission-based GetAllReporting; every
            // other id falls through to the base class.
            if (dataSetId.Equals(ReportingLocationsDataSetTemplate.FillTemplate()))
            {
                return await GetAllReporting();
            }
            else
            {
                return await base.GetAll(dataSetId);
            }
        }

        public async Task InvalidateLocale(string localeSuffix)
        {
            string actualLocaleSuffix = await UserKeyValueService.Get<string>(UserSettingsKeys.LocationsLastLocaleKey);

            // The comparison ignores case, so "EN" and "en" count as the same locale and keep the
            // stored date.
            if (!string.Equals(localeSuffix, actualLocaleSuffix, StringComparison.InvariantCultureIgnoreCase))
            {
                // Clearing the date makes the next SynchronizeAll call the API with a null date.
                await UserKeyValueService.Insert(UserSettingsKeys.LocationsLastUpdateDateKey, (string)null);
                await UserKeyValueService.Insert(UserSettingsKeys.LocationsLastLocaleKey, localeSuffix);
            }
        }

        public async Task Clear()
        {
            await UserKeyValueService.Delete(UserSettingsKeys.LocationsLastUpdateDateKey);

            await DataService.DeleteAll();
        }

        public async Task<IList<OrganizationLocation>> GetOrganizationLocationsChildren(string id, string searchText = null, int limit = 50)
        {
            // This goes to the API, not the local table, so the children are not limited to
            // synchronized locations.
            return await CallApiAsync(async () => await ApiService.GetOrganizationLocationsChildren(id, searchText, limit), useSemaphore: true);
        }

    }
}
