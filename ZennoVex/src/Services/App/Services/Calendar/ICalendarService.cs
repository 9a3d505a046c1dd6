/*
 * Calendar access built on the search base contract with CalendarFacet and CalendarOptions, so
 * option handling comes from there; it adds item listing, event details by id and event
 * attachments.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ZennoVex.Services.App.Models;
using ZennoVex.Services.App.Models.Calendar;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Services.App.Services.Common;

namespace ZennoVex.Services.App.Services.Calendar
{
    public interface ICalendarService : IElasticSearchBaseService<CalendarFacet, CalendarOptions>
    {
        Task<IList<CalendarItem>> GetCalendarItems();

        Task<CalendarEvent> GetEventDetails(string id);

        /// <summary>
        /// Only the attachment call accepts a cancellation token, which defaults to none.
        /// </summary>
        Task<IList<Attachment>> GetEventAttachments(string id, CancellationToken cancellationToken = default);
    }
}
