/*
 * Creates store visits and looks up who can conduct or receive a visit at a location.
 * SaveStoreVisitSchedule builds the API model from its arguments, posts it, and on success
 * refreshes the local copy through StoreVisitService. If that refresh gives nothing, it returns a
 * visit built from the inputs instead. The lookup methods call either the generated API client or
 * raw GET endpoints, mapping the results with AutoMapper. Every method returns null on failure
 * after passing the exception to the token check.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using AutoMapper;
using Splat;
using ZennoVex.Extensions;
using ZennoVex.Services.Api.Core.WebService;
using ZennoVex.Services.Api.Models;
using ZennoVex.Services.Api.Models.StoreVisits;
using ZennoVex.Services.App.Models.StoreVisits;
using ZennoVex.Services.App.Services.StoreVisits;
using ZennoVex.Services.App.Services.UserProfiles;
using ZennoVex.Services.Mappers;
using ZennoVex.Services.Api;
using ZennoVex.Services.Api.Models.Common;
using ZennoVex.Services.App.Models.Common;

namespace ZennoVex.Modules.StoreVisitModule
{
    public class StoreVisitModule : IStoreVisitModule
    {
        #region Private members

        private IWebService _webService => Locator.Current.GetService<IWebService>();
        /// <summary>
        /// The visit service and the mapper are resolved once when the module is created; the web
        /// service is resolved on each access.
        /// </summary>
        private IStoreVisitService StoreVisitService = Locator.Current.GetService<IStoreVisitService>();
        private IMapper ApiMapper = Locator.Current.GetService<IApiMapper>();

        #endregion

        #region Properties

        protected ZennoVexApi ApiService => _webService.ApiClientAutoRest;

        #endregion

        #region Methods

        public async Task<StoreVisit> SaveStoreVisitSchedule(
            long locationId,
            long conductorId,
            long conductorRoleId,
            long receiverId,
            long receiverRoleId,
            bool isFutureVisit,
            DateTime? date,
            bool isSelfVisit,
            bool isPrivateVisit,
            string visitTypeGuid)
        {
            // A positive id means a specific user; zero or a negative id means a role. For
            // example, conductorId 0 with conductorRoleId 7 gives the Role type and one role
            // assignee with RoleId 7.
            var conductorType = conductorId > 0 ? AssigneeType.User : AssigneeType.Role;
            var receiverType = receiverId > 0 ? AssigneeType.User : AssigneeType.Role;

            // These lists stay empty when the matching side is a user.
            var conductorRoles = new List<StoreVisitRoleAssigneeDto>();
            var receiverRoles = new List<StoreVisitRoleAssigneeDto>();
            if(conductorType == AssigneeType.Role)
            {
                conductorRoles.Add(new StoreVisitRoleAssigneeDto
                {
                    StoreVisitId = 0,
                    RoleId = conductorRoleId
                });
            }

            if(receiverType == AssigneeType.Role)
            {
                receiverRoles.Add(new StoreVisitRoleAssigneeDto
                {
                    StoreVisitId = 0,
                    RoleId = receiverRoleId
                });
            }
            // The user id and the role id are both sent whatever the assignee type is.
            var storeVisitModelDto =
                new ZennoVexApiModelsStoreVisitsStoreVisitModel
                {
                    LocationId = locationId,
                    ConductorId = conductorId,
                    ConductorRoleId = conductorRoleId,
                    ConductorType = (long)conductorType,
                    ConductorRoles = conductorRoles,
                    ReceiverId = receiverId,
                    ReceiverRoleId = receiverRoleId,
                    ReceiverType = (long)receiverType,
                    ReceiverRoles =receiverRoles,
                    ScheduleDate = !isFutureVisit ? null : date,
                    StartVisitToday = !isFutureVisit,
                    IsSelfVisit = isSelfVisit,
                    IsPrivateVisit = isPrivateVisit,
                    CustomFormGuid = visitTypeGuid,
                    DepartmentId = 0,
                    Id = 0
                };
            // Starts as a failure, so an exception or an empty response leads to the null return
            // below.
            var result = new ZennoVexApiModelsCommonBoolResponseWithIdModel { Success = false };
            try
            {
                var dataResponse =
                    await ApiService.StoreVisits.AddAsync(storeVisitModelDto);
                result = dataResponse?.Data ?? new ZennoVexApiModelsCommonBoolResponseWithIdModel { Success = false };
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.StackTrace);
                TokenUtility.CheckApiException(ex);

            }

            // Only an explicit success goes on to synchronize; anything else returns null.
            if (result.Success == true)
            {           
                // A missing id becomes 0 here, so the service is asked to synchronize "0".
                var storeVisit = await StoreVisitService.SynchronizeAsync(result.Id.GetValueOrDefault().ToString());

                // The fallback visit uses the raw date argument and takes CreatorId from the
                // current profile, which is null when no profile or id is available.
                if (storeVisit == null)
                    return new StoreVisit
                    {
                        Id = result.Id.ToString(),
                        ConductorId = conductorId,
                        LocationId = locationId,
                        ReceiverId = receiverId,
                        ScheduleDate = date,
                        IsSelfVisit = isSelfVisit,
                        IsPrivateVisit = isPrivateVisit,
                        CustomFormGuid = visitTypeGuid,
                        CreatorId = Locator.Current.GetService<IUserProfileService>()?.Profile?.Id?.ToLong()
                    };
                else
                    return storeVisit;
            }
            return null;
        }


        public async Task<IList<User>> GetConductors(long id, string search)
        {
            try
            {
                // The search text is put into the query string as given, and the user DTOs are
                // mapped to app User objects.
                var dataResponse = await Locator.Current.GetService<IWebService>().ApiClient.GetAsync<BaseResponseDto<IList<UserDto>>>($"api/storevisits/conductors/{id}?search={search}");
                return ApiMapper.Map<IList<UserDto>, IList<User>>(dataResponse?.ResponseObject?.Data);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.StackTrace);
                TokenUtility.CheckApiException(ex);

                return null;
            }
        }

        public async Task<IList<Role>> GetRoleConductors(long id)
        {
            try
            {
                // This lookup and the receiving-role lookup below also record the error with
                // TrackError before the shared logging and token check.
                var dataResponse = await Locator.Current.GetService<IWebService>().ApiClient.GetAsync<BaseResponseDto<IList<RoleDto>>>($"api/roles/getRolesForConductingLocation/{id}");
                return ApiMapper.Map<IList<RoleDto>, IList<Role>>(dataResponse?.ResponseObject?.Data);
            }
            catch (Exception ex)
            {
                ex.TrackError();

                Console.WriteLine(ex.StackTrace);
                TokenUtility.CheckApiException(ex);

                return null;
            }
        }
        public async Task<IList<Role>> GetRoleReceivers(long id)
        {
            try
            {
                // Calls the receiving-role endpoint, which differs from GetRoleConductors only in
                // its URL.
                var dataResponse = await Locator.Current.GetService<IWebService>().ApiClient.GetAsync<BaseResponseDto<IList<RoleDto>>>($"api/roles/getRolesForReceivingLocation/{id}");
                return ApiMapper.Map<IList<RoleDto>, IList<Role>>(dataResponse?.ResponseObject?.Data);
            }
            catch (Exception ex)
            {
                ex.TrackError();

                Console.WriteLine(ex.StackTrace);
                TokenUtility.CheckApiException(ex);

                return null;
            }
        }

        public async Task<IList<ZennoVexApiModelsCommonUserModel>> GetReceivers(long id)
        {
            try
            {
                // Uses the generated client and returns only the data part of the paged result.
                var pagedResult = await ApiService.StoreVisits.LoadReceiversAsync(id);
                return pagedResult?.Data;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.StackTrace);
                TokenUtility.CheckApiException(ex);

                return null;
            }
        }
        #endregion
    }
}
