/*
 * Wraps the calendar endpoints of the backend API: a search posted as an ElasticSearch body, plus
 * event details and attachments fetched by id with GET. Each call goes through the inherited
 * ApiService runners, which return the result inside ResponseMetaData.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ZennoVex.Services.Api.Models;
using ZennoVex.Services.Api.Models.Calendar;
using ZennoVex.Services.Api.Models.Common;
using ZennoVex.Services.Api.Models.ElasticSearch;
using ZennoVex.Services.Api.Networking;
using ZennoVex.Services.App.Models.Calendar;
using ZennoVex.Services.App.Models.Common;

namespace ZennoVex.Services.Api.Services.Calendar
{
    internal class CalendarApiService : ApiService, ICalendarApiService
    {
        public async Task<ResponseMetaData<CalendarDto>> GetCalendarItems(ElasticSearchRequest request)
        {
            // Posts an ElasticSearch request and returns the raw DTO without mapping.
            return await this.RunApiCallCustom<CalendarDto>(() =>
                RestWebServiceExtensions.CreatePostRequest("searchapi/calendar")
                    .SetCancelable(false)
                    .AddBody(request));
        }

        public async Task<ResponseMetaData<CalendarEvent>> GetCalendarEvent(string id)
        {
            // RunApiCall takes the DTO type first and the app model type second, and the id is
            // placed into the path as given.
            return await this.RunApiCall<CalendarEventDto, CalendarEvent>(() =>
                RestWebServiceExtensions.CreateGetRequest("api/calendar/event/{0}", id));
        }

        /// <summary>
        /// Note the path uses "events", while the event itself is read from "calendar/event".
        /// </summary>
        public async Task<ResponseMetaData<IList<Attachment>>> GetCalendarEventAttachments(string id)
        {
            // Both type arguments are lists, so the conversion works on the whole attachment list.
            return await this.RunApiCall<IList<AttachmentDto>, IList<Attachment>>(() =>
                RestWebServiceExtensions.CreateGetRequest("api/events/{0}/attachments", id));
        }
    }
}
