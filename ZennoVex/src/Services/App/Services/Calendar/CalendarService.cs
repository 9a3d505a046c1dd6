/*
 * Fetches calendar items, event details and event attachments from the calendar API, building each
 * item search from the stored calendar options. GetCalendarItems loads the options, turns them
 * into an Elastic Search request limited to a date window, feeds any returned facets back into the
 * options through UpdateFacets, and maps the result DTOs to app models. InitializeOptions makes
 * the same request, but only while no default facets exist yet. UpdateOptions just reruns
 * GetCalendarItems. Every API call here passes ignoreErrors: true.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using AutoMapper;
using Splat;
using ZennoVex.Extensions;
using ZennoVex.Services.Api.Models;
using ZennoVex.Services.Api.Models.ElasticSearch;
using ZennoVex.Services.Api.Services;
using ZennoVex.Services.Api.Services.Calendar;
using ZennoVex.Services.App.Models.Calendar;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Services.App.Services.Common;
using ZennoVex.Services.Api.Models.Calendar;

namespace ZennoVex.Services.App.Services.Calendar
{
    internal class CalendarService : ElasticSearchBaseService<CalendarFacet, CalendarOptions>, ICalendarService
    {
        /// <summary>
        /// The base class keeps the service as IApiService, so the instance given to the
        /// constructor must implement ICalendarApiService or this cast throws on first use.
        /// </summary>
        protected ICalendarApiService ApiService => (ICalendarApiService)base.ApiService;

        public CalendarService(IApiService apiService)
            : base(apiService)
        {
            // Set in the constructor so the key is in place before any GetOptions or SaveOptions
            // call.
            SettingKey = "CALENDAR_DISPLAY_OPTIONS";
        }

        public async Task<IList<CalendarItem>> GetCalendarItems()
        {
            var options = await GetOptions();

            var response = await CallApiAsync(async () =>
            {
                return await ApiService.GetCalendarItems(OptionsToElasticRequest(options));
            }, ignoreErrors: true);


            // A null response or null Results returns null, and any facets in that response are
            // then left unapplied.
            if (response?.Results == null)
            {
                return null;
            }
            // Facets are optional, and when present they update the options before the items are
            // returned.
            if (response.Facets != null)
            {
                var facets = ApiMapper.Map<IList<CalendarFacetDto>, IList<CalendarFacet>>(response.Facets);
                await UpdateFacets(options, facets);
            }
            return ApiMapper.Map<IList<CalendarItemDto>, IList<CalendarItem>>(response.Results);
        }


        public async Task<CalendarEvent> GetEventDetails(string id)
        {
            return await CallApiAsync(async () =>
            {
                return await ApiService.GetCalendarEvent(id);
            }, ignoreErrors: true);
        }

        public async Task<IList<Attachment>> GetEventAttachments(string id, CancellationToken cancellationToken = default)
        {
            return await CallApiAsync(async () =>
            {
                return await ApiService.GetCalendarEventAttachments(id);
            }, ignoreErrors: true);
        }

        public override async Task InitializeOptions()
        {
            var options = await GetOptions();
            // Facets are already known, so the network call is skipped.
            if (options.DefaultFacets.Count > 0)
            {
                return;
            }
            var response = await CallApiAsync(async () =>
            {
                return await ApiService.GetCalendarItems(OptionsToElasticRequest(options));
            }, ignoreErrors: true);
            if (response?.Facets == null)
            {
                return;
            }
            var facets = ApiMapper.Map<IList<CalendarFacetDto>, IList<CalendarFacet>>(response.Facets);
            await UpdateFacets(options, facets);
        }

        public override async Task<CalendarOptions> ResetOptions(CalendarOptions options = null)
        {
            options = await base.ResetOptions(options);

            // After the base reset, a task view is preselected: first the value whose Id equals
            // PreselectedValue, otherwise the one with the lowest Order. For example, values with
            // orders 3 and 1 and no match pick the order 1 value.
            var taskViewFacet = options.DefaultFacets.FirstOrDefault(x => x.Id == "taskViews");
            if (taskViewFacet?.Values != null)
            {
                var firstValue = taskViewFacet.Values.FirstOrDefault(x => x.Id == taskViewFacet.PreselectedValue) ??
                                 taskViewFacet.Values.OrderBy(x => x.Order).FirstOrDefault();
                if (firstValue != null)
                {
                    options.SetValueFilter("taskViews", firstValue.Id);
                }
            }

            // Saved even when there is no taskViews facet, so the reset from the base is always
            // persisted.
            await SaveOptions(options);
            return options;
        }

        public override async Task UpdateOptions()
        {
            await GetCalendarItems();
        }

        protected ElasticSearchRequest OptionsToElasticRequest(CalendarOptions options)
        {
            var request = base.OptionsToElasticRequest(options);
            RemoveLoginLocation(request);

            // Replaces any range filters the base request carried. An item must start on or after
            // StartDate and end on or before EndDate, so events that cross either edge of the
            // window are excluded.
            request.RangeFilters = new List<FacetRangeFilter>
            {
                new FacetRangeFilterDateTime
                {
                    FieldName = "startDate",
                    GreaterThanOrEqual = options.StartDate
                },
                new FacetRangeFilterDateTime
                {
                    FieldName = "endDate",
                    LessThanOrEqual = options.EndDate
                }
            };
            return request;
        }
    }
}
