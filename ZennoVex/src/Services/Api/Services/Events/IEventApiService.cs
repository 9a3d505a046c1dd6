/*
 * Contract for event calls: creating an event, which returns EventCreated, and listing possible
 * roles and departments.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ZennoVex.Services.Api.Models;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Services.App.Models.Events;

namespace ZennoVex.Services.Api.Services.Events
{
    public interface IEventApiService : IApiService
    {
        Task<ResponseMetaData<EventCreated>> Create(Event eventModel);
        Task<ResponseMetaData<IList<Role>>> GetPossibleRoles();
        Task<ResponseMetaData<IList<CorporateDepartment>>> GetDepartments();
    }
}
