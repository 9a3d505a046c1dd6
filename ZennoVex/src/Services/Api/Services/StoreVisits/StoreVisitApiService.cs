/*
 * Client for the store-visit endpoints. Each method builds its request inside a factory lambda and
 * passes it to an ApiService RunApiCall variant, getting back a ResponseMetaData. Reads return
 * DTOs or mapped app models. Status changes go through ChangeStatus, which picks the reopen or
 * complete endpoint, both reached with GET. The list query flattens a StoreVisitsDisplayingOptions
 * object into twelve query parameters, with fixed values sent for missing filters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using AutoMapper;
using ZennoVex.Extensions;
using ZennoVex.Services.Api.Models;
using ZennoVex.Services.Api.Models.Common;
using ZennoVex.Services.Api.Models.StoreVisits;
using ZennoVex.Services.Api.Networking;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Services.App.Models.StoreVisits;

namespace ZennoVex.Services.Api.Services.StoreVisits
{
    class StoreVisitApiService : ApiService, IStoreVisitApiService
    {
        public async Task<ResponseMetaData<StoreVisitSync>> GetAll(string lastUpdateDate)
        {
            // lastUpdateDate is inserted as the caller formatted it; no date conversion happens
            // here.
            return await RunApiCall<StoreVisitSyncDto, StoreVisitSync>(() => CreateGetRequest("api/v2/storevisits/mobilelist/?lastUpdateDate={0}", lastUpdateDate));
        }

        public async Task<ResponseMetaData<StoreVisitsSynchronizationDto>> Get(IList<string> ids)
        {
            // Repeats the ids key for each value, so ["7","9"] becomes ids=7&ids=9.
            return await RunApiCall<StoreVisitsSynchronizationDto>(() =>
                CreateGetRequest($"api/storevisits/mobiledetailslist?ids={string.Join("&ids=", ids)}"));
        }

        public async Task<ResponseMetaData<StoreVisitStartConductDto>> StartConduct(string id)
        {
            return await RunApiCallCustom<StoreVisitStartConductDto>(() =>CreatePostRequest("api/v2/storevisits/{0}/startconduct", id));
        }

        public async Task<ResponseMetaData<bool>> Delete(string id)
        {
            var response = await RunApiCallCustom<BaseResponseDto<DeleteStoreVisitDto>>(() => CreateDeleteRequest("api/storevisits/{0}", id));

            // Flattens the wrapped reply into a bool, which is false when the body, its Data or
            // Success is missing. ApiStateData is copied over so callers can still tell a
            // transport failure from a reply whose Success is false.
            return new ResponseMetaData<bool> {ApiStateData = response.ApiStateData, Response = response.Response?.Data?.Success ?? false};
        }

        /// <summary>
        /// Not async, so an unsupported status throws ArgumentOutOfRangeException straight to the
        /// caller instead of returning a faulted task. conductedOn is used only for Completed.
        /// </summary>
        public Task<ResponseMetaData<bool>> ChangeStatus(string id, StoreVisitStatus newStatus, DateTime? conductedOn = null)
        {
            switch (newStatus)
            {
                case StoreVisitStatus.InProgress:
                    return ReopenStoreVisit(id);
                case StoreVisitStatus.Completed:
                    return CompleteStoreVisit(id, conductedOn);
                default:
                    throw new ArgumentOutOfRangeException(nameof(newStatus), newStatus, null);
            }
        }

        private Task<ResponseMetaData<bool>> ReopenStoreVisit(string id)
        {
            return RunApiCallHasResponse(() => CreateGetRequest("api/storevisits/{0}/reopen", id));
        }

        private Task<ResponseMetaData<bool>> CompleteStoreVisit(string id, DateTime? conductedOn)
        {
            // conductedOn goes through ToServerApiFormat before it is placed in the query.
            return RunApiCallHasResponse(() => CreateGetRequest("api/storevisits/{0}/complete?conductedOn={1}", id, conductedOn.ToServerApiFormat()));
        }

        public async Task<ResponseMetaData<StoreVisitsAllDto>> GetAllStoreVisitList(StoreVisitsDisplayingOptions options)
        {
            // options.Sorting must be non-null, because it is dereferenced directly. A missing
            // Location or VisitType sends "0", and a missing conductor or role sends an empty
            // string. includeReportingLocations is always false, includeNonCompleteVisits is the
            // inverse of OnlyCompleted, and ScheduledDateFilter is sent as its integer value.
            return await RunApiCall<StoreVisitsAllDto>(() => CreateGetRequest(
                "api/storevisits/allstorevisitslist?includeNonCompleteVisits={0}&includeReportingLocations={1}&includeSelfVisits={2}&locationId={3}&scheduledDateRange={4}&skip={5}&take={6}&visitTypeGuid={7}&orderBy={8}&isDesc={9}&conductorId={10}&conductorRoleId={11}",
                !options.OnlyCompleted,
                false,
                options.IncludeSelfVisits,
                options.Location?.Id ?? 0.ToString(),
                (int) options.ScheduledDateFilter,
                options.Skip,
                options.Take,
                options.VisitType?.Guid ?? 0.ToString(),
                options.Sorting.SortType.ToDescriptionString(),
                options.Sorting.Order == Order.Descending,
                options.Conductor != null ? options.Conductor.Id : "",
                options.ConductorRole != null ? options.ConductorRole.Id : ""
                ));
        }


        public async Task<ResponseMetaData<IList<StoreVisitType>>> GetStoreVisitTypes(bool isForFiltering = false)
        {
            // The two modes use different flags: filtering asks for all versions, otherwise the
            // request asks for security settings to be applied. Neither request sets both flags.
            if (isForFiltering)
            {
                return await RunApiCall<IList<StoreVisitTypeDto>, IList<StoreVisitType>>(
                    () => CreateGetRequest("api/storevisits/visittypes?showAllVersions=true"));
            }

            return await RunApiCall<IList<StoreVisitTypeDto>, IList<StoreVisitType>>(
                () => CreateGetRequest("api/storevisits/visittypes?applySecuritySettings=true"));
        }

        public async Task<ResponseMetaData<IList<User>>> GetConductors(long id, string search)
        {
            return await RunApiCall<IList<UserDto>, IList<User>>(() =>
                CreateGetRequest("api/storevisits/conductors/{0}?search={1}", id, search));
        }

        public async Task<ResponseMetaData<IList<StoreVisitConductorUserRole>>> GetConductorsUserRole(long id, string search)
        {
            // Sent as POST, but the search text goes only in the query and no body is attached.
            return await RunApiCall<IList<StoreVisitConductorUserRoleDto>, IList<StoreVisitConductorUserRole>>(() =>
                CreatePostRequest("api/storevisits/conductorUsersAndRoles/{0}?search={1}", id, search));
        }
    }
}
