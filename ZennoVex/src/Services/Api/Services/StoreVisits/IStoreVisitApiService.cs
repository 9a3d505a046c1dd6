/*
 * Contract for store visit calls: sync data since a last update date, visits for a list of ids,
 * starting a conduct, deleting, changing status, a filtered list, visit types, and conductors or
 * conductor user roles for a long id and a search string.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ZennoVex.Services.Api.Models;
using ZennoVex.Services.Api.Models.StoreVisits;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Services.App.Models.StoreVisits;

namespace ZennoVex.Services.Api.Services.StoreVisits
{
    public interface IStoreVisitApiService : IApiService
    {
        /// <summary>
        /// Unlike the other GetAll calls, which take a DateTime?, the date here is passed as a
        /// string.
        /// </summary>
        Task<ResponseMetaData<StoreVisitSync>> GetAll(string lastUpdateDate);

        Task<ResponseMetaData<StoreVisitsSynchronizationDto>> Get(IList<string> ids);

        Task<ResponseMetaData<StoreVisitStartConductDto>> StartConduct(string id);

        Task<ResponseMetaData<bool>> Delete(string id);

        /// <summary>
        /// conductedOn is nullable and defaults to null.
        /// </summary>
        Task<ResponseMetaData<bool>> ChangeStatus(string id, StoreVisitStatus newStatus, DateTime? conductedOn = default);

        Task<ResponseMetaData<StoreVisitsAllDto>> GetAllStoreVisitList(StoreVisitsDisplayingOptions options);

        Task<ResponseMetaData<IList<StoreVisitType>>> GetStoreVisitTypes(bool isForFiltering = false);
        Task<ResponseMetaData<IList<User>>> GetConductors(long id, string search);
        Task<ResponseMetaData<IList<StoreVisitConductorUserRole>>> GetConductorsUserRole(long id, string search);
    }
}
