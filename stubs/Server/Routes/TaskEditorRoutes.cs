// Stands in for the ZennoVex app's back-end server: the task editor, recurring tasks and the task creation lists
// (Services/Api/Services/Tasks/CorporateTaskApiService, TaskLists/TaskListApiService, DistributedTaskApiService's follow-ups).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace ZennoVex.Server.Routes
{
    /// <summary>
    /// A task is kept as the app posts it (the CorporateTaskWrapperDto's "Task", ids for users, roles,
    /// owner and category) in "corporateTasks", with one row of the dashboard's "tasks" per assigned
    /// user or distribution location; it is read back with those ids made into the objects
    /// CorporateTaskDtoFull reads. Recurring tasks (RecurringTaskDto) are kept in "recurringTasks".
    /// </summary>
    public static class TaskEditorRoutes
    {
        private const int Draft = 0x1;
        private const int Distributed = 0x4;
        private const int Closed = 0x8;

        public static void MapTaskEditorRoutes(this WebApplication app, DataStore store)
        {
            app.MapPost("/tasks-api/api/v1/PreDistrTaskEditor/AddTask", async (HttpContext context) =>
            {
                var body = await Api.ReadObject(context.Request);
                return Api.Authorized(context, user =>
                {
                    if (body["Task"] is not JsonObject task || string.IsNullOrWhiteSpace(task["title"]?.ToString()))
                    {
                        return Results.BadRequest();
                    }

                    // A quick task is kept with the quick (team) tasks, where the quick list and
                    // the dashboard read it.
                    if (task["isQuickTask"]?.GetValue<bool>() == true)
                    {
                        var assigned = (task["users"] as JsonArray)?.FirstOrDefault();
                        var quick = QuickTaskRoutes.Create(store, user, new JsonObject
                        {
                            ["title"] = task["title"]?.DeepClone(),
                            ["description"] = task["description"]?.DeepClone(),
                            ["priority"] = PriorityNumber(task["priority"]?.ToString()),
                            ["startDate"] = QuickTaskRoutes.SharedDate(task["startDate"]?.ToString()),
                            ["dueDate"] = QuickTaskRoutes.SharedDate(task["dueDate"]?.ToString()),
                            ["assigned"] = assigned == null ? null : new JsonObject { ["id"] = assigned.DeepClone() },
                            ["selectedLocation"] = task["createdByLocationId"]?.DeepClone(),
                            ["parentStoreVisitId"] = task["parentStoreVisitId"]?.DeepClone(),
                            ["questionId"] = task["questionId"]?.DeepClone(),
                            ["sectionId"] = task["sectionId"]?.DeepClone(),
                            ["attachmentsGroupGuid"] = task["attachmentsGroupGuid"]?.DeepClone()
                        });
                        return Api.Raw(JsonValue.Create(quick["id"]!.ToString()));
                    }

                    task = (JsonObject)task.DeepClone();
                    task.Remove("id");
                    task["creatorId"] = user["id"]!.DeepClone();
                    task["ownerId"] ??= user["id"]!.DeepClone();
                    task["createdAt"] = DateTime.UtcNow.ToString("o");
                    task["status"] = body["DistributeAutomaticaly"]?.GetValue<bool>() == false ? Draft : Distributed;
                    task["id"] = Math.Max(store.NextId("corporateTasks"), store.Items("tasks").Select(x => long.TryParse(x["objectId"]?.ToString(), out var n) ? n + 1 : 0).DefaultIfEmpty(1).Max());
                    store.Add("corporateTasks", task);
                    SetRows(store, task);
                    return Api.Raw(JsonValue.Create(task["id"]!.ToString()));
                });
            });

            app.MapPut("/tasks-api/api/v1/PreDistrTaskEditor/UpdateTask/{id}", async (HttpContext context, string id) =>
            {
                var body = await Api.ReadObject(context.Request);
                return Api.Authorized(context, user =>
                {
                    var task = store.Find("corporateTasks", id);
                    if (task == null)
                    {
                        return Results.NotFound();
                    }

                    if (body["Task"] is not JsonObject changes || string.IsNullOrWhiteSpace(changes["title"]?.ToString()))
                    {
                        return Results.BadRequest();
                    }

                    changes = (JsonObject)changes.DeepClone();
                    foreach (var kept in new[] { "id", "creatorId", "createdAt", "status" })
                    {
                        changes.Remove(kept);
                    }

                    DataStore.Merge(task, changes);
                    task["updatedAt"] = DateTime.UtcNow.ToString("o");
                    SetRows(store, task);
                    return Api.Raw(null);
                });
            });

            // A stored task's distribution (or a quick task's) has run: the workflow is complete (failed where the task says "distributionFailed").
            app.MapGet("/tasks-api/api/v1/task-workflow/get-status-for-task/{type}/{id}", (HttpContext context, string id) =>
                Api.Authorized(context, user =>
                {
                    var task = store.Find("corporateTasks", id) ?? store.Find("quickTasks", id);
                    return task == null ? Results.NotFound() : Api.Raw(new JsonObject { ["isCompleted"] = true, ["isFailed"] = task["distributionFailed"]?.GetValue<bool>() == true, ["percentCompleted"] = 100, ["steps"] = new JsonArray() });
                }));

            app.MapPost("/api/recurringtasks/add", async (HttpContext context) =>
            {
                var body = await Api.ReadObject(context.Request);
                return Api.Authorized(context, user =>
                {
                    if (string.IsNullOrWhiteSpace((body["task"]?["name"] ?? body["name"])?.ToString()))
                    {
                        return Results.BadRequest();
                    }

                    var stored = store.Find("recurringTasks", body["id"]?.ToString());
                    if (stored != null)
                    {
                        DataStore.Merge(stored, body);
                    }
                    else
                    {
                        body.Remove("id");
                        body["creator"] = QuickTaskRoutes.UserRef(user);
                        body["owner"] ??= QuickTaskRoutes.UserRef(user);
                        body["createdAt"] = DateTime.UtcNow.ToString("o");
                        body["status"] ??= 2;
                        stored = store.Add("recurringTasks", body);
                    }

                    stored["updatedAt"] = DateTime.UtcNow.ToString("o");
                    return Api.Data(stored);
                });
            });

            // The next instances of a schedule (RecurringSettingsDto): from the next due date, one
            // step of the frequency (days, weeks, months, years times "every") apart; each starts
            // its days before the due date and is distributed its days before the start.
            app.MapPut("/api/recurringtasks/0/scheduledtodistribution", async (HttpContext context) =>
            {
                var body = await Api.ReadObject(context.Request);
                return Api.Authorized(context, user =>
                {
                    if (!DateTime.TryParse(body["nextDueDate"]?.ToString(), System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.AdjustToUniversal, out var due))
                    {
                        return Results.BadRequest();
                    }

                    var frequency = Int(body, "frequency", 1);
                    var every = Math.Max(1, (body[new[] { "daily", "weekly", "monthly", "yearly" }[Math.Clamp(frequency, 1, 4) - 1]]?["every"] as JsonValue)?.GetValue<int>() ?? 1);
                    var stop = body["startStopSettings"] as JsonObject ?? new JsonObject();
                    var entries = new JsonArray();
                    for (var i = 0; i < Math.Max(1, (body["planning"]?["scheduleDistributionNumber"] as JsonValue)?.GetValue<int>() ?? 1); i++)
                    {
                        var next = frequency switch { 2 => due.AddDays(7 * every * i), 3 => due.AddMonths(every * i), 4 => due.AddYears(every * i), _ => due.AddDays(every * i) };
                        var start = next.AddDays(-Int(stop, "startBeforeDueDateDays", 0));
                        entries.Add(new JsonObject
                        {
                            ["distributeOn"] = start.AddDays(-Int(stop, "distributionBeforeDays", 0)).ToString("yyyy-MM-ddTHH:mm:ssZ"),
                            ["dueDate"] = next.ToString("yyyy-MM-ddTHH:mm:ssZ"),
                            ["startDate"] = start.ToString("yyyy-MM-ddTHH:mm:ssZ")
                        });
                    }

                    return Api.Data(new JsonObject { ["scheduledEntries"] = entries });
                });
            });

            app.MapPut("/api/recurringtasks/{id:long}/activate", (HttpContext context, long id) =>
                Api.Authorized(context, user =>
                {
                    var task = store.Find("recurringTasks", id.ToString());
                    if (task == null)
                    {
                        return Results.NotFound();
                    }

                    task["status"] = 2;
                    return Api.Data(true);
                }));

            app.MapGet("/api/recurringtasks/{id:long}", (HttpContext context, long id) =>
                Api.Authorized(context, user =>
                {
                    var task = store.Find("recurringTasks", id.ToString());
                    return task == null ? Results.NotFound() : Api.Data(task);
                }));

            // The follow-up tasks of the given store visits (ParentIds: tasks posted with their parentStoreVisitId),
            // each as its task and its distributed rows (CorporateTaskWithDistributionDto).
            app.MapPut("/tasks-api/api/v1/MobileSync/GetUpdatedFollowUpTasks", async (HttpContext context) =>
            {
                var body = await Api.ReadObject(context.Request);
                return Api.Authorized(context, user =>
                    Api.Raw(new JsonArray(FollowUps(store, body).Select(x => (JsonNode)new JsonObject
                    {
                        ["CorporateTask"] = FollowUpTask(store, x),
                        ["DistrTasks"] = new JsonArray(FollowUpRows(store, x).Select(row => (JsonNode)TaskDetailRoutes.Distributed(store, row)).ToArray())
                    }).ToArray())));
            });

            app.MapPut("/tasks-api/api/v1/MobileSync/GetAvailableFollowUpTaskIds", async (HttpContext context) =>
            {
                var body = await Api.ReadObject(context.Request);
                return Api.Authorized(context, user =>
                    Api.Raw(new JsonArray(FollowUps(store, body).SelectMany(x => FollowUpRows(store, x)).Skip(Int(body, "Skip", 0)).Select(x => (JsonNode)long.Parse(x["objectId"]!.ToString())).ToArray())));
            });

            MapListRoutes(app, store);
        }

        /// <summary>
        /// The creation list (side menu): advanced tasks (TaskListRequestDto: Type -1 all, 0 role,
        /// 1 user; Location, Owner, Category, Search, OrderBy/IsDesc, Skip/Take), recurring tasks,
        /// and the counters of its tabs and status filters.
        /// </summary>
        private static void MapListRoutes(WebApplication app, DataStore store)
        {
            app.MapPut("/tasks-api/api/v1/TaskList/GetAdvancedTaskList", async (HttpContext context) =>
            {
                var body = await Api.ReadObject(context.Request);
                return Api.Authorized(context, user =>
                {
                    var search = body["Search"]?.ToString();
                    var tasks = Advanced(store, user, Int(body, "Location", 0), Int(body, "Type", -1), Int(body, "Owner", 0), Int(body, "Category", 0))
                        .Where(x => string.IsNullOrWhiteSpace(search) || (x["title"]?.ToString() ?? string.Empty).Contains(search, StringComparison.OrdinalIgnoreCase))
                        .Select(x => ListItem(store, x));
                    // The sort orders of the app's AdvancedTaskListSortingType, on the list item's fields.
                    Func<JsonObject, string> key = body["OrderBy"]?.ToString() switch
                    {
                        "id" => x => x["id"]?.ToString(),
                        "title" => x => x["title"]?.ToString(),
                        "owner" => x => x["owner"]?["fullName"]?.ToString(),
                        "workeffort" => x => x["estWorkEffort"]?.ToString(),
                        "tasks" => x => x["subTasksCount"]?.ToString(),
                        "priority" => x => x["priority"]?.ToString(),
                        "role" => x => (x["role"]?["name"] ?? (x["users"] as JsonArray)?.FirstOrDefault()?["fullName"])?.ToString(),
                        "updated" => x => x["updatedAtRaw"]?.ToString(),
                        "distributionDate" => x => x["distributionDateRaw"]?.ToString(),
                        _ => x => x["dueDateRaw"]?.ToString()
                    };
                    var comparer = Comparer<string>.Create(ElasticSearch.Compare);
                    var sorted = body["IsDesc"]?.GetValue<bool>() == true ? tasks.OrderByDescending(key, comparer) : tasks.OrderBy(key, comparer);
                    var page = Api.Page(sorted, Int(body, "Skip", 0), Int(body, "Take", 0));
                    return Api.Data(page);
                });
            });

            app.MapGet("/tasks-api/api/v1/TaskList/GetTabsCounters/{locationId}/{zero}/{creatorId}", (HttpContext context) =>
                Api.Authorized(context, user => Api.Data(new JsonObject
                {
                    ["distributedTasks"] = Advanced(store, user, 0, -1, 0, 0).Count(),
                    ["quickTasks"] = store.Items("quickTasks").Count(x => x["creator"]?["id"]?.ToString() == user["id"]!.ToString() || x["assigned"]?["id"]?.ToString() == user["id"]!.ToString()),
                    ["taskTemplates"] = 0,
                    ["recurringTasks"] = Recurring(store, user, -1, 0).Count(),
                    ["multiLevelTasks"] = 0,
                    ["quickWalks"] = store.Items("quickWalks").Count()
                })));

            app.MapGet("/tasks-api/api/v1/TaskList/GetAdvancedTaskStatusesStatistic/{location}/{type}/{owner}/{assigned}/{corp}/{dep}/{category}", (HttpContext context, int location, int type, int owner, int category) =>
                Api.Authorized(context, user =>
                {
                    var tasks = Advanced(store, user, location, type, owner, category).ToList();
                    int Count(int status) => tasks.Count(x => x["status"]?.GetValue<int>() == status);
                    return Api.Data(new JsonObject
                    {
                        ["draft"] = Count(Draft), ["readyToDistribute"] = 0, ["distributed"] = Count(Distributed), ["closed"] = Count(Closed),
                        ["reopened"] = 0, ["awaitingReview"] = 0, ["template"] = 0, ["closed30"] = Count(Closed), ["scheduledTasks"] = 0, ["all"] = tasks.Count
                    });
                }));

            // The filter page's choices: counts by type, and the owners, assignees and categories of
            // the listed tasks.
            app.MapGet("/tasks-api/api/v1/TaskList/GetAdvancedTaskTypesStatistic/{location}/{status}/{owner}/{assigned}/{corp}/{dep}/{category}", (HttpContext context, int location, int owner, int category) =>
                Api.Authorized(context, user =>
                {
                    var tasks = Advanced(store, user, location, -1, owner, category).ToList();
                    return Api.Data(new JsonObject { ["roles"] = tasks.Count(IsRoleTask), ["users"] = tasks.Count(x => !IsRoleTask(x)), ["storeVisits"] = tasks.Count(x => x["parentStoreVisitId"] != null), ["all"] = tasks.Count });
                }));

            app.MapGet("/tasks-api/api/v1/TaskList/GetAdvancedTaskOwners/{location}/{status}/{type}/{assigned}/{corp}/{dep}/{category}", (HttpContext context, int location, int type, int category) =>
                Api.Authorized(context, user => Api.Data(new JsonArray(Advanced(store, user, location, type, 0, category)
                    .Select(x => x["ownerId"]?.ToString()).Distinct().Select(x => store.FindUser(long.TryParse(x, out var id) ? id : 0)).Where(x => x != null)
                    .Where(x => Matches(context, x["fullName"]?.ToString()))
                    .Select(x => (JsonNode)QuickTaskRoutes.UserRef(x)).ToArray()))));

            app.MapGet("/tasks-api/api/v1/TaskList/GetAdvancedTaskListAssignedToItems/{location}/{status}/{type}/{owner}/{corp}/{dep}/{category}", (HttpContext context, int location, int type, int owner, int category) =>
                Api.Authorized(context, user =>
                {
                    var tasks = Advanced(store, user, location, type, owner, category).ToList();
                    var assignees = tasks.SelectMany(x => (x["users"] as JsonArray ?? new JsonArray()).Select(u => store.FindUser(u!.GetValue<long>())))
                        .Concat(tasks.Where(IsRoleTask).Select(x => store.Find("roles", x["roles"]![0]!["roleId"]?.ToString())))
                        .Where(x => x != null).Distinct()
                        .Where(x => Matches(context, (x["fullName"] ?? x["name"])?.ToString()));
                    return Api.Data(new JsonArray(assignees.Select(x => (JsonNode)new JsonObject { ["id"] = x["id"]!.DeepClone(), ["name"] = (x["fullName"] ?? x["name"])?.DeepClone() }).ToArray()));
                }));

            app.MapGet("/tasks-api/api/v1/TaskList/GetAdvancedTaskCategories/{location}/{status}/{type}/{owner}/{assigned}/{corp}/{dep}", (HttpContext context, int location, int type, int owner) =>
                Api.Authorized(context, user => Api.Data(Api.Clone(Advanced(store, user, location, type, owner, 0)
                    .Select(x => store.Find("taskCategories", x["categoryId"]?.ToString())).Where(x => x != null).Distinct()
                    .Where(x => Matches(context, x["name"]?.ToString()))))));

            // The quick list's filter counts: each counts what the list serves for that choice.
            app.MapGet("/tasks-api/api/v1/TaskList/GetQuickTaskTypesStatistic/{status}/{assigned}", (HttpContext context, int status, int assigned) =>
                Api.Authorized(context, user =>
                {
                    int Count(int type) => QuickTaskRoutes.Listed(store, user, status, type, assigned).Count();
                    return Api.Data(new JsonObject { ["role"] = Count(0), ["user"] = Count(1), ["visitFollowUp"] = Count(2), ["quickWalk"] = Count(3), ["all"] = Count(-1) });
                }));

            app.MapGet("/tasks-api/api/v1/TaskList/GetQuickTaskListAssignedToItems/{status}/{type}", (HttpContext context) =>
                Api.Authorized(context, user =>
                {
                    var userId = user["id"]!.ToString();
                    var assignees = store.Items("quickTasks").Where(x => x["creator"]?["id"]?.ToString() == userId || x["assigned"]?["id"]?.ToString() == userId)
                        .Select(x => x["assigned"] as JsonObject).Where(x => x != null).GroupBy(x => x["id"]!.ToString()).Select(x => x.First())
                        .Where(x => Matches(context, x["fullName"]?.ToString()));
                    return Api.Data(new JsonArray(assignees.Select(x => (JsonNode)new JsonObject { ["id"] = x["id"]!.DeepClone(), ["name"] = x["fullName"]?.DeepClone() }).ToArray()));
                }));

            app.MapGet("/api/recurringtasks/categories", (HttpContext context) =>
                Api.Authorized(context, user =>
                {
                    var tasks = Recurring(store, user, Api.QueryInt(context.Request, "status", -1), 0).ToList();
                    return Api.Data(new JsonArray(store.Items("taskCategories").Select(x => (JsonNode)new JsonObject
                    {
                        ["id"] = x["id"]!.DeepClone(),
                        ["name"] = x["name"]?.DeepClone(),
                        ["tasksCount"] = tasks.Count(t => (t["task"]?["type"]?["id"] ?? t["type"]?["id"])?.ToString() == x["id"]!.ToString())
                    }).ToArray()));
                }));

            app.MapGet("/tasks-api/api/v1/TaskList/GetQuickTaskStatusesStatistic/{type}/{assigned}", (HttpContext context, int type, int assigned) =>
                Api.Authorized(context, user =>
                {
                    int Count(int status) => QuickTaskRoutes.Listed(store, user, status, type, assigned).Count();
                    return Api.Data(new JsonObject { ["distributed"] = Count(0), ["completedInLast30Days"] = Count(1), ["closed"] = Count(2), ["all"] = Count(0) + Count(2) });
                }));

            app.MapGet("/api/recurringtasks/taskslist/{status:int}", (HttpContext context, int status) =>
                Api.Authorized(context, user =>
                {
                    var search = context.Request.Query["searchTerm"].ToString();
                    var tasks = Recurring(store, user, status, Api.QueryInt(context.Request, "categoryId", 0))
                        .Where(x => string.IsNullOrWhiteSpace(search) || Name(x).Contains(search, StringComparison.OrdinalIgnoreCase));
                    var sorted = Api.QueryBool(context.Request, "isDesc", false) ? tasks.OrderByDescending(Name) : tasks.OrderBy(Name);
                    var page = Api.Page(sorted, Api.QueryInt(context.Request, "skip", 0), Api.QueryInt(context.Request, "take", 0));
                    return Api.Data(new JsonArray(page.OfType<JsonObject>().Select(x => (JsonNode)new JsonObject
                    {
                        ["id"] = x["id"]!.ToString(),
                        ["name"] = Name(x),
                        ["priority"] = (x["task"]?["priority"] ?? x["priority"])?.DeepClone() ?? 2,
                        ["statusStr"] = x["status"]?.GetValue<int>() == 1 ? "Draft" : "Active",
                        ["owner"] = x["owner"]?.DeepClone(),
                        ["role"] = (x["task"]?["role"] ?? x["role"])?.DeepClone(),
                        ["frequency"] = x["recurringSettings"]?["frequency"]?.DeepClone() ?? 1,
                        ["nextProcessingDate"] = x["nextProcessingDate"]?.DeepClone()
                    }).ToArray()));
                }));

            app.MapGet("/api/recurringtasks/statistics", (HttpContext context) =>
                Api.Authorized(context, user =>
                {
                    var tasks = Recurring(store, user, -1, 0).ToList();
                    var drafts = tasks.Count(x => x["status"]?.GetValue<int>() == 1);
                    return Api.Data(new JsonObject { ["active"] = tasks.Count - drafts, ["completed"] = 0, ["draft"] = drafts, ["onHold"] = 0, ["total"] = tasks.Count });
                }));
        }

        private static bool Matches(HttpContext context, string name)
        {
            var term = context.Request.Query["term"].ToString().Trim();
            return term.Length == 0 || (name ?? string.Empty).Contains(term, StringComparison.OrdinalIgnoreCase);
        }

        private static IEnumerable<JsonObject> Advanced(DataStore store, JsonObject user, int location, int type, int owner, int category)
        {
            var userId = user["id"]!.ToString();
            return store.Items("corporateTasks")
                .Where(x => x["creatorId"]?.ToString() == userId || x["ownerId"]?.ToString() == userId)
                .Where(x => type switch
                {
                    0 => IsRoleTask(x),
                    1 => !IsRoleTask(x),
                    2 => x["parentStoreVisitId"] != null,
                    _ => true
                })
                .Where(x => location == 0 || x["createdByLocationId"]?.ToString() == location.ToString() || LocationIds(x).Contains(location.ToString()))
                .Where(x => owner == 0 || x["ownerId"]?.ToString() == owner.ToString())
                .Where(x => category == 0 || x["categoryId"]?.ToString() == category.ToString());
        }

        private static IEnumerable<JsonObject> Recurring(DataStore store, JsonObject user, int status, int category)
        {
            return store.Items("recurringTasks")
                .Where(x => x["creator"]?["id"]?.ToString() == user["id"]!.ToString())
                .Where(x => status <= 0 || x["status"]?.ToString() == status.ToString())
                .Where(x => category == 0 || (x["task"]?["type"]?["id"] ?? x["type"]?["id"])?.ToString() == category.ToString());
        }

        private static string Name(JsonObject recurring)
        {
            return (recurring["task"]?["name"] ?? recurring["name"])?.ToString() ?? string.Empty;
        }

        private static IEnumerable<JsonObject> FollowUps(DataStore store, JsonObject body)
        {
            var parents = (body["ParentIds"] as JsonArray ?? new JsonArray()).Select(x => x?.ToString()).ToHashSet();
            return store.Items("quickTasks").Concat(store.Items("corporateTasks")).Where(x => parents.Contains(x["parentStoreVisitId"]?.ToString() ?? string.Empty));
        }

        /// <summary>
        /// A quick follow-up is its own one row; a task from the editor has a row per user or location.
        /// </summary>
        private static IEnumerable<JsonObject> FollowUpRows(DataStore store, JsonObject task)
        {
            var quick = task["creator"] is JsonObject;
            return store.Items("tasks").Where(x => (quick ? x["objectId"] : x["parentId"])?.ToString() == task["id"]!.ToString() && (quick ? x["editor"] == null : x["editor"] != null));
        }

        /// <summary>
        /// The follow-up as CorporateTaskDtoFull, with the visit, section and question it answers.
        /// </summary>
        private static JsonObject FollowUpTask(DataStore store, JsonObject task)
        {
            if (task["creator"] is not JsonObject)
            {
                return Full(store, task);
            }

            return new JsonObject
            {
                ["id"] = task["id"]!.DeepClone(),
                ["title"] = task["title"]?.DeepClone(),
                ["description"] = task["description"]?.DeepClone(),
                ["status"] = Distributed,
                ["priority"] = task["priority"]?.ToString(),
                ["dueDate"] = task["dueDate"]?["rawValue"]?.DeepClone(),
                ["createdAt"] = task["createdAt"]?.DeepClone(),
                ["isQuickTask"] = true,
                ["parentStoreVisitId"] = task["parentStoreVisitId"]?.DeepClone(),
                ["sectionId"] = task["sectionId"]?.DeepClone(),
                ["questionId"] = task["questionId"]?.DeepClone(),
                ["creator"] = task["creator"]?.DeepClone(),
                ["owner"] = task["creator"]?.DeepClone(),
                ["users"] = new JsonArray(task["assigned"]?.DeepClone())
            };
        }

        private static bool IsRoleTask(JsonObject task)
        {
            return (task["roles"] as JsonArray)?.Count > 0;
        }

        private static List<string> LocationIds(JsonObject task)
        {
            return (task["distributeToSomeLocations"]?["DistributionLocations"] as JsonArray ?? new JsonArray())
                .Select(x => x?["LocationId"]?.ToString()).Where(x => x != null).ToList();
        }

        /// <summary>
        /// The task as the rows of "tasks" that TaskDetailRoutes and the dashboard read: the
        /// definition (isCorporate, objectId = the task's id) and one distributed row (parentId) per
        /// assigned user of a user task, or per distribution location (else the creating location)
        /// of a role task.
        /// </summary>
        private static void SetRows(DataStore store, JsonObject task)
        {
            var id = task["id"]!.ToString();
            var rows = store.Collection("tasks");
            foreach (var old in rows.OfType<JsonObject>().Where(x => x["editor"] != null && (x["objectId"]?.ToString() == id || x["parentId"]?.ToString() == id)).ToList())
            {
                rows.Remove(old);
            }

            var owner = store.FindUser(task["ownerId"]?.GetValue<long>() ?? 0);
            var roleId = IsRoleTask(task) ? task["roles"]![0]!["roleId"]?.DeepClone() : null;
            var role = store.Find("roles", roleId?.ToString());
            var location = store.Find("locations", task["createdByLocationId"]?.ToString());
            var priority = task["priority"]?.ToString();
            var subtasks = new JsonArray((task["subtasks"] as JsonArray ?? new JsonArray()).OfType<JsonObject>().Select((x, i) => (JsonNode)new JsonObject
            {
                ["id"] = long.Parse(id) * 100 + i + 1, ["name"] = x["title"]?.DeepClone(), ["description"] = x["description"]?.DeepClone(), ["priority"] = x["priority"]?.DeepClone(), ["roleId"] = x["roleId"]?.DeepClone()
            }).ToArray());
            var requirements = new JsonArray(new[] { ("CustomFormRequirement", "1"), ("QualityRatingRequirement", "2"), ("WorkEffortRequirement", "3"), ("FileUploadRequirement", "5") }
                .Where(x => task[x.Item1] is JsonObject).Select(x => (JsonNode)new JsonObject
                {
                    ["type"] = x.Item2, ["title"] = task[x.Item1]!["Title"]?.DeepClone(), ["optional"] = task[x.Item1]!["Optional"]?.DeepClone(), ["cf_guid"] = task[x.Item1]!["CustomFormGuid"]?.DeepClone()
                }).ToArray());
            JsonObject Row(string objectId, string parentId, JsonObject user, JsonObject at)
            {
                return new JsonObject
                {
                    ["id"] = $"t-{objectId}",
                    ["objectId"] = objectId,
                    ["parentId"] = parentId,
                    ["editor"] = true,
                    ["title"] = task["title"]?.DeepClone(),
                    ["description"] = task["description"]?.DeepClone(),
                    ["creatorId"] = task["creatorId"]?.ToString(),
                    ["owner"] = owner?["fullName"]?.DeepClone(),
                    ["assignedUserId"] = user?["id"]?.DeepClone(),
                    ["assignedUserName"] = user?["fullName"]?.DeepClone(),
                    ["roleId"] = roleId?.DeepClone(),
                    ["roleName"] = role?["name"]?.DeepClone(),
                    ["locationId"] = at?["id"]?.DeepClone(),
                    ["locationName"] = at?["name"]?.DeepClone(),
                    ["startDate"] = task["startDate"]?.DeepClone(),
                    ["endDate"] = task["dueDate"]?.DeepClone(),
                    ["priority"] = priority,
                    ["priorityEnum"] = priority,
                    ["taskStatusEnum"] = "Open",
                    ["taskTypeEnum"] = roleId != null ? "RoleTask" : "UserTask",
                    ["isCorporate"] = parentId == null,
                    ["isCritical"] = priority == "Critical",
                    ["isComplete"] = false,
                    ["isClosed"] = false,
                    ["status"] = 0,
                    ["resolution"] = 1,
                    ["percentComplete"] = 0,
                    ["createdAt"] = task["createdAt"]?.DeepClone(),
                    ["attachmentsGroupGuid"] = task["attachmentsGroupGuid"]?.DeepClone(),
                    ["subtasks"] = subtasks.DeepClone(),
                    // Each row's requirements carry ids of their own, as the distributed task's detail reads them.
                    ["requirements"] = new JsonArray(requirements.OfType<JsonObject>().Select((x, i) => { var requirement = (JsonObject)x.DeepClone(); requirement["id"] = long.Parse(objectId) * 100 + 50 + i; return (JsonNode)requirement; }).ToArray()),
                    ["subtaskCount"] = subtasks.Count
                };
            }

            var definition = Row(id, null, null, location);
            definition.Remove("resolution");
            definition["status"] = task["status"]?.DeepClone();
            rows.Add(definition);
            var targets = roleId != null
                ? (LocationIds(task).Count > 0 ? LocationIds(task) : new List<string> { task["createdByLocationId"]?.ToString() }).Select(x => (User: (JsonObject)null, Location: store.Find("locations", x)))
                : (task["users"] as JsonArray ?? new JsonArray()).Select(x => (User: store.FindUser(x!.GetValue<long>()), Location: location));
            var next = long.Parse(id) * 1000;
            foreach (var target in targets.ToList())
            {
                rows.Add(Row((++next).ToString(), id, target.User, target.Location));
            }
        }

        private static JsonObject ListItem(DataStore store, JsonObject task)
        {
            var role = IsRoleTask(task) ? Role(store, task["roles"]![0]!["roleId"]?.ToString()) : null;
            var users = (task["users"] as JsonArray ?? new JsonArray()).Select(x => store.FindUser(x!.GetValue<long>())).Where(x => x != null).ToList();
            var locations = LocationIds(task).Select(x => store.Find("locations", x)).Where(x => x != null).ToList();
            var owner = store.FindUser(task["ownerId"]?.GetValue<long>() ?? 0);
            return new JsonObject
            {
                ["id"] = task["id"]!.DeepClone(),
                ["title"] = task["title"]?.DeepClone(),
                ["priority"] = PriorityNumber(task["priority"]?.ToString()),
                ["statusStr"] = task["status"]?.GetValue<int>() == Draft ? "Draft" : "Distributed",
                ["createdByLocationId"] = task["createdByLocationId"]?.DeepClone(),
                ["startDateRaw"] = task["startDate"]?.DeepClone(),
                ["dueDateRaw"] = task["dueDate"]?.DeepClone(),
                ["distributionDateRaw"] = task["createdAt"]?.DeepClone(),
                ["users"] = new JsonArray(users.Select(x => (JsonNode)QuickTaskRoutes.UserRef(x)).ToArray()),
                ["usersCount"] = users.Count,
                ["locations"] = Api.Clone(locations),
                ["role"] = role,
                ["owner"] = owner == null ? null : QuickTaskRoutes.UserRef(owner),
                ["estWorkEffort"] = task["estimatedWorkEffort"]?.DeepClone(),
                ["subTasksCount"] = (task["subtasks"] as JsonArray)?.Count ?? 0,
                ["updatedAtRaw"] = (task["updatedAt"] ?? task["createdAt"])?.DeepClone(),
                ["isRoleBasedTask"] = role != null,
                ["distributionScope"] = role == null ? 3 : 0,
                ["parentStoreVisitId"] = task["parentStoreVisitId"]?.DeepClone()
            };
        }

        /// <summary>
        /// The stored task with the posted ids made into objects, as CorporateTaskDtoFull reads it.
        /// </summary>
        private static JsonObject Full(DataStore store, JsonObject task)
        {
            var full = (JsonObject)task.DeepClone();
            full["users"] = Users(store, task);
            full["roles"] = new JsonArray((task["roles"] as JsonArray ?? new JsonArray()).OfType<JsonObject>().Select(x => (JsonNode)new JsonObject
            {
                ["role"] = Role(store, x["roleId"]?.ToString()),
                ["department"] = store.Find("departments", x["departmentId"]?.ToString())?.DeepClone(),
                ["levelId"] = x["levelId"]?.DeepClone()
            }).ToArray());
            var creator = store.FindUser(task["creatorId"]?.GetValue<long>() ?? 0);
            var owner = store.FindUser(task["ownerId"]?.GetValue<long>() ?? 0);
            full["creator"] = creator == null ? null : QuickTaskRoutes.UserRef(creator);
            full["owner"] = owner == null ? null : QuickTaskRoutes.UserRef(owner);
            full["category"] = store.Find("taskCategories", task["categoryId"]?.ToString())?.DeepClone();
            full["createdByLocation"] = store.Find("locations", task["createdByLocationId"]?.ToString())?.DeepClone();
            full["supportGroup"] = store.Find("supportGroups", task["supportGroupId"]?.ToString())?.DeepClone();
            return full;
        }

        /// <summary>
        /// The posted task's user ids made into user objects.
        /// </summary>
        public static JsonArray Users(DataStore store, JsonObject task)
        {
            return new JsonArray((task["users"] as JsonArray ?? new JsonArray()).Select(x => store.FindUser(x!.GetValue<long>())).Where(x => x != null).Select(x => (JsonNode)QuickTaskRoutes.UserRef(x)).ToArray());
        }

        private static JsonObject Role(DataStore store, string id)
        {
            var role = (JsonObject)store.Find("roles", id)?.DeepClone();
            if (role != null)
            {
                role["level"] = store.Find("levels", role["levelId"]?.ToString())?.DeepClone();
            }

            return role;
        }

        /// <summary>
        /// The app's TaskPriorities (1 Low, 2 Medium, 4 High, 8 Critical) from the name it posts or the number the seed keeps.
        /// </summary>
        private static int PriorityNumber(string name)
        {
            return int.TryParse(name, out var number) ? number : name switch { "Low" => 1, "High" => 4, "Critical" => 8, _ => 2 };
        }

        private static int Int(JsonObject body, string name, int fallback)
        {
            return body[name] is JsonValue value && value.TryGetValue<int>(out var number) ? number : fallback;
        }
    }
}
