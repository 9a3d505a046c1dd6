// Stands in for the ZennoVex app's back-end server: quick walks (Services/Api/Services/QuickWalks).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace ZennoVex.Server.Routes
{
    /// <summary>
    /// Quick walks kept as the app sends them (QuickWalkDto2, PascalCase names, Status 1 draft,
    /// 2 submitted, 4 closed). Submitting one turns its quick tasks into quick tasks of its
    /// location, which then show on the dashboard and which each of the walk's tasks opens; force
    /// closing the walk completes them, deleting it deletes them, completing or reopening one changes
    /// the walk.
    /// </summary>
    public static class QuickWalkRoutes
    {
        private const int Draft = 1;
        private const int Submitted = 2;
        private const int Closed = 4;

        public static void MapQuickWalkRoutes(this WebApplication app, DataStore store)
        {
            // The last id handed out: a deleted walk's id is not handed out again.
            var lastId = 0L;

            // The synchronisation list: the user's (or the asked location's) walks, closed or not
            // closed, changed since LastUpdateDate, newest first, paged by Skip/Take.
            app.MapPut("/tasks-api/api/v1/quickwalks/mobilelist", async (HttpContext context) =>
            {
                var request = await Api.ReadObject(context.Request);
                return Api.Authorized(context, user =>
                    Api.Raw(Api.Page(Listed(store, user, request), Int(request, "Skip"), Int(request, "Take"))));
            });

            app.MapPut("/tasks-api/api/v1/quickwalks/mobilelist/ids", async (HttpContext context) =>
            {
                var request = await Api.ReadObject(context.Request);
                return Api.Authorized(context, user =>
                {
                    var page = Api.Page(Listed(store, user, request), Int(request, "Skip"), Int(request, "Take"));
                    return Api.Raw(new JsonArray(page.OfType<JsonObject>().Select(x => (JsonNode)x["Id"]!.GetValue<long>()).ToArray()));
                });
            });

            // Create: answered with the new id as a JSON string.
            app.MapPost("/tasks-api/api/v1/quickwalks/", async (HttpContext context) =>
            {
                var body = await Api.ReadObject(context.Request);
                return Api.Authorized(context, user =>
                {
                    var id = lastId = Math.Max(NextId(store), lastId + 1);
                    var walk = Normalize(body);
                    walk["Id"] = id;
                    walk["CreatedAt"] = DateTime.UtcNow.ToString("o");
                    walk["Creator"] = QuickTaskRoutes.UserRef(user);
                    walk["Status"] = Draft;
                    walk["Location"] = store.Find("locations", (walk["Location"]?["id"] ?? user["primaryLocationId"])?.ToString())?.DeepClone();
                    Touch(walk);
                    store.Collection("quickWalks").Add(walk);
                    return Results.Json(id.ToString());
                });
            });

            app.MapPut("/tasks-api/api/v1/quickwalks/{id:long}", async (HttpContext context, long id) =>
            {
                var body = await Api.ReadObject(context.Request);
                return WithWalk(context, store, id, (user, walk) =>
                {
                    if (walk["Status"]?.GetValue<int>() != Draft)
                    {
                        return Results.BadRequest();
                    }

                    var changes = Normalize(body);
                    foreach (var key in new[] { "Id", "CreatedAt", "Creator", "Status", "SubmittedOn" })
                    {
                        changes.Remove(key);
                    }

                    if (changes["Location"]?["id"] != null)
                    {
                        changes["Location"] = store.Find("locations", changes["Location"]!["id"]!.ToString())?.DeepClone();
                    }

                    DataStore.Merge(walk, changes);
                    Touch(walk);
                    return Results.Json(id.ToString());
                });
            });

            app.MapGet("/tasks-api/api/v1/quickwalks/{id:long}", (HttpContext context, long id) =>
                WithWalk(context, store, id, (user, walk) => Api.Raw(walk)));

            app.MapPut("/tasks-api/api/v1/quickwalks/delete", (HttpContext context) =>
                Api.Authorized(context, user =>
                {
                    var ids = context.Request.Query["ids"].ToString().Split(new[] { ',', '|', ' ' }, StringSplitOptions.RemoveEmptyEntries).ToHashSet();
                    var walks = store.Collection("quickWalks");
                    var removed = walks.OfType<JsonObject>().Where(x => ids.Contains(x["Id"]!.ToString())).ToList();
                    foreach (var walk in removed)
                    {
                        walks.Remove(walk);
                        foreach (var task in Tasks(store, walk))
                        {
                            store.Collection("quickTasks").Remove(task);
                            store.Collection("tasks").Remove(store.Items("tasks").FirstOrDefault(x => x["objectId"]?.ToString() == task["id"]!.ToString()));
                        }
                    }

                    return removed.Count == 0 ? Results.NotFound() : Api.Data(true);
                }));

            app.MapPut("/tasks-api/api/v1/quickwalks/{id:long}/submit", (HttpContext context, long id) =>
                WithWalk(context, store, id, (user, walk) =>
                {
                    if (walk["Status"]?.GetValue<int>() != Draft)
                    {
                        return Results.BadRequest();
                    }

                    foreach (var item in (walk["QuickTasks"] as JsonArray ?? new JsonArray()).OfType<JsonObject>())
                    {
                        var assignedId = item["Assigned"]?["id"] ?? item["Assigned"]?["Id"];
                        var task = QuickTaskRoutes.Create(store, user, new JsonObject
                        {
                            ["title"] = item["Title"]?.DeepClone(),
                            ["description"] = item["Description"]?.DeepClone(),
                            ["dueDate"] = QuickTaskRoutes.SharedDate(item["DueDate"]?.ToString()),
                            ["priority"] = item["Priority"]?.GetValue<int>() > 0 ? item["Priority"]!.DeepClone() : 2,
                            ["isAssignedToMyself"] = assignedId == null,
                            ["assigned"] = assignedId == null ? null : new JsonObject { ["id"] = assignedId.DeepClone() },
                            ["selectedLocation"] = walk["Location"]?["id"]?.DeepClone()
                        });
                        task["parentQuickWalkId"] = walk["Id"]!.DeepClone();
                        MediaRoutes.LinkWalkTask(store, task, item);
                        item["Id"] = task["id"]!.DeepClone();
                        item["PredistrTaskId"] = task["id"]!.DeepClone();
                        item["Status"] = task["status"]!.DeepClone();
                    }

                    walk["Status"] = Submitted;
                    walk["SubmittedOn"] = DateTime.UtcNow.ToString("o");
                    Touch(walk);
                    return Api.Data(true);
                }));

            app.MapPut("/tasks-api/api/v1/quickwalks/{id:long}/forceclose", (HttpContext context, long id) =>
                WithWalk(context, store, id, (user, walk) =>
                {
                    walk["Status"] = Closed;
                    foreach (var task in Tasks(store, walk))
                    {
                        QuickTaskRoutes.SetStatus(store, task, QuickTaskRoutes.Complete, user, true);
                    }

                    // The walk's own quick tasks, which the app counts, are served completed too.
                    foreach (var item in (walk["QuickTasks"] as JsonArray ?? new JsonArray()).OfType<JsonObject>())
                    {
                        item["Status"] = QuickTaskRoutes.Complete;
                    }

                    Touch(walk);
                    return Api.Data(true);
                }));

            // The counts by status, of one location or of all the user's.
            app.MapGet("/api/quickwalks/statistics", (HttpContext context) =>
                Api.Authorized(context, user =>
                {
                    var locationId = context.Request.Query["locationId"].ToString();
                    var walks = Visible(store, user).Where(x => string.IsNullOrEmpty(locationId) || x["Location"]?["id"]?.ToString() == locationId).ToList();
                    return Api.Data(new JsonObject
                    {
                        ["draft"] = walks.Count(x => x["Status"]?.GetValue<int>() == Draft),
                        ["submitted"] = walks.Count(x => x["Status"]?.GetValue<int>() == Submitted),
                        ["closed"] = walks.Count(x => x["Status"]?.GetValue<int>() == Closed)
                    });
                }));
        }

        /// <summary>
        /// A task made on submit changed status: its walk serves the walk's own quick task with that
        /// status (the app counts them) and is touched, so the synchronisation list carries it.
        /// </summary>
        public static void TaskChanged(DataStore store, JsonObject task)
        {
            var walk = store.Items("quickWalks").FirstOrDefault(x => x["Id"]?.ToString() == task["parentQuickWalkId"]?.ToString());
            var item = (walk?["QuickTasks"] as JsonArray)?.OfType<JsonObject>().FirstOrDefault(x => x["Id"]?.ToString() == task["id"]!.ToString());
            if (item != null)
            {
                item["Status"] = task["status"]!.DeepClone();
                Touch(walk);
            }
        }

        private static List<JsonObject> Listed(DataStore store, JsonObject user, JsonObject request)
        {
            var locationId = request["LocationId"]?.ToString();
            var mode = request["Mode"]?.ToString();
            var since = request["LastUpdateDate"]?.ToString();
            return Visible(store, user)
                .Where(x => string.IsNullOrEmpty(locationId) || x["Location"]?["id"]?.ToString() == locationId)
                .Where(x => mode == "OnlyClosed" ? x["Status"]?.GetValue<int>() == Closed : mode != "OnlyNonClosed" || x["Status"]?.GetValue<int>() != Closed)
                .Where(x => string.IsNullOrEmpty(since) || ElasticSearch.Compare(x["UpdatedAt"]?.ToString(), since) > 0)
                .OrderByDescending(x => x["UpdatedAt"]?.ToString())
                .ToList();
        }

        private static IEnumerable<JsonObject> Visible(DataStore store, JsonObject user)
        {
            var locations = UserProfileRoutes.UserLocations(store, user).Select(x => x["id"]!.ToString()).ToHashSet();
            return store.Items("quickWalks").Where(x =>
                x["Creator"]?["id"]?.ToString() == user["id"]!.ToString() || locations.Contains(x["Location"]?["id"]?.ToString() ?? string.Empty)).Select(Numbered);
        }

        /// <summary>
        /// The quick tasks that submitting the walk made.
        /// </summary>
        private static List<JsonObject> Tasks(DataStore store, JsonObject walk)
        {
            return store.Items("quickTasks").Where(x => x["parentQuickWalkId"]?.ToString() == walk["Id"]!.ToString()).ToList();
        }

        private static IResult WithWalk(HttpContext context, DataStore store, long id, Func<JsonObject, JsonObject, IResult> handler)
        {
            return Api.Authorized(context, user =>
            {
                var walk = store.Items("quickWalks").FirstOrDefault(x => x["Id"]?.ToString() == id.ToString());
                return walk == null ? Results.NotFound() : handler(user, Numbered(walk));
            });
        }

        /// <summary>
        /// The walk's fields under the app's own (PascalCase) names, whatever case was sent.
        /// </summary>
        private static JsonObject Normalize(JsonObject body)
        {
            var walk = new JsonObject();
            foreach (var pair in body)
            {
                walk[char.ToUpperInvariant(pair.Key[0]) + pair.Key.Substring(1)] = pair.Value?.DeepClone();
            }

            return walk;
        }

        /// <summary>
        /// A walk's quick tasks sent without an id (0) get one of their own, the walk's id times 1000 plus
        /// a running number: the app keeps its quick tasks by id.
        /// </summary>
        private static JsonObject Numbered(JsonObject walk)
        {
            var first = (walk["Id"]?.GetValue<long>() ?? 0) * 1000;
            var tasks = (walk["QuickTasks"] as JsonArray ?? new JsonArray()).OfType<JsonObject>().ToList();
            var next = tasks.Select(x => x["Id"]?.GetValue<long>() ?? 0).Where(x => x > first && x < first + 1000).DefaultIfEmpty(first).Max();
            foreach (var task in tasks.Where(x => (x["Id"]?.GetValue<long>() ?? 0) == 0))
            {
                task["Id"] = ++next;
            }

            return walk;
        }

        private static void Touch(JsonObject walk)
        {
            var status = walk["Status"]?.GetValue<int>() ?? Draft;
            var tasks = (walk["QuickTasks"] as JsonArray ?? new JsonArray()).Count;
            walk["UpdatedAt"] = DateTime.UtcNow.ToString("o");
            walk["ReadyToSubmit"] = status == Draft && tasks > 0 && !string.IsNullOrWhiteSpace(walk["Title"]?.ToString());
            walk["AllowedActions"] = new JsonObject
            {
                ["edit"] = status == Draft,
                ["delete"] = status == Draft,
                ["submit"] = status == Draft && tasks > 0,
                ["forceClose"] = status == Submitted
            };
        }

        private static long NextId(DataStore store)
        {
            return store.Items("quickWalks").Select(x => x["Id"]?.GetValue<long>() ?? 0).DefaultIfEmpty(0).Max() + 1;
        }

        private static int Int(JsonObject request, string name)
        {
            return request[name] is JsonValue value && value.TryGetValue<int>(out var number) ? number : 0;
        }
    }
}
