// Stands in for the ZennoVex app's back-end server: the look-ups of users, roles, locations, departments and task types (Services/Api/Services/Common, Tasks/TaskLists).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace ZennoVex.Server.Routes
{
    public static class LookupRoutes
    {
        public static void MapLookupRoutes(this WebApplication app, DataStore store)
        {
            // SearchUsers: {"data": {"users": [...], "total": n}}, searched by name and paged.
            app.MapGet("/api/users", (HttpContext context) =>
                Api.Authorized(context, user =>
                {
                    var found = Users(store, context.Request.Query["searchText"].ToString()).ToList();
                    var page = Api.Page(found, Api.QueryInt(context.Request, "skip", 0), Api.QueryInt(context.Request, "take", 0));
                    return Api.Data(new JsonObject { ["users"] = page, ["total"] = found.Count });
                }));

            app.MapGet("/api/teamtasks/users", (HttpContext context) =>
                Api.Authorized(context, user => Api.Data(Api.Clone(Users(store, null)))));

            app.MapGet("/api/predistributedtasks/taskowners", (HttpContext context) =>
                Api.Authorized(context, user =>
                    Api.Data(Api.Page(Users(store, context.Request.Query["filter"].ToString()), Api.QueryInt(context.Request, "skip", 0), Api.QueryInt(context.Request, "take", 0)))));

            app.MapGet("/api/users/managedusers", (HttpContext context) =>
                Api.Authorized(context, user =>
                {
                    // The app picks assignees by their roles and locations, read under its user DTO's names; blocked users are not managed.
                    var all = store.Items("users").Where(x => x["isBlocked"]?.GetValue<bool>() != true).Select(x =>
                    {
                        var managed = TicketRoutes.UserRef(x);
                        managed["rolesIds"] = x["roleIds"]?.DeepClone();
                        managed["primaryLocationId"] = x["primaryLocationId"]?.DeepClone();
                        managed["additionalLocationsId"] = x["additionalLocationIds"]?.DeepClone();
                        return managed;
                    }).ToList();
                    return Api.Data(new JsonObject
                    {
                        ["managedUsers"] = Api.Clone(all),
                        ["allUsersIds"] = new JsonArray(all.Select(x => (JsonNode)x["id"]!.ToString()).ToArray())
                    });
                }));

            app.MapGet("/api/teamtasks/roles", (HttpContext context) =>
                Api.Authorized(context, user =>
                {
                    var levelId = context.Request.Query["levelId"].ToString();
                    return Api.Data(Api.Clone(store.Items("roles").Where(x => string.IsNullOrEmpty(levelId) || x["levelId"]?.ToString() == levelId)));
                }));

            app.MapGet("/api/predistributedtasks/roles", (HttpContext context) =>
                Api.Authorized(context, user => Api.Data(Api.Clone(store.Items("roles")))));

            app.MapGet("/api/roles/getRolesForConductingLocation/{locationId}", (HttpContext context, string locationId) =>
                Api.Authorized(context, user => Api.Data(Api.Clone(RolesAbove(store, locationId)))));

            app.MapGet("/api/roles/getRolesForReceivingLocation/{locationId}", (HttpContext context, string locationId) =>
                Api.Authorized(context, user => Api.Data(Api.Clone(RolesAt(store, locationId)))));

            app.MapGet("/api/predistributedtasks/tasktypes", (HttpContext context) =>
                Api.Authorized(context, user => Api.Data(Api.Clone(store.Items("taskCategories")))));

            app.MapGet("/api/predistributedtasks/departments", (HttpContext context) =>
                Api.Authorized(context, user => Api.Data(Api.Clone(store.Items("departments")))));

            // DistributionDepartmentDto names its first fields in PascalCase.
            app.MapGet("/api/distrdepartments/mobilelist", (HttpContext context) =>
                Api.Authorized(context, user => Api.Data(new JsonArray(store.Items("departments").Select(x => (JsonNode)new JsonObject
                {
                    ["Id"] = x["id"]!.DeepClone(),
                    ["Name"] = x["name"]?.DeepClone(),
                    ["Description"] = x["description"]?.DeepClone(),
                    ["ShortName"] = x["shortName"]?.DeepClone()
                }).ToArray()))));

            // The locations under one location, searched by name and limited.
            app.MapPost("/searchapi/organization/locations/{id}/children", async (HttpContext context, string id) =>
            {
                var body = await Api.ReadObject(context.Request);
                return Api.Authorized(context, user =>
                {
                    var search = body["searchTerm"]?.ToString();
                    var limit = body["limit"] is JsonValue value && value.TryGetValue<int>(out var number) ? number : 0;
                    var children = Descendants(store, id).Where(x => string.IsNullOrEmpty(search) || (x["name"]?.ToString() ?? string.Empty).Contains(search, StringComparison.OrdinalIgnoreCase));
                    return Api.Data(new JsonArray(Api.Page(children, 0, limit).OfType<JsonObject>().Select(x => (JsonNode)new JsonObject
                    {
                        ["id"] = x["id"]!.ToString(),
                        ["name"] = x["name"]?.DeepClone(),
                        ["shortName"] = x["shortName"]?.DeepClone(),
                        ["parentId"] = x["parentId"]?.ToString(),
                        ["organizationId"] = store.Organization["id"]?.ToString(),
                        ["levelId"] = x["levelId"]?.ToString(),
                        ["levelName"] = x["levelName"]?.DeepClone()
                    }).ToArray()));
                });
            });

            // The user's reporting locations, searched and limited by take.
            app.MapGet("/api/locations/userreporting", (HttpContext context) =>
                Api.Authorized(context, user =>
                {
                    var search = context.Request.Query["search"].ToString();
                    var locations = UserProfileRoutes.UserLocations(store, user).Where(x => string.IsNullOrEmpty(search) || (x["name"]?.ToString() ?? string.Empty).Contains(search, StringComparison.OrdinalIgnoreCase));
                    return Api.Data(Api.Page(locations, 0, Api.QueryInt(context.Request, "take", 0)));
                }));
        }

        private static IEnumerable<JsonObject> Users(DataStore store, string search)
        {
            return store.Items("users")
                .Where(x => string.IsNullOrEmpty(search) || (x["fullName"]?.ToString() ?? string.Empty).Contains(search, StringComparison.OrdinalIgnoreCase))
                .Select(TicketRoutes.UserRef);
        }

        private static IEnumerable<JsonObject> Descendants(DataStore store, string id)
        {
            var result = new List<JsonObject>();
            var parents = new Queue<string>(new[] { id });
            while (parents.Count > 0)
            {
                var parent = parents.Dequeue();
                foreach (var child in store.Items("locations").Where(x => x["parentId"]?.ToString() == parent))
                {
                    result.Add(child);
                    parents.Enqueue(child["id"]!.ToString());
                }
            }

            return result;
        }

        /// <summary>
        /// Roles whose level is the location's level or above (a smaller level id).
        /// </summary>
        private static IEnumerable<JsonObject> RolesAbove(DataStore store, string locationId)
        {
            var levelId = store.Find("locations", locationId)?["levelId"]?.GetValue<long>() ?? long.MaxValue;
            return store.Items("roles").Where(x => (x["levelId"]?.GetValue<long>() ?? 0) <= levelId);
        }

        private static IEnumerable<JsonObject> RolesAt(DataStore store, string locationId)
        {
            var levelId = store.Find("locations", locationId)?["levelId"]?.ToString();
            return store.Items("roles").Where(x => levelId == null || x["levelId"]?.ToString() == levelId);
        }
    }
}
