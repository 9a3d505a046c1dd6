/*
 * Wraps the quick-walk endpoints of the tasks API. Each public method builds its HTTP request
 * inside a lambda and hands that factory to one of the ApiService RunApiCall variants, which
 * return a ResponseMetaData carrying the result and ApiStateData. Sync calls send a
 * QuickWalksSynchronizationRequestDto in a PUT body, with the mode sent as its enum name and the
 * location id converted to a nullable long. Id synchronization pages itself by recursion in
 * 50000-id pages. Create and Update map the app model to QuickWalkDto2 with AutoMapper before
 * sending.
 */
using System;
using ZennoVex.Services.Api.Core;
using ZennoVex.Services.Api.Models;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using AutoMapper;
using ZennoVex.Extensions;
using ZennoVex.Services.Api.Models.QuickWalks;
using ZennoVex.Services.Api.Networking;
using ZennoVex.Services.App.Models.QuickWalks;
using System.Collections.Generic;
using System.Linq;

namespace ZennoVex.Services.Api.Services.QuickWalks
{
    public class QuickWalkApiService : ApiService, IQuickWalkApiService
    {
        /// <summary>
        /// Page size for GetAllIds. A page that comes back this full is taken to mean more ids
        /// remain.
        /// </summary>
        private const int IdsLimit = 50000;

        /// <summary>
        /// Sends the filter in a PUT body. lastUpdateDate and take are passed through unchanged, so
        /// a null date and the default 0 reach the server as given.
        /// </summary>
        public async Task<ResponseMetaData<IList<MinifiedQuickWalk>>> GetAll(SynchronizationMode mode, DateTime? lastUpdateDate, string locationId = null, int take=0)
        {
            var synchronizationRequestDto = new QuickWalksSynchronizationRequestDto()
            {
                LocationId = locationId.ToNullableLong(),
                LastUpdateDate = lastUpdateDate,
                Mode = mode.ToString(),
                Take = take
            };
            return await RunApiCallCustom<IList<QuickWalkDto2>, IList<MinifiedQuickWalk>>(() =>
                CreatePutRequest("tasks-api/api/v1/quickwalks/mobilelist").AddBody(synchronizationRequestDto));
        }

        public async Task<ResponseMetaData<List<string>>> GetAllIds(SynchronizationMode mode, string locationId = null, int skip = 0)
        {
            var synchronizationRequestDto = new QuickWalksSynchronizationRequestDto()
            {
                LocationId = locationId.ToNullableLong(),
                Skip = skip,
                Mode = mode.ToString(),
                Take = IdsLimit
            };

            var result = await RunApiCallCustom<IList<long>, List<string>>(() =>
                CreatePutRequest("tasks-api/api/v1/quickwalks/mobilelist/ids").AddBody(synchronizationRequestDto));

            // Recursion continues while a page is full. Example: 120000 ids load as 50000 (skip
            // 0), 50000 (skip 50000) and 20000 (skip 100000). The last page is short, so recursion
            // stops and 120000 ids are returned.
            if (result.IsSuccess && result.Response?.Count >= IdsLimit)
            {
                var additionalIdsResult = await GetAllIds(mode, locationId, skip + result.Response.Count);
                // A failed later page adds no ids, and its ApiStateData replaces this page's. The
                // caller then sees the state of the deepest call, even though the ids already
                // fetched are kept.
                result.Response.AddRange(additionalIdsResult.Response ?? new List<string>());
                result.ApiStateData = additionalIdsResult.ApiStateData;
            }

            return result;
        }

        public async Task<ResponseMetaData<string>> Create(QuickWalk quickWalk)
        {
            return await RunApiCallCustom<string>(() =>
                CreatePostRequest("tasks-api/api/v1/quickwalks/").AddBody(Mapper.Map<QuickWalk, QuickWalkDto2>(quickWalk)));
        }

        public async Task<ResponseMetaData<string>> Update(QuickWalk quickWalk)
        {
            // The id goes into the route and, through the mapped DTO, also into the body.
            return await RunApiCallCustom<string>(() =>
                CreatePutRequest("tasks-api/api/v1/quickwalks/{0}", quickWalk.Id).AddBody(Mapper.Map<QuickWalk, QuickWalkDto2>(quickWalk)));
        }

        public async Task<ResponseMetaData<QuickWalk>> Get(string id)
        {
            return await RunApiCallCustom<QuickWalkDto2, QuickWalk>(() => CreateGetRequest("tasks-api/api/v1/quickwalks/{0}", id));
        }

        public Task<ResponseMetaData<bool>> DeleteQuickWalk(string id)
        {
            // The delete endpoint takes ids as a query parameter and is called with PUT; here it
            // carries just the one id.
            return RunApiCallHasResponse(() => CreatePutRequest("tasks-api/api/v1/quickwalks/delete?ids={0}", id));
        }

        public Task<ResponseMetaData<bool>> SubmitQuickWalk(string id)
        {
            return RunApiCallHasResponse(() => CreatePutRequest("tasks-api/api/v1/quickwalks/{0}/submit", id));
        }

        public Task<ResponseMetaData<bool>> ForceCloseQuickWalk(string id)
        {
            return RunApiCallHasResponse(() => CreatePutRequest("tasks-api/api/v1/quickwalks/{0}/forceclose", id));
        }

        public async Task<ResponseMetaData<QuickWalkStatistic>> GetStatistic()
        {
            // Unlike the other calls, this goes to an api/ route through RunApiCall, and the
            // locationId placeholder is filled with an empty value.
            return await RunApiCall<QuickWalkStatisticDto, QuickWalkStatistic>(() =>
                CreateGetRequest("api/quickwalks/statistics?locationId={0}",""));
        }
    }
}
