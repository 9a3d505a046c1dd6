/*
 * Contract for calendar calls: a search request yields calendar items, and an event id yields the
 * event or its attachments.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ZennoVex.Services.Api.Models;
using ZennoVex.Services.Api.Models.Calendar;
using ZennoVex.Services.Api.Models.ElasticSearch;
using ZennoVex.Services.App.Models.Calendar;
using ZennoVex.Services.App.Models.Common;

namespace ZennoVex.Services.Api.Services.Calendar
{
    public interface ICalendarApiService : IApiService
    {
        /// <summary>
        /// Takes an ElasticSearchRequest rather than plain filter values.
        /// </summary>
        Task<ResponseMetaData<CalendarDto>> GetCalendarItems(ElasticSearchRequest request);

        Task<ResponseMetaData<CalendarEvent>> GetCalendarEvent(string id);

		Task<ResponseMetaData<IList<Attachment>>> GetCalendarEventAttachments(string id);
	}
}
