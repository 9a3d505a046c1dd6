/*
 * Queries the server for users: managed users changed since a date, task assignees, task owners,
 * and a search list used for impersonation.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ZennoVex.Extensions;
using ZennoVex.Services.Api.Models;
using ZennoVex.Services.Api.Models.Common;
using ZennoVex.Services.Api.Networking;
using ZennoVex.Services.App.Models.Common;

namespace ZennoVex.Services.Api.Services.Common
{
    internal class UserApiService : ApiService, IUserApiService
    {
        /// <summary>
        /// The date is formatted with ToIsoFormat before it fills updatedSinceDateTime, and the
        /// result is synchronization info rather than a bare list.
        /// </summary>
        public async Task<ResponseMetaData<UsersSynchronizationInfo>> GetAll(DateTime? lastUpdateDate)
        {
            return await this.RunApiCall<UsersSynchronizationDto, UsersSynchronizationInfo>(() =>
                RestWebServiceExtensions.CreateGetRequest("api/users/managedusers?updatedSinceDateTime={0}", lastUpdateDate.ToIsoFormat()));
        }

        public async Task<ResponseMetaData<IList<User>>> GetAllAssignees()
        {
            return await this.RunApiCall<IList<UserDto>, IList<User>>(() =>
                RestWebServiceExtensions.CreateGetRequest("/api/teamtasks/users?take=0", 0, int.MaxValue, ""));
        }

        /// <summary>
        /// Skip 0, take int.MaxValue and an empty filter ask for every owner in one page.
        /// </summary>
        private async Task<ResponseMetaData<IList<User>>> GetAllTaskOwners()
        {
            return await this.RunApiCall<IList<UserDto>, IList<User>>(() =>
                RestWebServiceExtensions.CreateGetRequest("api/predistributedtasks/taskowners?skip={0}&take={1}&filter={2}",
                0,
                int.MaxValue,
                ""));
        }

        /// <summary>
        /// Only the first 50 matches are requested. The wrapper is unwrapped: the call's state data
        /// is kept and its Users list is mapped to User, and a missing response passes null to the
        /// mapper.
        /// </summary>
        public async Task<ResponseMetaData<IList<User>>> GetImpersonateUsersList(string searchParam)
        {
            var metaData = await this.RunApiCall<UsersTotalDto>(() =>
               RestWebServiceExtensions.CreateGetRequest("/api/users?skip={0}&take={1}&searchText={2}", 0, 50, searchParam));

            return new ResponseMetaData<IList<User>>
            {
                ApiStateData = metaData.ApiStateData,
                Response = Mapper.Map<IList<UserDto>, IList<User>>(metaData.Response?.Users)
            };
        }
    }
}
