/*
 * Contract for quick walk calls: listing minified walks or their ids by SynchronizationMode,
 * creating, updating, reading, deleting, submitting and force closing one walk, and fetching
 * statistics.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ZennoVex.Services.Api.Models;
using ZennoVex.Services.App.Models.QuickWalks;

namespace ZennoVex.Services.Api.Services.QuickWalks
{
    public interface IQuickWalkApiService : IApiService
    {
        /// <summary>
        /// locationId defaults to null and take to 0; lastUpdateDate is nullable.
        /// </summary>
        Task<ResponseMetaData<IList<MinifiedQuickWalk>>> GetAll(SynchronizationMode mode,
            DateTime? lastUpdateDate, string locationId = null, int take = 0);

        /// <summary>
        /// Uses skip where GetAll uses take, and returns a List of ids instead of an IList of
        /// walks.
        /// </summary>
        Task<ResponseMetaData<List<string>>> GetAllIds(SynchronizationMode mode, string locationId = null, int skip = 0);

        Task<ResponseMetaData<string>> Create(QuickWalk quickWalk);

        Task<ResponseMetaData<string>> Update(QuickWalk quickWalk);

        Task<ResponseMetaData<QuickWalk>> Get(string id);

        Task<ResponseMetaData<bool>> DeleteQuickWalk(string id);

        Task<ResponseMetaData<bool>> SubmitQuickWalk(string id);

        Task<ResponseMetaData<bool>> ForceCloseQuickWalk(string id);

        Task<ResponseMetaData<QuickWalkStatistic>> GetStatistic();
    }
}
