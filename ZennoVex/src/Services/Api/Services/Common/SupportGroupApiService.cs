/*
 * Fetches support groups from the server. GetAll makes two requests to the same endpoint, one for
 * all groups and one limited to the user's groups. It then marks each group in the full list whose
 * Id appears in the user list. GetSupportGroupsForTicket looks up groups for a ticket at a
 * location, optionally narrowed by a search term.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using AutoMapper;
using ZennoVex.Services.Api.Models;
using ZennoVex.Services.Api.Models.Common;
using ZennoVex.Services.Api.Networking;
using ZennoVex.Services.App.Models.Common;

namespace ZennoVex.Services.Api.Services.Common
{
    internal class SupportGroupApiService : ApiService, ISupportGroupApiService
    {
        public async Task<ResponseMetaData<IList<SupportGroup>>> GetAll()
        {
            var responseMetaDataAllGroups = await this.RunApiCall<IList<SupportGroupDto>, IList<SupportGroup>>(() =>
                RestWebServiceExtensions.CreateGetRequest("api/users/supportgroups?usergroupsonly={0}", false));

            // A missing or empty full list yields null rather than a response object, so the
            // second request is never made and the first call's state data is not returned.
            if (responseMetaDataAllGroups.Response is null || responseMetaDataAllGroups.Response.Count == 0)
                return null;

            var responseMetaDataUserGroups = await this.RunApiCall<IList<SupportGroupDto>, IList<SupportGroup>>(() =>
                RestWebServiceExtensions.CreateGetRequest("api/users/supportgroups?usergroupsonly={0}", true));

            // With no user groups this returns the full list with no groups flagged.
            if (responseMetaDataUserGroups.Response is null || responseMetaDataUserGroups.Response.Count == 0)
                return responseMetaDataAllGroups;

            // Each user group is found by a linear search over the full list, and Ids absent from
            // the full list are ignored. Example: full {A,B,C} and user {B,D} mark only B. The
            // metadata returned is the first call's.
            foreach (var group in responseMetaDataUserGroups.Response)
            {
                var selectedItem = responseMetaDataAllGroups.Response
                    .FirstOrDefault(x => x.Id == group.Id);

                if (selectedItem != null)
                    selectedItem.IsUserSupport = true;
            }

            return responseMetaDataAllGroups;
        }

        public async Task<ResponseMetaData<IList<SupportGroup>>> GetSupportGroupsForTicket(string ticketId, string locationId, string filter)
        {
            // A null or empty filter sends an empty searchTerm; otherwise the filter fills {2},
            // which comes before {1} in the path. agentId is always sent empty.
            if (string.IsNullOrEmpty(filter))
                return await this.RunApiCall<IList<SupportGroupDto>, IList<SupportGroup>>(() =>
                    RestWebServiceExtensions.CreateGetRequest("api/supportgroups/{0}/location?searchTerm=&locationId={1}&agentId=", ticketId, locationId));

            return await this.RunApiCall<IList<SupportGroupDto>, IList<SupportGroup>>(() =>
                    RestWebServiceExtensions.CreateGetRequest("api/supportgroups/{0}/location?searchTerm={2}&locationId={1}&agentId=", ticketId, locationId, filter));
        }
    }
}
