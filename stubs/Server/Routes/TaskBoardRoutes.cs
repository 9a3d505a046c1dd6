// Stands in for the ZennoVex app's back-end server: the dashboard's task boards (searchapi/taskviews/mobiledashboard).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace ZennoVex.Server.Routes
{
    /// <summary>
    /// The seed's "taskViews" say which tasks each view shows ("scope": "assigned" = the user's own,
    /// "locations" = the tasks of the user's locations); the seed's "tasks" are searched with the
    /// view, the due section ("mobileduedate", from the task's endDate) and the request's filters.
    /// </summary>
    public static class TaskBoardRoutes
    {
        /// <summary>
        /// The due sections with their English names and the seed's text keys for the same words
        /// (none where the seed has no such text).
        /// </summary>
        private static readonly (string Value, string Name, string TextKey)[] DueSections =
        {
            ("overdue", "Overdue", "MobileOverdue"), ("today", "Today", "MobileToday"), ("next6days", "Next 6 days", null),
            ("upcoming", "Upcoming", null), ("nodue", "No due date", "MobileNoDueDate")
        };

        public static void MapTaskBoardRoutes(this WebApplication app, DataStore store)
        {
            lock (store.Lock)
            {
                // A seeded task may give its due date as days from the server's start.
                foreach (var task in store.Items("tasks").Where(x => x["endDateOffsetDays"] != null))
                {
                    task["endDate"] = DateTime.UtcNow.Date.AddDays(task["endDateOffsetDays"]!.GetValue<int>()).ToString("yyyy-MM-ddT00:00:00Z");
                    task.Remove("endDateOffsetDays");
                }
            }

            // GetDashboardOptions: the task views of each board type and the due sections.
            app.MapPost("/searchapi/taskviews/mobiledashboard/facets", (HttpContext context) =>
                Api.Authorized(context, user =>
                {
                    var facets = new JsonArray();
                    foreach (var group in store.Items("taskViews").GroupBy(x => x["showEnum"]?.ToString()))
                    {
                        facets.Add(new JsonObject
                        {
                            ["name"] = "taskViews",
                            ["displayName"] = "Task views",
                            ["showEnum"] = group.Key,
                            ["values"] = new JsonArray(group.OrderBy(x => x["sortOrder"]?.GetValue<int>() ?? 0).Select(view => (JsonNode)new JsonObject
                            {
                                ["value"] = view["id"]!.ToString(),
                                ["displayValue"] = view["name"]?.DeepClone(),
                                ["count"] = UserTasks(store, user).Count(x => InView(store, user, view, x)),
                                ["sortOrder"] = view["sortOrder"]?.DeepClone(),
                                ["showEnum"] = group.Key,
                                ["featureAsTab"] = view["featureAsTab"]?.DeepClone() ?? true,
                                ["isMobileDefault"] = view["isMobileDefault"]?.DeepClone() ?? false
                            }).ToArray())
                        });
                    }

                    facets.Add(new JsonObject
                    {
                        ["name"] = "mobileduedate",
                        ["displayName"] = "Due",
                        ["values"] = new JsonArray(DueSections.Select((section, index) => (JsonNode)new JsonObject
                        {
                            ["value"] = section.Value,
                            ["displayValue"] = DueSectionName(store, user, section),
                            ["sortOrder"] = index
                        }).ToArray())
                    });
                    return Api.Raw(new JsonObject { ["facets"] = facets });
                }));

            // GetTasks: TaskViewResponse raw, the page of tasks and the facet counts.
            app.MapPost("/searchapi/taskviews/mobiledashboard", async (HttpContext context) =>
            {
                var request = await Api.ReadObject(context.Request);
                return Api.Authorized(context, user =>
                {
                    var tasks = Searchable(store, user, request);
                    var matching = ElasticSearch.Filter(tasks, request);
                    var facetBase = ElasticSearch.Filter(tasks, request, "mobileduedate");
                    return Api.Raw(new JsonObject
                    {
                        ["results"] = ElasticSearch.Page(matching, request),
                        ["facets"] = new JsonArray(DueFacet(store, user, facetBase)),
                        ["total"] = matching.Count
                    });
                });
            });

            // GetTaskDepartments: the tasks of the view counted by department, and by due section.
            app.MapPost("/searchapi/taskviews/mobiledashboard/departments", async (HttpContext context) =>
            {
                var request = await Api.ReadObject(context.Request);
                return Api.Authorized(context, user =>
                {
                    var matching = ElasticSearch.Filter(Searchable(store, user, request), request, "mobileduedate");
                    var results = matching.Where(x => x["distDepartmentId"] != null)
                        .GroupBy(x => x["distDepartmentId"]!.ToString())
                        .Select(group => (JsonNode)new JsonObject
                        {
                            ["distDepartmentID"] = group.Key,
                            ["name"] = ElasticSearch.Values(group.First()["distDepartment"]).FirstOrDefault(),
                            ["numberTasks"] = group.Count(),
                            ["numberComplete"] = group.Count(x => x["isComplete"]?.GetValue<bool>() == true),
                            ["numberOverdue"] = group.Count(x => x["mobileduedate"]?.ToString() == "overdue"),
                            ["numberDueToday"] = group.Count(x => x["mobileduedate"]?.ToString() == "today"),
                            ["numberDueTodayPlus6"] = group.Count(x => x["mobileduedate"]?.ToString() is "today" or "next6days"),
                            ["numberNA"] = group.Count(x => x["isNa"]?.GetValue<bool>() == true)
                        });
                    return Api.Raw(new JsonObject
                    {
                        ["results"] = new JsonArray(results.ToArray()),
                        ["facets"] = new JsonArray(DueFacet(store, user, matching))
                    });
                });
            });
        }

        /// <summary>
        /// The due sections counted over the tasks, each section listed (with 0 where it has none)
        /// under its name for the user.
        /// </summary>
        private static JsonObject DueFacet(DataStore store, JsonObject user, List<JsonObject> tasks)
        {
            return new JsonObject
            {
                ["name"] = "mobileduedate",
                ["displayName"] = "Due",
                ["values"] = new JsonArray(DueSections.Select((section, index) => (JsonNode)new JsonObject
                {
                    ["value"] = section.Value,
                    ["displayValue"] = DueSectionName(store, user, section),
                    ["count"] = tasks.Count(x => x["mobileduedate"]?.ToString() == section.Value),
                    ["sortOrder"] = index
                }).ToArray())
            };
        }

        /// <summary>
        /// A due section's name in the user's language where the seed has a text for it, else in English.
        /// </summary>
        private static string DueSectionName(DataStore store, JsonObject user, (string Value, string Name, string TextKey) section)
        {
            return section.TextKey == null ? section.Name : AppRoutes.UserText(store, user, section.TextKey) ?? section.Name;
        }

        /// <summary>
        /// The task views page (searchapi/taskviews): the same tasks searched with the view, the
        /// "duedate" section (preselected "upcoming", or "archive" for closed tasks) and the request's filters,
        /// the priorities as a facet; the flag.
        /// </summary>
        public static void MapTaskViewRoutes(this WebApplication app, DataStore store)
        {
            app.MapGet("/api/taskviews/byshow", (HttpContext context) =>
                Api.Authorized(context, user =>
                {
                    var show = context.Request.Query["viewShow"].ToString();
                    var views = store.Items("taskViews").Where(x => string.IsNullOrEmpty(show) || show == "0" || x["show"]?.ToString() == show);
                    return Api.Data(new JsonArray(views.Select(view => (JsonNode)new JsonObject
                    {
                        ["id"] = view["id"]!.DeepClone(),
                        ["name"] = view["name"]?.DeepClone(),
                        ["show"] = view["show"]?.DeepClone(),
                        ["featureAsTab"] = view["featureAsTab"]?.DeepClone()
                    }).ToArray()));
                }));

            app.MapPost("/searchapi/taskviews", async (HttpContext context) =>
            {
                var request = await Api.ReadObject(context.Request);
                return Api.Authorized(context, user =>
                {
                    var tasks = PageRows(store, user);
                    var matching = ElasticSearch.Filter(tasks, request);
                    return Api.Raw(new JsonObject
                    {
                        ["results"] = ElasticSearch.Page(matching, request),
                        ["facets"] = PageFacets(store, user, tasks, request),
                        ["total"] = matching.Count
                    });
                });
            });

            app.MapPost("/searchapi/taskviews/facets", async (HttpContext context) =>
            {
                var request = await Api.ReadObject(context.Request);
                return Api.Authorized(context, user =>
                    Api.Raw(new JsonObject { ["facets"] = PageFacets(store, user, PageRows(store, user), request), ["results"] = new JsonArray() }));
            });

            app.MapPost("/api/taskviews/changeflag", async (HttpContext context) =>
            {
                var body = await Api.ReadObject(context.Request);
                return Api.Authorized(context, user =>
                {
                    var ids = (body["taskFlagStatuses"] as JsonArray ?? new JsonArray()).OfType<JsonObject>().Select(x => x["taskId"]?.ToString()).ToHashSet();
                    foreach (var task in store.Items("tasks").Where(x => ids.Contains(x["objectId"]?.ToString()) || ids.Contains(x["id"]?.ToString())))
                    {
                        task["isFlagged"] = body["flag"]?.GetValue<bool>() == true;
                    }

                    return Api.Data(true);
                });
            });
        }

        private static List<JsonObject> PageRows(DataStore store, JsonObject user)
        {
            var rows = Searchable(store, user, null);
            foreach (var row in rows)
            {
                // "upcoming" on this page is every task its view shows (the app groups it into due/overdue and
                // upcoming; a view that includes closed tasks lists them too); the other sections as on the
                // dashboard, "archive" the closed tasks.
                var section = row["mobileduedate"]!.ToString();
                row["duedate"] = row["isClosed"]?.GetValue<bool>() == true ? new JsonArray("archive", "upcoming")
                    : section == "upcoming" ? section : new JsonArray(section, "upcoming");
            }

            return rows;
        }

        private static JsonArray PageFacets(DataStore store, JsonObject user, List<JsonObject> rows, JsonObject request)
        {
            var views = store.Items("taskViews").OrderBy(x => x["sortOrder"]?.GetValue<int>() ?? 0).ToList();
            var preselected = views.FirstOrDefault(x => x["isMobileDefault"]?.GetValue<bool>() == true) ?? views.FirstOrDefault();
            var viewFacet = ElasticSearch.Facet("taskViews", "Task views", rows, views.ToDictionary(x => x["id"]!.ToString(), x => x["name"]?.ToString()));
            viewFacet["controlType"] = "viewssingleselectlist";
            viewFacet["preselectedValue"] = preselected?["id"]?.ToString();
            var dueNames = DueSections.ToDictionary(x => x.Value, x => DueSectionName(store, user, x));
            dueNames["archive"] = DueSectionName(store, user, ("archive", "Archive", "MobileArchive"));
            var dueFacet = ElasticSearch.Facet("duedate", "Due", ElasticSearch.Filter(rows, request, "duedate"), dueNames);
            dueFacet["preselectedValue"] = "upcoming";
            return new JsonArray(viewFacet, dueFacet, ElasticSearch.Facet("priorityEnum", "Priority", ElasticSearch.Filter(rows, request, "priorityEnum")));
        }

        /// <summary>
        /// The user's tasks with the fields a search filters on: the ids of the views that show
        /// the task, its due section and its critical priority; and its comments counted as its page counts them.
        /// </summary>
        private static List<JsonObject> Searchable(DataStore store, JsonObject user, JsonObject request)
        {
            var views = store.Items("taskViews").ToList();
            return UserTasks(store, user).Select(task =>
            {
                var item = (JsonObject)task.DeepClone();
                item["taskViews"] = new JsonArray(views.Where(view => InView(store, user, view, task)).Select(view => (JsonNode)view["id"]!.ToString()).ToArray());
                item["mobileduedate"] = DueSection(task);
                item["criticalPriority"] = task["isCritical"]?.GetValue<bool>() == true ? 1 : 0;
                item["commentsCount"] = CommentRoutes.Of(store, "teamtasks", task["objectId"]!.ToString()).Count();
                return item;
            }).ToList();
        }

        public static IEnumerable<JsonObject> UserTasks(DataStore store, JsonObject user)
        {
            var userId = user["id"]!.ToString();
            var locationIds = UserProfileRoutes.UserLocations(store, user).Select(x => x["id"]!.ToString()).ToHashSet();
            return store.Items("tasks").Where(x => x["assignedUserId"]?.ToString() == userId || locationIds.Contains(x["locationId"]?.ToString() ?? string.Empty));
        }

        public static bool InView(DataStore store, JsonObject user, JsonObject view, JsonObject task)
        {
            var open = view["includeClosed"]?.GetValue<bool>() == true || task["isClosed"]?.GetValue<bool>() != true;
            switch (view["scope"]?.ToString())
            {
                case "assigned":
                    return open && task["assignedUserId"]?.ToString() == user["id"]!.ToString();
                case "locations":
                    return open && UserProfileRoutes.UserLocations(store, user).Any(x => x["id"]!.ToString() == task["locationId"]?.ToString());
                default:
                    return open;
            }
        }

        public static string DueSection(JsonObject task)
        {
            if (!DateTime.TryParse(task["endDate"]?.ToString(), System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.AdjustToUniversal, out var due))
            {
                return "nodue";
            }

            var today = DateTime.UtcNow.Date;
            if (due.Date < today && task["isComplete"]?.GetValue<bool>() != true)
            {
                return "overdue";
            }

            if (due.Date == today)
            {
                return "today";
            }

            return due.Date <= today.AddDays(6) ? "next6days" : "upcoming";
        }
    }
}
