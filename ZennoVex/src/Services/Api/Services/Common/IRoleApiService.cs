/*
 * Contract for fetching roles: GetAll takes a nullable last update date and returns
 * RolesSynchronizationInfo, while GetAllOld returns a plain role list.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ZennoVex.Services.Api.Models;
using ZennoVex.Services.App.Models.Common;

namespace ZennoVex.Services.Api.Services.Common
{
    public interface IRoleApiService : IApiService
    {
        Task<ResponseMetaData<RolesSynchronizationInfo>> GetAll(DateTime? lastUpdateDate);

        Task<ResponseMetaData<IList<Role>>> GetAllOld();

    }
}
