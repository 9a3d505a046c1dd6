/*
 * Generic base for search services that keep per-user search options (text, paging, value filters,
 * facets) in the user key-value store and turn them into API search requests. Options are stored
 * under SettingKey; while it is blank, nothing is persisted and GetOptions returns a fresh
 * instance. ResetOptions restores the default facets and clears filters, text and paging.
 * UpdateFacets either resets or just saves, depending on whether facets are already known.
 * OptionsToElasticRequest maps the options to a request, and RemoveLoginLocation can then strip
 * the user's login location from its location filters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ZennoVex.Services.Api.Models.ElasticSearch;
using ZennoVex.Services.Api.Services;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Services.App.Services.Settings;
using ZennoVex.Services.App.Services.UserProfiles;
using ZennoVex.Services.Mappers;
using AutoMapper;
using Splat;

namespace ZennoVex.Services.App.Services.Common
{
    internal class ElasticSearchBaseService<TElasticFacet, TElasticOptions> : NetworkingService, IElasticSearchBaseService<TElasticFacet, TElasticOptions> where TElasticFacet : ElasticFacet where TElasticOptions :  ElasticOptions<TElasticFacet>, new()
    {
        protected IUserKeyValueService UserKeyValueService => Splat.Locator.Current.GetService<IUserKeyValueService>();
        protected IApiMapper ApiMapper => Splat.Locator.Current.GetService<IApiMapper>();
        protected ILocationService LocationService => Splat.Locator.Current.GetService<ILocationService>();
        protected IUserProfileService UserProfileService => Splat.Locator.Current.GetService<IUserProfileService>();

        /// <summary>
        /// A blank or whitespace key turns persistence off: GetOptions returns new defaults and
        /// SaveOptions returns without writing.
        /// </summary>
        protected string SettingKey { get; set; } = string.Empty;

        public ElasticSearchBaseService(IApiService apiService) : base(apiService)
        {
        }

        public virtual Task InitializeOptions() => Task.CompletedTask;

        public async Task<TElasticOptions> GetOptions()
        {
            if (string.IsNullOrWhiteSpace(SettingKey))
            {
                return new TElasticOptions();
            }
            return await UserKeyValueService.GetOrCreate<TElasticOptions>(SettingKey);
        }

        public async Task SaveOptions(TElasticOptions options)
        {
            if (string.IsNullOrWhiteSpace(SettingKey))
            {
                return;
            }

            await UserKeyValueService.Insert(SettingKey, options);
        }

        public async Task<TElasticOptions> GetDefaultOptions()
        {
            var options = await GetOptions();
            // Stored options with no default facets count as never initialized and are replaced by
            // a fresh instance.
            if (options == null || options.DefaultFacets.Count == 0)
            {
                options = new TElasticOptions();
            }
            return options;
        }

        public virtual async Task<TElasticOptions> ResetOptions(TElasticOptions options = null)
        {
            if (options == null)
            {
                options = await GetDefaultOptions();
            }

            // Paging restarts from the first result.
            options.Skip = 0;

            options.ValueFilters = new List<ElasticFilterFacetValue>();

            // FetchFacets gets its own copy of DefaultFacets, so later edits to one list do not
            // change the other.
            options.FetchFacets = new List<TElasticFacet>(options.DefaultFacets);


            options.SearchText = string.Empty;

            // The reset options are saved before being returned, so the next GetOptions sees them
            // too.
            await SaveOptions(options);

            return options;
        }

        public virtual async Task ClearOptions()
        {
            await SaveOptions(new TElasticOptions());
        }

        public virtual Task UpdateOptions() => Task.CompletedTask;

        protected async Task UpdateFacets(TElasticOptions options, IList<TElasticFacet> facets)
        {
            // With the null-conditional, a null list gives null, which is not equal to 0, so only
            // empty lists take the reset branch. In that case the new facets become the defaults
            // and ResetOptions copies them into FetchFacets.
            if (options.DefaultFacets?.Count == 0 || options.FetchFacets?.Count == 0)
            {
                options.DefaultFacets = facets;
                await ResetOptions(options);
            }
            else
            {
                options.FetchFacets = facets;
                await SaveOptions(options);
            }
        }

        protected ElasticSearchRequest OptionsToElasticRequest(TElasticOptions options)
        {
            return new ElasticSearchRequest
            {
                SearchText = options.SearchText,
                Skip = options.Skip,
                Take = options.Take == -1 ? 1000 : options.Take,
                ValueFilters = ApiMapper.Map<IList<ElasticFilterFacetValue>, IList<FacetValueFilterDto>>(options.ValueFilters)
            };
        }

        protected void RemoveLoginLocation(ElasticSearchRequest request)
        {
            // Only the first filter on either location field is edited.
            var facetValueFilterDto = request.ValueFilters.FirstOrDefault(x => x.FieldName == "distLocationIds" || x.FieldName == "preDistLocationIds");

            string loginLocationId = UserProfileService.Profile?.LoginLocation?.Id;

            if (facetValueFilterDto != null && !string.IsNullOrWhiteSpace(loginLocationId))
            {
                // The values are copied to a list, and Remove drops only the first match. For
                // example, ["5","7"] with login location "5" becomes ["7"], while ["5"] alone
                // leaves an empty list and removes the whole filter from the request.
                var values = facetValueFilterDto.Values.ToList();
                values.Remove(loginLocationId);

                if (values.Count == 0)
                {
                    request.ValueFilters.Remove(facetValueFilterDto);
                }
                else
                {
                    facetValueFilterDto.Values = values.ToArray();
                }
            }
        }

        /// <summary>
        /// Passes straight through to LocationService, which queries the API rather than the local
        /// store.
        /// </summary>
        public async Task<IList<OrganizationLocation>> GetOrganizationLocationsChildren(string id, string searchText, int limit)
        {
            return await LocationService.GetOrganizationLocationsChildren(id, searchText, limit);
        }
    }
}
