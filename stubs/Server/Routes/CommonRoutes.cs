// Stands in for the ZennoVex app's back-end server: locations, roles and support groups (Services/Api/Services/Common).
using System;
using System.Globalization;
using System.Linq;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace ZennoVex.Server.Routes
{
    public static class CommonRoutes
    {
        public static void MapCommonRoutes(this WebApplication app, DataStore store)
        {
            // LocationApiService: the user's managed locations changed since the given time, and
            // the ids of all of them (so the app can drop the ones gone).
            app.MapGet("/api/locations/managedlocations", (HttpContext context) =>
                Api.Authorized(context, user =>
                {
                    var locations = UserProfileRoutes.UserLocations(store, user);
                    var since = Since(context.Request);
                    return Api.Data(new JsonObject
                    {
                        ["managedLocations"] = Api.Clone(locations.Where(x => UpdatedSince(x, since))),
                        ["allLocationsIds"] = new JsonArray(locations.Select(x => (JsonNode)x["id"]!.ToString()).ToArray())
                    });
                }));

            // RoleApiService: roles changed since the given time, the levels and all role ids.
            app.MapGet("/api/roles/bymanagedlocations", (HttpContext context) =>
                Api.Authorized(context, user =>
                {
                    var roles = store.Items("roles").ToList();
                    var since = Since(context.Request);
                    return Api.Data(new JsonObject
                    {
                        ["managedRoles"] = Api.Clone(roles.Where(x => UpdatedSince(x, since))),
                        ["levels"] = Api.Clone(store.Items("levels")),
                        ["allRolesIds"] = new JsonArray(roles.Select(x => (JsonNode)x["id"]!.ToString()).ToArray())
                    });
                }));

            // SupportGroupApiService: all groups, or only the user's own.
            app.MapGet("/api/users/supportgroups", (HttpContext context) =>
                Api.Authorized(context, user =>
                {
                    var own = (user["supportGroupIds"] as JsonArray)?.Select(x => x?.ToString()).ToHashSet() ?? new System.Collections.Generic.HashSet<string>();
                    var userGroupsOnly = Api.QueryBool(context.Request, "usergroupsonly", false);
                    return Api.Data(Api.Clone(store.Items("supportGroups").Where(x => !userGroupsOnly || own.Contains(x["id"]?.ToString()))));
                }));
        }

        private static DateTime? Since(HttpRequest request)
        {
            return DateTime.TryParse(request.Query["updatedSinceDateTime"].ToString(), CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out var since)
                ? since
                : null;
        }

        private static bool UpdatedSince(JsonObject item, DateTime? since)
        {
            if (since == null)
            {
                return true;
            }

            return !DateTime.TryParse(item["updatedAt"]?.ToString(), CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out var updated) || updated > since;
        }
    }
}
