// Stands in for the ZennoVex app's back-end server: quick (team) tasks (Services/Api/Services/Tasks/QuickTaskApiService).
using System;
using System.Linq;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace ZennoVex.Server.Routes
{
    /// <summary>
    /// A quick task is kept as the app posts it (QuickTaskDto) in "quickTasks", and as a row of the
    /// dashboard's "tasks" search, so that what is created shows on the boards and completing or
    /// reopening it changes both.
    /// </summary>
    public static class QuickTaskRoutes
    {
        private const int NotComplete = 0x1;
        public const int Complete = 0x2;

        // The CorporateTaskStatus its row serves: Distributed, or Closed once force closed.
        private const int Distributed = 0x4;
        private const int Closed = 0x8;

        /// <summary>
        /// The app's TaskPriorities: 1 Low, 2 Medium, 4 High, 8 Critical.
        /// </summary>
        private static readonly System.Collections.Generic.Dictionary<int, string> PriorityNames = new System.Collections.Generic.Dictionary<int, string>
        {
            [1] = "Low", [2] = "Medium", [4] = "High", [8] = "Critical"
        };

        public static void MapQuickTaskRoutes(this WebApplication app, DataStore store)
        {
            lock (store.Lock)
            {
                // The seed's quick task rows get their task record.
                foreach (var row in store.Items("tasks").Where(x => x["taskTypeEnum"]?.ToString() == "QuickTask").ToList())
                {
                    if (store.Find("quickTasks", row["objectId"]?.ToString()) == null)
                    {
                        store.Add("quickTasks", FromRow(store, row));
                    }
                }
            }

            app.MapGet("/api/teamtasks/{id:long}", (HttpContext context, long id) =>
                Api.Authorized(context, user =>
                {
                    var task = store.Find("quickTasks", id.ToString());
                    return task == null ? Results.NotFound() : Api.Data(task);
                }));

            app.MapPost("/api/teamtasks", async (HttpContext context) =>
            {
                var body = await Api.ReadObject(context.Request);
                return Api.Authorized(context, user =>
                {
                    if (string.IsNullOrWhiteSpace(body["title"]?.ToString()))
                    {
                        return Results.BadRequest();
                    }

                    return Api.Data(Create(store, user, body));
                });
            });

            app.MapPut("/api/teamtasks/{id:long}/complete", (HttpContext context, long id) =>
                Api.Authorized(context, user =>
                {
                    var task = store.Find("quickTasks", id.ToString());
                    if (task == null)
                    {
                        return Results.NotFound();
                    }

                    SetStatus(store, task, Complete, user);
                    return Api.Data(true);
                }));

            app.MapPut("/api/teamtasks/{id:long}/reopen", async (HttpContext context, long id) =>
            {
                var comment = await Api.ReadObject(context.Request);
                return Api.Authorized(context, user =>
                {
                    var task = store.Find("quickTasks", id.ToString());
                    if (task == null)
                    {
                        return Results.NotFound();
                    }

                    SetStatus(store, task, NotComplete, null);
                    if (!string.IsNullOrWhiteSpace(comment["comment"]?.ToString()))
                    {
                        CommentRoutes.Add(store, user, "teamtasks", id.ToString(), null, comment);
                    }

                    return Api.Data(true);
                });
            });
        }

        /// <summary>
        /// The quick task list (TaskListRequestDto): Status 0 open, 1 completed in the last 30
        /// days, 2 closed; Type -1 all, 0 role, 1 user, 3 from a quick walk; AssignedTo, Search,
        /// OrderBy/IsDesc and Skip/Take; answered as {"taken": n, "items": [...]}.
        /// </summary>
        public static void MapQuickTaskListRoutes(this WebApplication app, DataStore store)
        {
            app.MapPut("/tasks-api/api/v1/TaskList/GetQuickTaskList", async (HttpContext context) =>
            {
                var body = await Api.ReadObject(context.Request);
                return Api.Authorized(context, user =>
                {
                    var search = body["Search"]?.ToString();
                    var tasks = Listed(store, user, Int(body, "Status", 0), Int(body, "Type", -1), Int(body, "AssignedTo", 0))
                        .Where(x => string.IsNullOrWhiteSpace(search) || (x["title"]?.ToString() ?? string.Empty).Contains(search, StringComparison.OrdinalIgnoreCase))
                        .ToList();
                    Func<JsonObject, string> key = body["OrderBy"]?.ToString() switch
                    {
                        "id" => x => x["id"]?.ToString(),
                        "title" => x => x["title"]?.ToString(),
                        "assigned" => x => x["assignedStr"]?.ToString(),
                        "priority" => x => x["priority"]?.ToString(),
                        _ => x => x["dueDate"]?["rawValue"]?.ToString()
                    };
                    var comparer = System.Collections.Generic.Comparer<string>.Create(ElasticSearch.Compare);
                    var sorted = body["IsDesc"]?.GetValue<bool>() == true ? tasks.OrderByDescending(key, comparer) : tasks.OrderBy(key, comparer);
                    var page = Api.Page(sorted, Int(body, "Skip", 0), Int(body, "Take", 0));
                    return Api.Data(new JsonObject
                    {
                        ["taken"] = page.Count,
                        ["items"] = new JsonArray(page.OfType<JsonObject>().Select(x => (JsonNode)ListItem(store, x)).ToArray())
                    });
                });
            });
        }

        /// <summary>
        /// The quick tasks the list serves the user for a status, type and assignee (0 for any),
        /// before its search: those the user created, is assigned or has the location of. The
        /// filter page's counts (TaskEditorRoutes) count these too.
        /// </summary>
        public static System.Collections.Generic.IEnumerable<JsonObject> Listed(DataStore store, JsonObject user, int status, int type, int assignedTo)
        {
            var userId = user["id"]!.ToString();
            var locations = UserProfileRoutes.UserLocations(store, user).Select(x => x["id"]!.ToString()).ToHashSet();
            var monthAgo = DateTime.UtcNow.AddDays(-30).ToString("o");
            return store.Items("quickTasks")
                .Where(x => x["creator"]?["id"]?.ToString() == userId || x["assigned"]?["id"]?.ToString() == userId || locations.Contains(x["locationId"]?.ToString() ?? string.Empty))
                .Where(x => status switch
                {
                    0 => x["status"]?.GetValue<int>() != Complete,
                    1 => x["status"]?.GetValue<int>() == Complete && ElasticSearch.Compare(x["updatedAt"]?.ToString(), monthAgo) >= 0,
                    _ => x["status"]?.GetValue<int>() == Complete
                })
                .Where(x => type switch
                {
                    0 => x["assignedRole"] != null,
                    1 => x["assigned"] != null,
                    2 => x["parentStoreVisitId"] != null,
                    3 => x["parentQuickWalkId"] != null,
                    _ => true
                })
                .Where(x => assignedTo == 0 || x["assigned"]?["id"]?.ToString() == assignedTo.ToString());
        }

        private static JsonObject ListItem(DataStore store, JsonObject task)
        {
            var location = store.Find("locations", task["locationId"]?.ToString());
            return new JsonObject
            {
                ["id"] = task["id"]!.DeepClone(),
                ["title"] = task["title"]?.DeepClone(),
                ["priority"] = task["priority"]?.DeepClone() ?? 2,
                ["statusStr"] = task["statusStr"]?.DeepClone(),
                ["createdByLocationId"] = task["locationId"]?.DeepClone(),
                ["startDateRaw"] = task["startDate"]?["rawValue"]?.DeepClone(),
                ["dueDateRaw"] = task["dueDate"]?["rawValue"]?.DeepClone(),
                ["users"] = task["assigned"] == null ? new JsonArray() : new JsonArray(task["assigned"]!.DeepClone()),
                ["usersCount"] = task["assigned"] == null ? 0 : 1,
                ["locations"] = location == null ? new JsonArray() : new JsonArray(location.DeepClone()),
                ["role"] = task["assignedRole"]?.DeepClone(),
                ["owner"] = task["creator"]?.DeepClone(),
                ["subTasksCount"] = 0,
                ["updatedAtRaw"] = task["updatedAt"]?.DeepClone(),
                ["isRoleBasedTask"] = task["assignedRole"] != null,
                ["distributionScope"] = task["assignedRole"] == null ? 3 : 0,
                ["parentQuickWalkId"] = task["parentQuickWalkId"]?.DeepClone(),
                ["parentStoreVisitId"] = task["parentStoreVisitId"]?.DeepClone()
            };
        }

        private static int Int(JsonObject body, string name, int fallback)
        {
            return body[name] is JsonValue value && value.TryGetValue<int>(out var number) ? number : fallback;
        }

        /// <summary>
        /// Stores a new quick task from the app's QuickTaskDto, with its dashboard row.
        /// </summary>
        public static JsonObject Create(DataStore store, JsonObject user, JsonObject body)
        {
            body.Remove("id");
            var now = DateTime.UtcNow;
            var assigned = body["isAssignedToMyself"]?.GetValue<bool>() == true || body["assigned"]?["id"] == null
                ? user
                : store.FindUser(body["assigned"]!["id"]!.GetValue<long>()) ?? user;
            var location = store.Find("locations", (body["selectedLocation"] ?? body["locationId"] ?? user["primaryLocationId"])?.ToString());

            var task = store.Add("quickTasks", body);
            task["createdAt"] = now.ToString("o");
            task["updatedAt"] = now.ToString("o");
            task["creator"] = UserRef(user);
            task["assigned"] = UserRef(assigned);
            task["assignedStr"] = assigned["fullName"]?.DeepClone();
            task["locationId"] = location?["id"]?.DeepClone();
            task["locationName"] = location?["name"]?.DeepClone();
            task["priority"] = task["priority"]?.DeepClone() ?? 2;
            task["priorityStr"] = PriorityName(task);
            SetStatus(store, task, NotComplete, null);
            store.Add("tasks", ToRow(task, assigned));
            return task;
        }

        public static void SetStatus(DataStore store, JsonObject task, int status, JsonObject completedBy, bool forceClosed = false)
        {
            task["status"] = status;
            task["statusStr"] = status == Complete ? "Completed" : "Open";
            task["statusDB"] = status == Complete ? "Complete" : "NotComplete";
            task["completedBy"] = completedBy == null ? null : UserRef(completedBy);
            task["updatedAt"] = DateTime.UtcNow.ToString("o");

            var row = store.Items("tasks").FirstOrDefault(x => x["objectId"]?.ToString() == task["id"]!.ToString());
            if (row != null)
            {
                row["isComplete"] = status == Complete;
                row["isClosed"] = status == Complete;
                row["taskStatusEnum"] = status == Complete ? "Completed" : "Open";
                row["percentComplete"] = status == Complete ? 100 : 0;
                row["resolution"] = status;
                row["completedById"] = completedBy?["id"]?.DeepClone();
                row["completionDate"] = completedBy == null ? null : task["updatedAt"]!.DeepClone();

                // Its task as the app reads it (the row's corporate status): completed or not, it
                // reads Closed only once it is force closed.
                row["status"] = forceClosed ? Closed : Distributed;
            }

            QuickWalkRoutes.TaskChanged(store, task);
        }

        private static JsonObject ToRow(JsonObject task, JsonObject assigned)
        {
            return new JsonObject
            {
                ["id"] = $"t-{task["id"]}",
                ["objectId"] = task["id"]!.ToString(),
                ["title"] = task["title"]?.DeepClone(),
                ["creatorId"] = task["creator"]?["id"]?.ToString(),
                ["owner"] = task["creator"]?["fullName"]?.DeepClone(),
                ["assignedUserId"] = assigned["id"]!.DeepClone(),
                ["assignedUserName"] = assigned["fullName"]?.DeepClone(),
                ["locationId"] = task["locationId"]?.DeepClone(),
                ["locationName"] = task["locationName"]?.DeepClone(),
                ["startDate"] = task["startDate"]?["rawValue"]?.DeepClone(),
                ["endDate"] = task["dueDate"]?["rawValue"]?.DeepClone(),
                ["priorityEnum"] = task["priorityStr"]?.DeepClone(),
                ["taskStatusEnum"] = "Open",
                ["taskTypeEnum"] = "QuickTask",
                ["isCritical"] = task["priority"]?.GetValue<int>() == 8,
                ["isComplete"] = false,
                ["isClosed"] = false,
                ["percentComplete"] = 0,
                ["createdAt"] = task["createdAt"]?.DeepClone(),
                ["attachmentsGroupGuid"] = task["attachmentsGroupGuid"]?.DeepClone() ?? Guid.NewGuid().ToString()
            };
        }

        private static JsonObject FromRow(DataStore store, JsonObject row)
        {
            var assigned = store.FindUser(row["assignedUserId"]?.GetValue<long>() ?? 0);
            var creator = store.FindUser(long.TryParse(row["creatorId"]?.ToString(), out var creatorId) ? creatorId : 0);
            var priority = PriorityNames.FirstOrDefault(x => x.Value == row["priorityEnum"]?.ToString()).Key;
            var complete = row["isComplete"]?.GetValue<bool>() == true;
            return new JsonObject
            {
                ["id"] = long.Parse(row["objectId"]!.ToString()),
                ["title"] = row["title"]?.DeepClone(),
                ["description"] = row["description"]?.DeepClone() ?? string.Empty,
                ["dueDate"] = SharedDate(row["endDate"]?.ToString()),
                ["startDate"] = SharedDate(row["startDate"]?.ToString()),
                ["priority"] = priority > 0 ? priority : 2,
                ["priorityStr"] = row["priorityEnum"]?.DeepClone(),
                ["status"] = complete ? Complete : NotComplete,
                ["statusStr"] = complete ? "Completed" : "Open",
                ["statusDB"] = complete ? "Complete" : "NotComplete",
                ["locationId"] = row["locationId"]?.DeepClone(),
                ["locationName"] = row["locationName"]?.DeepClone(),
                ["assigned"] = assigned == null ? null : UserRef(assigned),
                ["assignedStr"] = assigned?["fullName"]?.DeepClone(),
                ["creator"] = creator == null ? null : UserRef(creator),
                ["isAssignedToMyself"] = assigned != null && assigned == creator,
                ["createdAt"] = row["createdAt"]?.DeepClone() ?? DateTime.UtcNow.ToString("o"),
                ["updatedAt"] = row["completionDate"]?.DeepClone()
            };
        }

        public static JsonObject SharedDate(string value)
        {
            if (!DateTime.TryParse(value, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.AdjustToUniversal, out var date))
            {
                return new JsonObject { ["hasValue"] = false };
            }

            return new JsonObject
            {
                ["value"] = date.ToString("yyyy-MM-dd"),
                ["rawValue"] = date.ToString("yyyy-MM-ddTHH:mm:ssZ"),
                ["hasValue"] = true,
                ["day"] = date.Day.ToString(),
                ["month"] = date.Month.ToString(),
                ["year"] = date.Year.ToString()
            };
        }

        private static string PriorityName(JsonObject task)
        {
            return PriorityNames.TryGetValue(task["priority"]?.GetValue<int>() ?? 0, out var name) ? name : null;
        }

        public static JsonObject UserRef(JsonObject user)
        {
            return new JsonObject
            {
                ["id"] = user["id"]!.DeepClone(),
                ["name"] = user["name"]?.DeepClone(),
                ["fullName"] = user["fullName"]?.DeepClone(),
                ["email"] = user["email"]?.DeepClone()
            };
        }
    }
}
