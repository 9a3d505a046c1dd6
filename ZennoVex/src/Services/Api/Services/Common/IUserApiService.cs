/*
 * Contract for user calls: all users for a nullable last update date, the assignee list, and the
 * impersonate users list matched by a search parameter.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ZennoVex.Services.Api.Models;
using ZennoVex.Services.App.Models.Common;

namespace ZennoVex.Services.Api.Services.Common
{
    public interface IUserApiService : IApiService
    {
        Task<ResponseMetaData<UsersSynchronizationInfo>> GetAll(DateTime? lastUpdateDate);

        Task<ResponseMetaData<IList<User>>> GetAllAssignees();

        Task<ResponseMetaData<IList<User>>> GetImpersonateUsersList(string searchParam);
    }
}
