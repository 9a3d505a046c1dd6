// Stands in for the ZennoVex app's back-end server: the calendar and its events (Services/Api/Services/Calendar, Events).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace ZennoVex.Server.Routes
{
    /// <summary>
    /// The calendar shows the user's tasks (by the chosen task view) and the events of the user's
    /// locations, within the date range the app asks for; events that the app creates are stored.
    /// </summary>
    public static class CalendarRoutes
    {
        public static void MapCalendarRoutes(this WebApplication app, DataStore store)
        {
            app.MapPost("/searchapi/calendar", async (HttpContext context) =>
            {
                var request = await Api.ReadObject(context.Request);
                return Api.Authorized(context, user =>
                {
                    var views = store.Items("taskViews").OrderBy(x => x["sortOrder"]?.GetValue<int>() ?? 0).ToList();
                    var selectedViews = (request["valueFilters"] as JsonArray ?? new JsonArray()).OfType<JsonObject>()
                        .Where(x => x["field"]?.ToString() == "taskViews")
                        .SelectMany(x => ElasticSearch.Values(x["values"])).Where(x => !string.IsNullOrEmpty(x)).ToHashSet();

                    var rows = new List<JsonObject>();
                    rows.AddRange(TaskBoardRoutes.UserTasks(store, user)
                        .Where(task => selectedViews.Count == 0 || views.Any(view => selectedViews.Contains(view["id"]!.ToString()) && TaskBoardRoutes.InView(store, user, view, task)))
                        .Select(TaskRow));
                    rows.AddRange(VisibleEvents(store, user).Select(EventRow));

                    var matching = ElasticSearch.Filter(rows, request, "taskViews");
                    var preselected = views.FirstOrDefault(x => x["isMobileDefault"]?.GetValue<bool>() == true) ?? views.FirstOrDefault();
                    var viewFacet = new JsonObject
                    {
                        ["name"] = "taskViews",
                        ["displayName"] = "Task views",
                        ["controlType"] = "viewssingleselectlist",
                        ["preselectedValue"] = preselected?["id"]?.ToString(),
                        ["values"] = new JsonArray(views.Select(view => (JsonNode)new JsonObject
                        {
                            ["value"] = view["id"]!.ToString(),
                            ["displayValue"] = view["name"]?.DeepClone(),
                            ["sortOrder"] = view["sortOrder"]?.DeepClone(),
                            ["count"] = TaskBoardRoutes.UserTasks(store, user).Count(task => TaskBoardRoutes.InView(store, user, view, task))
                        }).ToArray())
                    };
                    return Api.Raw(new JsonObject
                    {
                        ["results"] = ElasticSearch.Page(matching, request),
                        ["facets"] = new JsonArray(viewFacet, ElasticSearch.Facet("entityTypeEnum", "Type", ElasticSearch.Filter(rows, request, "taskViews", "entityTypeEnum"))),
                        ["total"] = matching.Count
                    });
                });
            });

            app.MapGet("/api/calendar/event/{id:long}", (HttpContext context, long id) =>
                Api.Authorized(context, user =>
                {
                    var calendarEvent = store.Find("events", id.ToString());
                    if (calendarEvent == null)
                    {
                        return Results.NotFound();
                    }

                    var roles = ElasticSearch.Values(calendarEvent["rolesIds"]).Select(x => store.Find("roles", x)?["name"]?.ToString()).Where(x => x != null);
                    return Api.Data(new JsonObject
                    {
                        ["id"] = calendarEvent["id"]!.ToString(),
                        ["title"] = calendarEvent["title"]?.DeepClone(),
                        ["detail"] = calendarEvent["detail"]?.DeepClone(),
                        ["roles"] = string.Join(", ", roles),
                        ["locations"] = Api.Clone(ElasticSearch.Values(calendarEvent["locationIds"]).Select(x => store.Find("locations", x)).Where(x => x != null)),
                        ["department"] = store.Find("departments", calendarEvent["departmentId"]?.ToString())?["name"]?.DeepClone(),
                        ["startDate"] = calendarEvent["startDate"]?.DeepClone(),
                        ["endDate"] = calendarEvent["endDate"]?.DeepClone(),
                        ["createdDate"] = calendarEvent["createdAt"]?.DeepClone(),
                        ["uniqueGuid"] = calendarEvent["uniqueGuid"]?.DeepClone()
                    });
                }));

            app.MapGet("/api/events/{id:long}/attachments", (HttpContext context, long id) =>
                Api.Authorized(context, user =>
                    Api.Data(Api.Clone(store.Items("eventAttachments").Where(x => x["eventId"]?.ToString() == id.ToString())))));

            app.MapGet("/api/events/roles", (HttpContext context) =>
                Api.Authorized(context, user => Api.Data(Api.Clone(store.Items("roles")))));

            app.MapGet("/api/calendar/filter/departments", (HttpContext context) =>
                Api.Authorized(context, user => Api.Data(Api.Clone(store.Items("departments")))));

            // Create: the app's EventDto (start/end as shared dates, locations, roles); answered
            // with EventCreatedDto.
            app.MapPost("/api/events", async (HttpContext context) =>
            {
                var body = await Api.ReadObject(context.Request);
                return Api.Authorized(context, user =>
                {
                    // A shared date carries its day as "value" (yyyy-MM-dd); "rawValue" only when set so.
                    var start = (body["start"]?["rawValue"] ?? body["start"]?["value"])?.ToString();
                    var end = (body["end"]?["rawValue"] ?? body["end"]?["value"])?.ToString() ?? start;
                    if (string.IsNullOrWhiteSpace(body["title"]?.ToString()) || start == null)
                    {
                        return Results.BadRequest();
                    }

                    var locationIds = (body["locations"] as JsonArray)?.OfType<JsonObject>().Select(x => x["id"]?.DeepClone()).ToArray()
                        ?? new JsonNode[] { user["primaryLocationId"]?.DeepClone() };
                    var calendarEvent = store.Add("events", new JsonObject
                    {
                        ["title"] = body["title"]!.DeepClone(),
                        ["detail"] = body["detail"]?.DeepClone(),
                        ["startDate"] = start,
                        ["endDate"] = end,
                        ["locationIds"] = new JsonArray(locationIds),
                        ["rolesIds"] = body["rolesIds"]?.DeepClone() ?? new JsonArray(),
                        ["departmentId"] = body["department"]?.DeepClone(),
                        ["creatorId"] = user["id"]!.DeepClone(),
                        ["createdAt"] = DateTime.UtcNow.ToString("o"),
                        ["uniqueGuid"] = body["uniqueGuid"]?.DeepClone() ?? Guid.NewGuid().ToString()
                    });
                    return Api.Data(new JsonObject
                    {
                        ["id"] = calendarEvent["id"]!.DeepClone(),
                        ["title"] = calendarEvent["title"]!.DeepClone(),
                        ["detail"] = calendarEvent["detail"]?.DeepClone(),
                        ["uniqueGuid"] = calendarEvent["uniqueGuid"]!.DeepClone(),
                        ["success"] = true
                    });
                });
            });
        }

        private static IEnumerable<JsonObject> VisibleEvents(DataStore store, JsonObject user)
        {
            var locations = UserProfileRoutes.UserLocations(store, user).Select(x => x["id"]!.ToString()).ToHashSet();
            return store.Items("events").Where(x =>
            {
                var eventLocations = ElasticSearch.Values(x["locationIds"]).ToList();
                return eventLocations.Count == 0 || eventLocations.Any(locations.Contains) || x["creatorId"]?.ToString() == user["id"]!.ToString();
            });
        }

        private static JsonObject TaskRow(JsonObject task)
        {
            var start = task["startDate"]?.ToString() ?? task["endDate"]?.ToString();
            return new JsonObject
            {
                ["objectId"] = task["objectId"]?.DeepClone(),
                ["title"] = task["title"]?.DeepClone(),
                ["startDueDates"] = new JsonArray(new JsonObject { ["startDate"] = start, ["endDate"] = task["endDate"]?.DeepClone() }),
                ["startDate"] = start,
                ["endDate"] = task["endDate"]?.DeepClone(),
                ["entityTypeEnum"] = "Task",
                ["eventTypeEnum"] = task["taskTypeEnum"]?.ToString() == "QuickTask" ? "QuickTask" : "Task",
                ["taskTypeEnum"] = task["taskTypeEnum"]?.DeepClone(),
                ["isCorporate"] = task["taskTypeEnum"]?.ToString() != "QuickTask",
                ["isIndividual"] = task["taskTypeEnum"]?.ToString() == "QuickTask",
                ["isOverdue"] = TaskBoardRoutes.DueSection(task) == "overdue",
                ["isClosed"] = task["isClosed"]?.DeepClone(),
                ["isComplete"] = task["isComplete"]?.DeepClone(),
                ["isFlagged"] = task["isFlagged"]?.DeepClone() ?? false,
                ["isRead"] = true,
                ["assignedUserName"] = task["assignedUserName"]?.DeepClone(),
                ["roleName"] = task["roleName"]?.DeepClone()
            };
        }

        private static JsonObject EventRow(JsonObject calendarEvent)
        {
            return new JsonObject
            {
                ["objectId"] = calendarEvent["id"]!.ToString(),
                ["title"] = calendarEvent["title"]?.DeepClone(),
                ["startDueDates"] = new JsonArray(new JsonObject { ["startDate"] = calendarEvent["startDate"]?.DeepClone(), ["endDate"] = calendarEvent["endDate"]?.DeepClone() }),
                ["startDate"] = calendarEvent["startDate"]?.DeepClone(),
                ["endDate"] = calendarEvent["endDate"]?.DeepClone(),
                ["entityTypeEnum"] = "Event",
                ["eventTypeEnum"] = "Event",
                ["isOverdue"] = false,
                ["isClosed"] = false,
                ["isComplete"] = false,
                ["isRead"] = true
            };
        }
    }
}
