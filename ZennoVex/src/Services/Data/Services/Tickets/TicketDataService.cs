/*
 * Stores tickets fetched for one filter (group, range status and support group) and reads them
 * back by that same filter. MergeAll stamps each ticket with the filter's support group and maps
 * it. It then copies detail fields from matching stored records and passes the list to the
 * repository merge with three conditions built from the filter. Both public filter methods return
 * null when the filter is null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ZennoVex.Extensions;
using ZennoVex.Services.App.Models.Tickets;
using ZennoVex.Services.Data.DataSet;
using ZennoVex.Services.Data.Models.Tickets;
using ZennoVex.Services.Data.Repositories;
using ZennoVex.Services.Data.Repositories.Tickets;

namespace ZennoVex.Services.Data.Services.Tickets
{
    internal class TicketDataService : DataService<Ticket, TicketData>, ITicketDataService
    {
        private new ITicketRepository Repository => (ITicketRepository)base.Repository;

        public TicketDataService(ITicketRepository ticketRepository) : base(ticketRepository) { }

        public async Task<Ticket> GetByUniqueGuid(string uniqueGuid)
        {
            try
            {
                return await ExecuteAndMapOne(async () => await Repository.GetByUniqueGuid(uniqueGuid));
            }
            catch (Exception e)
            {
                e.TrackError();
                throw;
            }
        }

        public async Task<DataSetId> MergeAll(IEnumerable<Ticket> entities, TicketsFilterOptions filterOptions)
        {
            if (filterOptions == null)
                return null;

            try
            {
                // The support group is set on the domain entities before mapping, so the mapped
                // data carries it.
                foreach (var entity in entities)
                    entity.SupportGroup = filterOptions.SupportGroup;

                var data = MapToDataList(entities);

                await RetainExtendedData(filterOptions, data);

                // Each condition pairs a TicketData collection name with a filter value cast to
                // int; a missing support group becomes 0.
                await Repository.MergeAll(data, new MergeConditionProperty(nameof(TicketData.TicketGroups), (int)filterOptions.Group),
                                                new MergeConditionProperty(nameof(TicketData.TicketRanges), (int)filterOptions.RangeStatus),
                                                new MergeConditionProperty(nameof(TicketData.SupportGroups), filterOptions.SupportGroup?.Id.ToInt() ?? 0));
                    return GetDataSetId(data);
            }
            catch (Exception e)
            {
                // Reads the file line number of the exception's top stack frame, which is 0 when
                // no debug symbols are available. The exception is logged with that number and not
                // rethrown, so the method returns null.
                int line = new System.Diagnostics.StackTrace(e, true).GetFrame(0).GetFileLineNumber();
                e.TrackError($" line {line}");
            }

            return null;
        }

        /// <summary>
        /// Reads the stored tickets for the filter, passing true as the second argument. For each
        /// incoming record also found among them, it copies the custom form and the custom fields,
        /// history, merged, attachments, followers and support group JSON from the stored copy, and
        /// sets All to true.
        /// </summary>
        private async Task RetainExtendedData(TicketsFilterOptions filterOptions, IEnumerable<TicketData> data)
        {
            var existingData = await Repository.GetAll(filterOptions, true);

            // Intersect uses TicketData's own equality; the dictionary lookup below then matches
            // records by Id.
            var mergedData = data.Intersect(existingData);
            // ToDictionary throws if two stored records share an Id.
            var dictionaryData = existingData.ToDictionary(x => x.Id, x => x);

            foreach (var item in mergedData)
            {
                var existingItem = dictionaryData.GetValueOrDefault(item.Id);
                if (existingItem != null)
                {
                    item.All = true;
                    item.CustomFormGuid = existingItem.CustomFormGuid;
                    item.CustomFieldsJSON = existingItem.CustomFieldsJSON;
                    item.HistoryJSON = existingItem.HistoryJSON;
                    item.MergedJSON = existingItem.MergedJSON;
                    item.AttachmentsJSON = existingItem.AttachmentsJSON;
                    item.FollowersJSON = existingItem.FollowersJSON;
                    item.SupportGroupJSON = existingItem.SupportGroupJSON;
                }
            }
        }

        public async Task<IList<Ticket>> GetAll(TicketsFilterOptions filterOptions)
        {
            if (filterOptions == null)
                return null;

            // Passes false as the second argument, where RetainExtendedData passes true.
            var dataList = await Repository.GetAll(filterOptions, false);

            return MapToEntitiesList(dataList);
        }
    }
}
