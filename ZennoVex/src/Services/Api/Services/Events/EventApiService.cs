/*
 * Wraps three event-related REST calls. Each call's request is built inside a lambda handed to
 * RunApiCall, along with the DTO type the server returns and the app model type the caller
 * receives.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ZennoVex.Services.Api.Models;
using ZennoVex.Services.Api.Models.Common;
using ZennoVex.Services.Api.Models.Events;
using ZennoVex.Services.Api.Networking;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Services.App.Models.Events;

namespace ZennoVex.Services.Api.Services.Events
{
    public class EventApiService : ApiService, IEventApiService
    {
        public async Task<ResponseMetaData<EventCreated>> Create(Event eventModel)
        {
            // The app-side Event is mapped to EventDto before it becomes the POST body, so the
            // server receives the DTO shape and not the app model.
            return await RunApiCall<EventCreatedDto, EventCreated>(() => 
                RestWebServiceExtensions.CreatePostRequest("api/events")
                    .AddBody(Mapper.Map<Event, EventDto>(eventModel))
            );
        }
        
        public async Task<ResponseMetaData<IList<Role>>> GetPossibleRoles()
        {
            return await RunApiCall<IList<RoleDto>, IList<Role>>(() =>
                RestWebServiceExtensions.CreateGetRequest("api/events/roles")
            );
        }
        
        public async Task<ResponseMetaData<IList<CorporateDepartment>>> GetDepartments()
        {
            // Departments come from the calendar filter route, not from an events route.
            return await RunApiCall<IList<CorporateDepartmentDto>, IList<CorporateDepartment>>(() =>
                RestWebServiceExtensions.CreateGetRequest("api/calendar/filter/departments")
            );
        }
    }
}
