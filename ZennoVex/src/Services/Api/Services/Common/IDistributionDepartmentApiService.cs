/*
 * Contract for fetching distribution departments; the last update date is nullable, so callers may
 * pass a date or null.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ZennoVex.Services.Api.Models;
using ZennoVex.Services.App.Models.Common;

namespace ZennoVex.Services.Api.Services.Common
{
    public interface IDistributionDepartmentApiService : IApiService
    {
        Task<ResponseMetaData<IList<DistributionDepartment>>> GetAll(DateTime? lastUpdateDate);
    }
}
