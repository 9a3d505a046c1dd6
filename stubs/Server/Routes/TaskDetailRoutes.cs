// Stands in for the ZennoVex app's back-end server: task details (Services/Api/Services/Tasks: distributed, corporate, validation and store-visit tasks, subtasks, requirements).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace ZennoVex.Server.Routes
{
    /// <summary>
    /// Every task is a row of the seed's "tasks" (the dashboard's search rows) that also carries its
    /// details: "description", "subtasks", "requirements", "attachmentsGroupGuid". A row with
    /// "isCorporate" is a corporate (pre-distributed) task; the rows whose "parentId" names it are its
    /// distributed tasks, one per location, which read title, priority and requirement titles from it.
    /// A row without a parent is its own definition. "resolution": 1 not complete, 2 complete, 4 N/A.
    /// </summary>
    public static class TaskDetailRoutes
    {
        private const int NotComplete = 1;
        private const int Complete = 2;
        private const int NotApplicable = 4;

        // CorporateTaskStatus.
        private const int Draft = 1;
        private const int DistributedStatus = 4;
        private const int Closed = 8;
        private const int Reopened = 16;

        private static readonly string[] RequirementSlots = { null, "CustomFormRequirement", "QualityRatingRequirement", "WorkEffortRequirement", null, "FileUploadRequirement" };

        public static void MapTaskDetailRoutes(this WebApplication app, DataStore store)
        {
            // Distributed task: detail, status changes, assignee, delete.
            app.MapGet("/tasks-api/api/v1/DistrTask/GetTask/{id}", (HttpContext context, string id) =>
                Api.Authorized(context, user => Find(store, id) is { } task ? Api.Raw(Distributed(store, task)) : Results.NotFound()));
            app.MapPut("/tasks-api/api/v1/DistrTask/Complete/{id}", (HttpContext context, string id) =>
                Api.Authorized(context, user => Change(store, id, task => SetResolution(store, task, Complete, user))));
            app.MapPut("/tasks-api/api/v1/DistrTask/MarkNa/{id}", (HttpContext context, string id) =>
                Api.Authorized(context, user => Change(store, id, task => SetResolution(store, task, NotApplicable, user))));
            app.MapPut("/tasks-api/api/v1/DistrTask/Reopen/{id}", async (HttpContext context, string id) =>
            {
                var body = await Api.ReadObject(context.Request);
                return Api.Authorized(context, user => Change(store, id, task =>
                {
                    SetResolution(store, task, NotComplete, null);
                    task["isValidated"] = false;
                    if (!string.IsNullOrWhiteSpace(body["comment"]?.ToString()))
                    {
                        CommentRoutes.Add(store, user, "distributedtasks", id, null, body);
                    }
                }));
            });
            app.MapPut("/tasks-api/api/v1/DistrTask/Assign/{id}", async (HttpContext context, string id) =>
            {
                var body = await Api.ReadObject(context.Request);
                return Api.Authorized(context, user =>
                {
                    var assignee = body["userId"] is JsonValue value && value.TryGetValue<long>(out var userId) ? store.FindUser(userId) : null;
                    return assignee == null ? Results.BadRequest() : Change(store, id, task =>
                    {
                        task["assignedUserId"] = assignee["id"]!.DeepClone();
                        task["assignedUserName"] = assignee["fullName"]?.DeepClone();
                    });
                });
            });
            // GetUsersAsync: who the task can be given to, the users of its location (primary or additional).
            app.MapGet("/api/distributedtasks/{id}/users", (HttpContext context, string id) =>
                Api.Authorized(context, user => Find(store, id) is { } task
                    ? Api.Data(new JsonArray(store.Items("users")
                        .Where(x => x["primaryLocationId"]?.ToString() == task["locationId"]?.ToString() || (x["additionalLocationIds"] as JsonArray)?.Any(l => l?.ToString() == task["locationId"]?.ToString()) == true)
                        .Select(x => (JsonNode)TicketRoutes.UserRef(x)).ToArray()))
                    : Results.NotFound()));
            app.MapDelete("/tasks-api/api/v1/DistrTask/Delete/{id}", (HttpContext context, string id) =>
                Api.Authorized(context, user => Remove(store, id)));

            // Subtasks and requirements of a distributed task.
            app.MapGet("/api/distributedtasks/{id}/subtasks", (HttpContext context, string id) =>
                Api.Authorized(context, user => Find(store, id) is { } task ? Api.Data(Subtasks(store, task)) : Results.NotFound()));
            app.MapPut("/api/distributedtasks/{id}/completesubtask", async (HttpContext context, string id) =>
                await SubtaskStatus(context, store, id, Complete));
            app.MapPut("/api/distributedtasks/{id}/reopensubtask", async (HttpContext context, string id) =>
                await SubtaskStatus(context, store, id, NotComplete));
            app.MapPut("/api/distributedtasks/{id}/marknasubtask", async (HttpContext context, string id) =>
                await SubtaskStatus(context, store, id, NotApplicable));
            app.MapGet("/api/distributedtasks/{id}/requirements", (HttpContext context, string id) =>
                Api.Authorized(context, user => Find(store, id) is { } task ? Api.Data(Requirements(store, task)) : Results.NotFound()));
            app.MapPost("/api/distributedtasks/{id}/completerequirement", async (HttpContext context, string id) =>
            {
                var body = await Api.ReadObject(context.Request);
                return Api.Authorized(context, user => Change(store, id, task =>
                {
                    var requirement = Items(task, "requirements").FirstOrDefault(x => x["id"]?.ToString() == body["id"]?.ToString());
                    if (requirement != null)
                    {
                        requirement["status"] = body["status"]?.DeepClone() ?? 1;
                        requirement["files"] = body["files"]?.DeepClone() ?? requirement["files"]?.DeepClone();
                        requirement["updatedAt"] = DateTime.UtcNow.ToString("o");
                        requirement["completedById"] = user["id"]!.DeepClone();
                    }
                }));
            });
            app.MapPut("/api/distributedtasks/{id}/rate", async (HttpContext context, string id) =>
            {
                var body = await Api.ReadObject(context.Request);
                return Api.Authorized(context, user => Change(store, id, task => Fulfil(task, 2, "rating", body["rating"])));
            });
            app.MapPut("/api/distributedtasks/{id}/addtime", async (HttpContext context, string id) =>
            {
                var body = await Api.ReadObject(context.Request);
                return Api.Authorized(context, user => Change(store, id, task =>
                {
                    var total = (task["actualWorkEffort"]?.GetValue<int>() ?? 0) + (body["addedTime"]?.GetValue<int>() ?? 0);
                    task["actualWorkEffort"] = total;
                    Fulfil(task, 3, "addedTime", total);
                }));
            });

            // Ask a question: a ticket to the task's support group, whose comments are the support messages.
            app.MapPut("/api/distributedtasks/{id}/requesthelp", async (HttpContext context, string id) =>
            {
                var body = await Api.ReadObject(context.Request);
                return Api.Authorized(context, user =>
                {
                    var task = Find(store, id);
                    if (task == null || string.IsNullOrWhiteSpace(body["question"]?.ToString()))
                    {
                        return Results.BadRequest();
                    }

                    var now = DateTime.UtcNow.ToString("o");
                    var ticket = store.Add("tickets", new JsonObject
                    {
                        ["status"] = "New", ["priority"] = "Medium", ["name"] = body["subject"]?.DeepClone() ?? task["title"]?.DeepClone(),
                        ["description"] = body["question"]!.DeepClone(), ["requestorId"] = user["id"]!.DeepClone(), ["locationId"] = task["locationId"]?.DeepClone(),
                        ["supportGroupId"] = Definition(store, task)["supportGroupId"]?.DeepClone() ?? 1, ["createdAt"] = now, ["lastActionDate"] = now,
                        ["isWaiting"] = false, ["followerIds"] = new JsonArray(), ["uniqueGuid"] = Guid.NewGuid().ToString(), ["taskId"] = task["objectId"]!.DeepClone()
                    });
                    CommentRoutes.Add(store, user, "tickets", ticket["id"]!.ToString(), null, new JsonObject { ["comment"] = body["question"]!.DeepClone() });
                    task["ticketId"] = ticket["id"]!.DeepClone();
                    return Api.Data(ticket["id"]);
                });
            });

            MapCorporate(app, store);
            MapValidation(app, store);
            MapStoreVisitTask(app, store);
        }

        /// <summary>
        /// A corporate task is read from its row in "tasks"; the task editor's record of it in
        /// "corporateTasks" (TaskEditorRoutes) is changed here with it.
        /// </summary>
        private static void MapCorporate(WebApplication app, DataStore store)
        {
            lock (store.Lock)
            {
                // A seeded corporate task may give its due date as days from the server's start.
                foreach (var task in store.Items("corporateTasks").Where(x => x["dueDateOffsetDays"] != null))
                {
                    task["dueDate"] = DateTime.UtcNow.Date.AddDays(task["dueDateOffsetDays"]!.GetValue<int>()).ToString("yyyy-MM-ddT00:00:00Z");
                    task.Remove("dueDateOffsetDays");
                }
            }

            app.MapGet("/tasks-api/api/v1/PreDistrTaskEditor/GetTask/{id}", (HttpContext context, string id) =>
                Api.Authorized(context, user => Find(store, id) is { } task ? Api.Raw(Corporate(store, task)) : Results.NotFound()));
            app.MapGet("/tasks-api/api/v1/PreDistrTaskEditor/GetTaskDistribution/{id}", (HttpContext context, string id) =>
                Api.Authorized(context, user => Api.Raw(new JsonArray(Assignees(store, id).Select(x => (JsonNode)Distributed(store, x)).ToArray()))));
            app.MapGet("/api/predistributedtasks/{id}/subtasks", (HttpContext context, string id) =>
                Api.Authorized(context, user => Find(store, id) is { } task ? Api.Data(Subtasks(store, task)) : Results.NotFound()));
            app.MapGet("/api/predistributedtasks/{id}/distribution", (HttpContext context, string id) =>
                Api.Authorized(context, user => Find(store, id) is { } task ? Api.Data(Distribution(store, task)) : Results.NotFound()));
            app.MapGet("/api/predistributedtasks/{id}/distributioninfo/{locationId}", (HttpContext context, string id, string locationId) =>
                Api.Authorized(context, user => Find(store, id) is { } task ? Api.Data(DistributionInfo(store, task, locationId)) : Results.NotFound()));

            // GetSurveyResultsGalleryItems: each distributed task's custom-form requirement, by location.
            app.MapPut("/api/predistributedtasks/{id}/requirementsurveyresults", (HttpContext context, string id) =>
                Api.Authorized(context, user =>
                {
                    var items = Children(store, id).SelectMany(child => Items(child, "requirements").Where(x => x["type"]?.ToString() == "1").Select(requirement => (JsonNode)new JsonObject
                    {
                        ["location"] = Location(store, child["locationId"]), ["responseGuid"] = child["customFormResponseGuid"]?.DeepClone(),
                        ["completed"] = requirement["status"]?.ToString() == "1", ["requirementId"] = requirement["id"]!.DeepClone(),
                        ["distrTaskId"] = child["objectId"]!.DeepClone(), ["assignedTo"] = child["assignedUserName"]?.DeepClone(),
                        ["completedBy"] = UserRef(store, requirement["completedById"]), ["completedAt"] = QuickTaskRoutes.SharedDate(requirement["updatedAt"]?.ToString())
                    })).ToArray();
                    return Api.Data(new JsonObject { ["fields"] = new JsonArray(), ["items"] = new JsonArray(items), ["totalItems"] = items.Length, ["totalSurveyResults"] = items.Length });
                }));
            // GetAttachementRequirmentGalleryItems: each distributed task's file-upload requirement
            // (its files are the media assets "tasks/{attachmentsGroupGuid}" owned by the task's id).
            app.MapPost("/api/predistributedtasks/{id}/taskrequirements", (HttpContext context, string id) =>
                Api.Authorized(context, user => Api.Data(new JsonObject
                {
                    ["taskRequirements"] = new JsonArray(Children(store, id).SelectMany(child => Items(child, "requirements").Where(x => x["type"]?.ToString() == "5").Select(requirement => (JsonNode)new JsonObject
                    {
                        ["requirementId"] = requirement["id"]!.DeepClone(), ["distributedTaskId"] = long.Parse(child["objectId"]!.ToString()),
                        ["locationId"] = child["locationId"]?.DeepClone(), ["locationName"] = child["locationName"]?.DeepClone(),
                        ["completedBy"] = UserRef(store, requirement["completedById"])?["fullName"]?.DeepClone(), ["completedAt"] = requirement["updatedAt"]?.DeepClone(), ["requirementTitle"] = requirement["title"]?.DeepClone(),
                        ["requirementStatus"] = requirement["status"]?.DeepClone() ?? 0, ["distributedToIndividuals"] = child["roleId"] == null,
                        ["assignedTo"] = child["assignedUserName"]?.DeepClone(), ["resolution"] = child["resolution"]?.DeepClone() ?? NotComplete
                    })).ToArray())
                })));
            app.MapPost("/tasks-api/api/v1/PreDistrTaskEditor/ForceClose/{id}", (HttpContext context, string id) =>
                Api.Authorized(context, user => Corporate(store, id, Closed, child =>
                {
                    if ((child["resolution"]?.GetValue<int>() ?? NotComplete) == NotComplete)
                    {
                        SetResolution(store, child, 8, user);
                    }
                })));
            app.MapPost("/tasks-api/api/v1/PreDistrTaskEditor/Reopen/{id}/{notify}", (HttpContext context, string id, string notify) =>
                Api.Authorized(context, user => Corporate(store, id, Reopened, child => SetResolution(store, child, NotComplete, null))));
            app.MapPost("/tasks-api/api/v1/PreDistrTaskEditor/Recall/{id}", (HttpContext context, string id) =>
                Api.Authorized(context, user =>
                {
                    var task = Find(store, id);
                    if (task == null || task["isCorporate"]?.GetValue<bool>() != true)
                    {
                        return Results.NotFound();
                    }

                    foreach (var child in Children(store, id).ToList())
                    {
                        store.Collection("tasks").Remove(child);
                    }

                    task["status"] = Draft;
                    task["taskStatusEnum"] = "Draft";
                    if (store.Find("corporateTasks", id) is { } corporate)
                    {
                        corporate["status"] = Draft;
                    }

                    return Api.Data(true);
                }));
            app.MapDelete("/tasks-api/api/v1/PreDistrTaskEditor/Delete/{id}", (HttpContext context, string id) =>
                Api.Authorized(context, user =>
                {
                    foreach (var child in Children(store, id).ToList())
                    {
                        store.Collection("tasks").Remove(child);
                    }

                    if (store.Find("corporateTasks", id) is { } corporate)
                    {
                        store.Collection("corporateTasks").Remove(corporate);
                    }

                    return Remove(store, id);
                }));
            app.MapPost("/api/predistributedtasks/{id}/nudgereceivers", async (HttpContext context, string id) =>
            {
                var body = await Api.ReadObject(context.Request);
                return Api.Authorized(context, user =>
                {
                    if (Find(store, id) == null || string.IsNullOrWhiteSpace(body["comment"]?.ToString()))
                    {
                        return Results.BadRequest();
                    }

                    var nudge = store.Add("nudges", new JsonObject { ["taskId"] = id, ["creatorId"] = user["id"]!.DeepClone(), ["message"] = body["comment"]!.DeepClone(), ["createdAt"] = DateTime.UtcNow.ToString("o") });
                    nudge["receiverIds"] = new JsonArray(Children(store, id).Where(x => x["resolution"]?.GetValue<int>() == NotComplete).Select(x => x["assignedUserId"]?.DeepClone()).Where(x => x != null).ToArray());
                    return Api.Data(true);
                });
            });
        }

        private static void MapValidation(WebApplication app, DataStore store)
        {
            app.MapGet("/api/predistributedtasks/{id}/validation", (HttpContext context, string id) =>
                Api.Authorized(context, user => Find(store, id) is { } task ? Api.Data(PreDistributed(store, task)) : Results.NotFound()));
            app.MapGet("/api/predistributedtasks/{id}/validationdistr", (HttpContext context, string id) =>
                Api.Authorized(context, user =>
                {
                    var items = Children(store, id).Select(child => (Child: child, Item: new JsonObject
                    {
                        ["distrTaskId"] = long.Parse(child["objectId"]!.ToString()),
                        ["locationId"] = child["locationId"]?.DeepClone(),
                        ["locationName"] = child["locationName"]?.DeepClone(),
                        ["locationShortName"] = store.Find("locations", child["locationId"]?.ToString())?["shortName"]?.DeepClone(),
                        ["isCompleted"] = child["resolution"]?.GetValue<int>() == Complete,
                        ["isValidated"] = child["isValidated"]?.GetValue<bool>() == true,
                        ["isNa"] = child["resolution"]?.GetValue<int>() == NotApplicable
                    })).ToList();
                    JsonArray Of(Func<JsonObject, bool> which) => new JsonArray(items.Where(x => which(x.Item)).Select(x => (JsonNode)x.Item).ToArray());
                    return Api.Data(new JsonObject
                    {
                        ["ready"] = Of(x => x["isCompleted"]!.GetValue<bool>() && !x["isValidated"]!.GetValue<bool>()),
                        ["notReady"] = Of(x => !x["isCompleted"]!.GetValue<bool>()),
                        ["validated"] = Of(x => x["isValidated"]!.GetValue<bool>())
                    });
                }));
            app.MapGet("/api/predistributedtasks/{id}/validation/distribution", (HttpContext context, string id) =>
                Api.Authorized(context, user =>
                {
                    var task = Find(store, id);
                    if (task == null)
                    {
                        return Results.NotFound();
                    }

                    var subtasks = Children(store, id).SelectMany(x => Items(x, "subtasks")).ToList();
                    var rows = Items(task, "subtasks").Select(definition =>
                    {
                        var copies = subtasks.Where(x => x["definitionId"]?.ToString() == definition["id"]?.ToString()).ToList();
                        var done = copies.Count(x => x["resolution"]?.GetValue<int>() == Complete);
                        return (JsonNode)new JsonObject
                        {
                            ["id"] = definition["id"]!.ToString(),
                            ["totalSubTasksCount"] = copies.Count,
                            ["openSubTasksCount"] = copies.Count(x => x["resolution"]?.GetValue<int>() == NotComplete),
                            ["closedSubTasksCount"] = copies.Count(x => x["resolution"]?.GetValue<int>() != NotComplete),
                            ["completedSubTasksCount"] = done,
                            ["completedResolutionSubTasksCount"] = done,
                            ["notApplicableSubTasksCount"] = copies.Count(x => x["resolution"]?.GetValue<int>() == NotApplicable),
                            ["subTasksPercentComplete"] = copies.Count == 0 ? 0 : Math.Round(100.0 * done / copies.Count, 1)
                        };
                    });
                    return Api.Data(new JsonObject { ["subTasksItems"] = new JsonArray(rows.ToArray()) });
                }));
            app.MapPut("/api/distributedtasks/{id}/validate", (HttpContext context, string id) =>
                Api.Authorized(context, user => Change(store, id, task => task["isValidated"] = true)));
            app.MapPut("/api/distributedtasks/{id}/undovalidation", (HttpContext context, string id) =>
                Api.Authorized(context, user => Change(store, id, task => task["isValidated"] = false)));
        }

        private static void MapStoreVisitTask(WebApplication app, DataStore store)
        {
            app.MapGet("/api/storevisitdistributedtasks/{id}", (HttpContext context, string id) =>
                Api.Authorized(context, user => Find(store, id) is { } task ? Api.Data(StoreVisitTask(store, task)) : Results.NotFound()));
            app.MapGet("/api/storevisitdistributedtasks/{id}/storevisits", (HttpContext context, string id) =>
                Api.Authorized(context, user =>
                {
                    var task = Find(store, id);
                    if (task == null)
                    {
                        return Results.NotFound();
                    }

                    var visits = store.Items("storeVisits").Where(x => x["locationId"]?.ToString() == task["locationId"]?.ToString()
                        && x["visitTypeGuid"]?.ToString() == task["visitTypeGuid"]?.ToString());
                    return Api.Data(new JsonArray(visits.Select(x => (JsonNode)StoreVisitRow(store, x)).ToArray()));
                }));
            app.MapPost("/api/storevisitdistributedtasks/{id}/createstorevisit", (HttpContext context, string id) =>
                Api.Authorized(context, user =>
                {
                    var task = Find(store, id);
                    if (task == null)
                    {
                        return Results.NotFound();
                    }

                    var now = DateTime.UtcNow.ToString("o");
                    var visit = store.Add("storeVisits", new JsonObject
                    {
                        ["locationId"] = task["locationId"]?.DeepClone(), ["conductorId"] = user["id"]!.DeepClone(), ["receiverId"] = null, ["creatorId"] = user["id"]!.DeepClone(),
                        ["visitTypeGuid"] = task["visitTypeGuid"]?.DeepClone(), ["status"] = 1, ["scheduleDate"] = now, ["isSelfVisit"] = false, ["isPrivateVisit"] = false,
                        ["percentComplete"] = 0, ["updatedAt"] = now, ["uniqueGuid"] = Guid.NewGuid().ToString()
                    });
                    task["storeVisitId"] = visit["id"]!.DeepClone();
                    return Api.Data(new JsonObject { ["id"] = visit["id"]!.DeepClone(), ["name"] = VisitTypeName(store, visit) });
                }));
            app.MapPost("/api/storevisitdistributedtasks/{id}/linkstorevisit/{storeVisitId}", (HttpContext context, string id, string storeVisitId) =>
                Api.Authorized(context, user =>
                {
                    var task = Find(store, id);
                    if (task == null || store.Find("storeVisits", storeVisitId) == null)
                    {
                        return Results.NotFound();
                    }

                    task["storeVisitId"] = long.Parse(storeVisitId);
                    return Api.Data(new JsonObject { ["success"] = true });
                }));
        }

        public static JsonObject Find(DataStore store, string id)
        {
            return store.Items("tasks").FirstOrDefault(x => x["objectId"]?.ToString() == id);
        }

        private static IEnumerable<JsonObject> Children(DataStore store, string id)
        {
            return store.Items("tasks").Where(x => x["parentId"]?.ToString() == id);
        }

        /// <summary>
        /// A corporate task's distributed tasks; a quick task (a quick walk's, opened as a corporate
        /// quick task) is its own one.
        /// </summary>
        private static IEnumerable<JsonObject> Assignees(DataStore store, string id)
        {
            return Find(store, id) is { } task && task["taskTypeEnum"]?.ToString() == "QuickTask" ? new[] { task } : Children(store, id);
        }

        private static IEnumerable<JsonObject> Items(JsonObject task, string name)
        {
            return (task[name] as JsonArray ?? new JsonArray()).OfType<JsonObject>();
        }

        /// <summary>
        /// The corporate row a distributed row was made from, or the row itself.
        /// </summary>
        private static JsonObject Definition(DataStore store, JsonObject task)
        {
            return task["parentId"] != null && Find(store, task["parentId"]!.ToString()) is { } parent ? parent : task;
        }

        private static IResult Change(DataStore store, string id, Action<JsonObject> change)
        {
            var task = Find(store, id);
            if (task == null)
            {
                return Results.NotFound();
            }

            change(task);
            task["updatedAt"] = DateTime.UtcNow.ToString("o");
            return Api.Data(true);
        }

        private static IResult Remove(DataStore store, string id)
        {
            var task = Find(store, id);
            if (task == null)
            {
                return Results.NotFound();
            }

            store.Collection("tasks").Remove(task);
            return Api.Data(true);
        }

        /// <summary>
        /// Sets a corporate task's (or a quick task's) status (its row's and its record's) and changes each of its distributed tasks.
        /// </summary>
        private static IResult Corporate(DataStore store, string id, int status, Action<JsonObject> child)
        {
            var task = Find(store, id);
            if (task == null || (task["isCorporate"]?.GetValue<bool>() != true && task["taskTypeEnum"]?.ToString() != "QuickTask"))
            {
                return Results.NotFound();
            }

            foreach (var item in Assignees(store, id).ToList())
            {
                child(item);
            }

            task["status"] = status;
            task["isClosed"] = status == Closed;
            task["taskStatusEnum"] = status == Closed ? "Closed" : "Open";
            if (store.Find("corporateTasks", id) is { } corporate)
            {
                corporate["status"] = status;
            }

            return Api.Data(true);
        }

        private static void SetResolution(DataStore store, JsonObject task, int resolution, JsonObject user)
        {
            // A quick task's record (and its quick walk) follows its row; the resolutions are its statuses,
            // a force close (8) completes it.
            if (task["taskTypeEnum"]?.ToString() == "QuickTask" && store.Find("quickTasks", task["objectId"]?.ToString()) is { } quick)
            {
                QuickTaskRoutes.SetStatus(store, quick, resolution == 8 ? QuickTaskRoutes.Complete : resolution, user);
            }

            task["resolution"] = resolution;
            task["isComplete"] = resolution == Complete;
            task["isNa"] = resolution == NotApplicable;
            task["isClosed"] = resolution != NotComplete;
            task["taskStatusEnum"] = resolution == NotComplete ? "Open" : resolution == Complete ? "Completed" : "Closed";
            task["percentComplete"] = resolution == Complete ? 100 : 0;
            task["completedById"] = user?["id"]?.DeepClone();
            task["completionDate"] = user == null ? null : DateTime.UtcNow.ToString("o");
        }

        /// <summary>
        /// Marks the requirement of the given type fulfilled with the value given.
        /// </summary>
        private static void Fulfil(JsonObject task, int type, string field, JsonNode value)
        {
            var requirement = Items(task, "requirements").FirstOrDefault(x => x["type"]?.ToString() == type.ToString());
            task[type == 2 ? "qualityRating" : "actualWorkEffort"] = value?.DeepClone();
            if (requirement != null)
            {
                requirement[field] = value?.DeepClone();
                requirement["status"] = 1;
                requirement["updatedAt"] = DateTime.UtcNow.ToString("o");
            }
        }

        private static async System.Threading.Tasks.Task<IResult> SubtaskStatus(HttpContext context, DataStore store, string id, int resolution)
        {
            var body = await Api.ReadObject(context.Request);
            var ids = ElasticSearch.Values(body["taskIds"]).ToHashSet();
            return Api.Authorized(context, user =>
            {
                var task = Find(store, id);
                var subtasks = task == null ? new List<JsonObject>() : Items(task, "subtasks").Where(x => ids.Contains(x["id"]?.ToString())).ToList();
                if (subtasks.Count == 0)
                {
                    return Results.NotFound();
                }

                foreach (var subtask in subtasks)
                {
                    subtask["resolution"] = resolution;
                }

                var all = Items(task, "subtasks").ToList();
                task["percentComplete"] = Math.Round(100.0 * all.Count(x => x["resolution"]?.GetValue<int>() != NotComplete) / all.Count);
                return Api.Data(true);
            });
        }

        private static JsonObject UserRef(DataStore store, JsonNode id)
        {
            return long.TryParse(id?.ToString(), out var userId) && store.FindUser(userId) is { } user ? TicketRoutes.UserRef(user) : null;
        }

        private static JsonObject Location(DataStore store, JsonNode id)
        {
            return id == null ? null : store.Find("locations", id.ToString())?.DeepClone() as JsonObject;
        }

        private static JsonObject Role(DataStore store, JsonNode id)
        {
            return id == null ? null : store.Find("roles", id.ToString())?.DeepClone() as JsonObject;
        }

        /// <summary>
        /// DistributedTask20Dto.
        /// </summary>
        public static JsonObject Distributed(DataStore store, JsonObject task)
        {
            var resolution = task["resolution"]?.GetValue<int>() ?? NotComplete;
            return new JsonObject
            {
                ["id"] = long.Parse(task["objectId"]!.ToString()),
                ["resolution"] = resolution.ToString(),
                ["isOverdue"] = TaskBoardRoutes.DueSection(task) == "overdue",
                ["commentsCount"] = CommentRoutes.Of(store, "teamtasks", task["objectId"]!.ToString()).Count(),
                ["completionDate"] = task["completionDate"]?.DeepClone(),
                ["location"] = Location(store, task["locationId"]),
                ["originalUser"] = UserRef(store, task["assignedUserId"]),
                ["currentUser"] = UserRef(store, task["assignedUserId"]),
                ["completedByUser"] = UserRef(store, task["completedById"]),
                ["requirements"] = new JsonArray(Items(task, "requirements").Select(x => (JsonNode)new JsonObject
                {
                    ["id"] = x["id"]!.ToString(), ["Title"] = x["title"]?.DeepClone(), ["value"] = (x["cf_guid"] ?? x["rating"] ?? x["addedTime"])?.ToString(), ["Type"] = x["type"]?.ToString(),
                    ["Status"] = x["status"]?.DeepClone() ?? 0, ["Optional"] = x["optional"]?.DeepClone() ?? false, ["updatedAt"] = x["updatedAt"]?.DeepClone()
                }).ToArray()),
                ["parentCorporateTask"] = Corporate(store, Definition(store, task)),
                ["taskViewers"] = new JsonArray(),
                ["ticketId"] = task["ticketId"]?.DeepClone(),
                ["customFormResponseGuid"] = task["customFormResponseGuid"]?.DeepClone(),
                ["updatedAt"] = task["updatedAt"]?.DeepClone(),
                ["DistrDepartmentId"] = task["distDepartmentId"] is { } department ? long.Parse(department.ToString()) : null
            };
        }

        /// <summary>
        /// CorporateTaskDtoFull.
        /// </summary>
        private static JsonObject Corporate(DataStore store, JsonObject task)
        {
            var role = Role(store, task["roleId"]);
            var dto = new JsonObject
            {
                ["id"] = long.Parse(task["objectId"]!.ToString()),
                ["title"] = task["title"]?.DeepClone(),
                ["description"] = task["description"]?.DeepClone(),
                ["status"] = task["status"]?.DeepClone() ?? (task["isClosed"]?.GetValue<bool>() == true ? Closed : DistributedStatus),
                ["priority"] = task["priority"]?.DeepClone() ?? "2",
                ["dueDate"] = task["endDate"]?.DeepClone(),
                ["startDate"] = task["startDate"]?.DeepClone(),
                ["createdAt"] = task["createdAt"]?.DeepClone(),
                ["distributionDate"] = task["createdAt"]?.DeepClone(),
                ["attachmentsGroupGuid"] = task["attachmentsGroupGuid"]?.DeepClone(),
                ["parentStoreVisitId"] = task["parentStoreVisitId"]?.DeepClone(),
                ["primaryLanguageId"] = 1,
                ["translations"] = new JsonObject { ["en-US"] = new JsonObject { ["title"] = task["title"]?.DeepClone(), ["description"] = task["description"]?.DeepClone() } },
                ["distributionTarget"] = role == null ? "users" : "roles",
                ["distributionType"] = role == null ? "user" : "location",
                ["isQuickTask"] = task["taskTypeEnum"]?.ToString() == "QuickTask",
                ["percentComplete"] = task["percentComplete"]?.DeepClone(),
                ["estimatedWorkEffort"] = task["estWorkEffort"]?.DeepClone(),
                ["supportGroupId"] = task["supportGroupId"]?.DeepClone(),
                ["taskValidation"] = task["taskValidation"]?.DeepClone(),
                ["subtasks"] = new JsonArray(Items(task, "subtasks").Select(x => (JsonNode)new JsonObject
                {
                    ["id"] = x["id"]?.DeepClone(), ["title"] = x["name"]?.DeepClone(), ["description"] = x["description"]?.DeepClone(),
                    ["priority"] = x["priority"]?.DeepClone(), ["roleId"] = x["roleId"]?.DeepClone()
                }).ToArray()),
                ["creator"] = UserRef(store, task["creatorId"]),
                ["owner"] = UserRef(store, task["creatorId"]),
                ["users"] = role == null && UserRef(store, task["assignedUserId"]) is { } assigned ? new JsonArray(assigned) : new JsonArray(),
                ["roles"] = role == null ? new JsonArray() : new JsonArray(new JsonObject { ["role"] = role, ["levelId"] = role["levelId"]?.DeepClone() }),
                ["createdByLocation"] = Location(store, task["locationId"])
            };
            foreach (var requirement in Items(task, "requirements"))
            {
                var type = int.TryParse(requirement["type"]?.ToString(), out var value) && value < RequirementSlots.Length ? RequirementSlots[value] : null;
                if (type != null)
                {
                    dto[type] = new JsonObject { ["Title"] = requirement["title"]?.DeepClone(), ["Optional"] = requirement["optional"]?.DeepClone() ?? false, ["CustomFormGuid"] = requirement["cf_guid"]?.DeepClone() };
                }
            }

            // A task posted through the editor keeps the notification settings, the due time, the
            // locations (an edit posts its locations back) and the users it was posted with.
            if (store.Find("corporateTasks", dto["id"]!.ToString()) is { } posted)
            {
                dto["users"] = TaskEditorRoutes.Users(store, posted);
                foreach (var name in new[] { "dueTime", "distributeToSomeLocations", "notifyOwnerOfDistribution", "notifyOwnerOfOverdue", "nudgeReceiversDaysBeforeDueDate", "notifyReceiversOfDistribution", "notifyReceiversOfAssignment", "notifyCreatorOfCompletion" })
                {
                    dto[name] = posted[name]?.DeepClone();
                }
            }

            return dto;
        }

        /// <summary>
        /// PreDistributedTaskDto, the validation task as the summary reads it.
        /// </summary>
        private static JsonObject PreDistributed(DataStore store, JsonObject task)
        {
            var corporate = Corporate(store, task);
            return new JsonObject
            {
                ["id"] = corporate["id"]!.DeepClone(),
                ["name"] = task["title"]?.DeepClone(),
                ["displayName"] = task["title"]?.DeepClone(),
                ["description"] = task["description"]?.DeepClone(),
                ["dueDate"] = QuickTaskRoutes.SharedDate(task["endDate"]?.ToString()),
                ["startDate"] = QuickTaskRoutes.SharedDate(task["startDate"]?.ToString()),
                ["validationDueDate"] = QuickTaskRoutes.SharedDate(task["taskValidation"]?["dueDate"]?.ToString()),
                ["createdAt"] = task["createdAt"]?.DeepClone(),
                ["distributionDate"] = corporate["distributionDate"]?.DeepClone(),
                ["creator"] = ByFullName(corporate["creator"]),
                ["owner"] = ByFullName(corporate["owner"]),
                ["location"] = corporate["createdByLocation"]?.DeepClone(),
                ["distributionScope"] = corporate["distributionTarget"]?.ToString() == "users" ? 1 : 0,
                ["distributionScopeStr"] = corporate["distributionTarget"]?.ToString() == "users" ? "Individual" : "Location",
                ["subTasks"] = new JsonArray(Items(task, "subtasks").Select(x => (JsonNode)new JsonObject
                {
                    ["id"] = x["id"]?.DeepClone(), ["name"] = x["name"]?.DeepClone(), ["description"] = x["description"]?.DeepClone(),
                    ["priority"] = x["priority"]?.DeepClone() ?? "2", ["role"] = Role(store, x["roleId"])
                }).ToArray()),
                ["subTasksCount"] = Items(task, "subtasks").Count(),
                ["priority"] = task["priority"]?.DeepClone() ?? "2",
                ["status"] = corporate["status"]?.DeepClone(),
                ["role"] = Role(store, task["roleId"]),
                ["attachmentsGroupGuid"] = task["attachmentsGroupGuid"]?.DeepClone(),
                ["estWorkEffort"] = task["estWorkEffort"]?.DeepClone()
            };

            // The summary shows a person's name: the full one.
            static JsonObject ByFullName(JsonNode person) => person is JsonObject user ? new JsonObject { ["id"] = user["id"]!.DeepClone(), ["name"] = user["fullName"]?.DeepClone(), ["fullName"] = user["fullName"]?.DeepClone(), ["email"] = user["email"]?.DeepClone() } : null;
        }

        private static JsonArray Subtasks(DataStore store, JsonObject task)
        {
            var location = Location(store, task["locationId"]);
            return new JsonArray(Items(task, "subtasks").Select(x =>
            {
                var resolution = x["resolution"]?.GetValue<int>() ?? NotComplete;
                return (JsonNode)new JsonObject
                {
                    ["id"] = x["id"]?.DeepClone(),
                    ["distributedSubTaskId"] = x["id"]?.DeepClone(),
                    ["resolution"] = resolution,
                    ["resolutionStr"] = resolution == NotComplete ? "Open" : resolution == Complete ? "Completed" : "N/A",
                    ["name"] = x["name"]?.DeepClone(),
                    ["description"] = x["description"]?.DeepClone(),
                    ["dueDate"] = QuickTaskRoutes.SharedDate(x["dueDate"]?.ToString() ?? task["endDate"]?.ToString()),
                    ["startDate"] = QuickTaskRoutes.SharedDate(x["startDate"]?.ToString()),
                    ["role"] = Role(store, x["roleId"]),
                    ["location"] = location?.DeepClone(),
                    ["assignedTo"] = UserRef(store, task["assignedUserId"]),
                    ["isUserActions"] = true,
                    ["priority"] = x["priority"]?.DeepClone() ?? "2",
                    ["estWorkEffort"] = x["estWorkEffort"]?.DeepClone()
                };
            }).ToArray());
        }

        private static JsonArray Requirements(DataStore store, JsonObject task)
        {
            return new JsonArray(Items(task, "requirements").Select(x => (JsonNode)new JsonObject
            {
                ["id"] = x["id"]?.DeepClone(),
                ["title"] = x["title"]?.DeepClone(),
                ["type"] = x["type"]?.ToString(),
                ["cf_guid"] = x["cf_guid"]?.DeepClone(),
                ["status"] = x["status"]?.DeepClone() ?? 0,
                ["files"] = x["files"]?.DeepClone() ?? new JsonArray(),
                ["isValid"] = true,
                ["optional"] = x["optional"]?.DeepClone() ?? false,
                ["addedTime"] = x["addedTime"]?.DeepClone(),
                ["updatedAt"] = x["updatedAt"]?.DeepClone(),
                ["percentComplete"] = x["status"]?.GetValue<int>() == 1 ? 100 : 0,
                ["entriesCount"] = x["status"]?.GetValue<int>() == 1 ? 1 : 0
            }).ToArray());
        }

        /// <summary>
        /// The corporate task's totals (ZennoVexApiModelsTasksPreDistributedTaskDistributionItemModel).
        /// </summary>
        private static JsonObject Distribution(DataStore store, JsonObject task)
        {
            var children = Children(store, task["objectId"]!.ToString()).ToList();
            var item = Counts(children);
            item["location"] = Location(store, task["locationId"]);
            item["items"] = new JsonArray(children.Select(child =>
            {
                var row = Counts(new List<JsonObject> { child });
                row["location"] = Location(store, child["locationId"]);
                row["executor"] = UserRef(store, child["assignedUserId"]);
                row["distrTaskId"] = long.Parse(child["objectId"]!.ToString());
                row["isLink"] = true;
                return (JsonNode)row;
            }).ToArray());
            return item;
        }

        private static JsonObject Counts(List<JsonObject> children)
        {
            var done = children.Count(x => x["resolution"]?.GetValue<int>() == Complete);
            return new JsonObject
            {
                ["totalTasksCount"] = children.Count,
                ["activeTasksCount"] = children.Count(x => (x["resolution"]?.GetValue<int>() ?? NotComplete) == NotComplete),
                ["completedTasksCount"] = done,
                ["notApplicableTasksCount"] = children.Count(x => x["resolution"]?.GetValue<int>() == NotApplicable),
                ["forceClosedTasksCount"] = children.Count(x => x["resolution"]?.GetValue<int>() == 8),
                ["validatedTasksCount"] = children.Count(x => x["isValidated"]?.GetValue<bool>() == true),
                ["percentComplete"] = children.Count == 0 ? 0 : Math.Round(100.0 * done / children.Count, 1),
                ["percentValidated"] = children.Count == 0 ? 0 : Math.Round(100.0 * children.Count(x => x["isValidated"]?.GetValue<bool>() == true) / children.Count, 1)
            };
        }

        /// <summary>
        /// DistributionInfoDto: the corporate task's distributed tasks under the location asked for
        /// ("0": the whole tree), one row per child location with the statistic of its tasks.
        /// </summary>
        private static JsonObject DistributionInfo(DataStore store, JsonObject task, string locationId)
        {
            var children = Children(store, task["objectId"]!.ToString()).ToList();
            var locations = store.Items("locations").ToList();
            var here = locationId == "0" ? locations.FirstOrDefault(x => x["parentId"] == null) : locations.FirstOrDefault(x => x["id"]!.ToString() == locationId);
            bool Under(JsonNode id, string ancestor)
            {
                for (var location = locations.FirstOrDefault(x => x["id"]!.ToString() == id?.ToString()); location != null; location = locations.FirstOrDefault(x => x["id"]!.ToString() == location["parentId"]?.ToString()))
                {
                    if (location["id"]!.ToString() == ancestor)
                    {
                        return true;
                    }
                }

                return false;
            }

            JsonObject Statistic(JsonObject location, List<JsonObject> tasks)
            {
                var counts = Counts(tasks);
                return new JsonObject
                {
                    ["distrTaskId"] = location["isLocation"]?.GetValue<bool>() == true && tasks.Count == 1 ? long.Parse(tasks[0]["objectId"]!.ToString()) : 0,
                    ["locationId"] = location["id"]!.DeepClone(), ["locationName"] = location["name"]?.DeepClone(), ["locationShortName"] = location["shortName"]?.DeepClone(),
                    ["locationIsActive"] = true, ["percentComplete"] = counts["percentComplete"]!.DeepClone(), ["totalTasksCount"] = counts["totalTasksCount"]!.DeepClone(),
                    ["activeTasksCount"] = counts["activeTasksCount"]!.DeepClone(), ["completedTasksCount"] = counts["completedTasksCount"]!.DeepClone(),
                    ["notApplicableTasksCount"] = counts["notApplicableTasksCount"]!.DeepClone(), ["viewCount"] = 0,
                    ["assignedToName"] = tasks.Count == 1 ? tasks[0]["assignedUserName"]?.DeepClone() : null
                };
            }

            var mine = children.Where(x => here != null && Under(x["locationId"], here["id"]!.ToString())).ToList();
            var items = locations.Where(x => here != null && x["parentId"]?.ToString() == here["id"]!.ToString())
                .Select(location => (Location: location, Tasks: mine.Where(x => Under(x["locationId"], location["id"]!.ToString())).ToList()))
                .Where(x => x.Tasks.Count > 0)
                .Select(x => (JsonNode)Statistic(x.Location, x.Tasks)).ToArray();
            var parents = new JsonArray();
            for (var parent = locations.FirstOrDefault(x => x["id"]!.ToString() == here?["parentId"]?.ToString()); parent != null; parent = locations.FirstOrDefault(x => x["id"]!.ToString() == parent["parentId"]?.ToString()))
            {
                parents.Add(new JsonObject { ["locationId"] = parent["id"]!.DeepClone(), ["locationName"] = parent["name"]?.DeepClone(), ["locationShortName"] = parent["shortName"]?.DeepClone() });
            }

            return new JsonObject
            {
                ["locationId"] = here?["id"]?.DeepClone(),
                ["locationName"] = here?["name"]?.DeepClone(),
                ["locationShortName"] = here?["shortName"]?.DeepClone(),
                ["items"] = new JsonArray(items),
                ["subItems"] = new JsonObject(),
                ["distribution"] = here == null ? null : Statistic(here, mine),
                ["parents"] = parents
            };
        }

        /// <summary>
        /// StoreVisitTaskDto.
        /// </summary>
        private static JsonObject StoreVisitTask(DataStore store, JsonObject task)
        {
            var visit = task["storeVisitId"] == null ? null : store.Find("storeVisits", task["storeVisitId"]!.ToString());
            var type = store.Items("visitTypes").FirstOrDefault(x => x["guid"]?.ToString() == task["visitTypeGuid"]?.ToString());
            return new JsonObject
            {
                ["id"] = long.Parse(task["objectId"]!.ToString()),
                ["title"] = task["title"]?.DeepClone(),
                ["description"] = task["description"]?.DeepClone(),
                ["visitType"] = type?.DeepClone(),
                ["parent"] = new JsonObject
                {
                    ["id"] = long.Parse(task["objectId"]!.ToString()), ["name"] = task["title"]?.DeepClone(), ["description"] = task["description"]?.DeepClone(),
                    ["priority"] = task["priority"]?.DeepClone() ?? "2", ["status"] = 0, ["createdAt"] = task["createdAt"]?.DeepClone(), ["creator"] = UserRef(store, task["creatorId"]),
                    ["isStoreVisit"] = true, ["uniqueGuid"] = task["attachmentsGroupGuid"]?.DeepClone()
                },
                ["storeVisit"] = visit == null ? null : StoreVisitRow(store, visit),
                ["storeVisitId"] = visit?["id"]?.DeepClone(),
                ["storeVisitLocation"] = Location(store, task["locationId"]),
                ["storeVisitLocationId"] = task["locationId"]?.DeepClone(),
                ["isSelfVisit"] = false,
                ["isPrivateVisit"] = false,
                ["creator"] = UserRef(store, task["creatorId"]),
                ["owner"] = UserRef(store, task["creatorId"]),
                ["assignedUser"] = UserRef(store, task["assignedUserId"]),
                ["location"] = Location(store, task["locationId"]),
                ["role"] = Role(store, task["roleId"]),
                ["dueDate"] = QuickTaskRoutes.SharedDate(task["endDate"]?.ToString()),
                ["startDate"] = QuickTaskRoutes.SharedDate(task["startDate"]?.ToString()),
                ["createdAt"] = task["createdAt"]?.DeepClone(),
                ["resolution"] = task["resolution"]?.DeepClone() ?? NotComplete,
                ["isOverdue"] = TaskBoardRoutes.DueSection(task) == "overdue",
                ["commentsCount"] = CommentRoutes.Of(store, "teamtasks", task["objectId"]!.ToString()).Count(),
                ["attachments"] = new JsonArray()
            };
        }

        private static string VisitTypeName(DataStore store, JsonObject visit)
        {
            return store.Items("visitTypes").FirstOrDefault(x => x["guid"]?.ToString() == visit["visitTypeGuid"]?.ToString())?["name"]?.ToString();
        }

        /// <summary>
        /// ZennoVexApiModelsStoreVisitsStoreVisitModel.
        /// </summary>
        private static JsonObject StoreVisitRow(DataStore store, JsonObject visit)
        {
            var location = store.Find("locations", visit["locationId"]?.ToString());
            return new JsonObject
            {
                ["id"] = visit["id"]!.DeepClone(),
                ["uniqueGuid"] = visit["uniqueGuid"]?.DeepClone(),
                ["locationId"] = visit["locationId"]?.DeepClone(),
                ["locationName"] = location?["name"]?.DeepClone(),
                ["locationShortName"] = location?["shortName"]?.DeepClone(),
                ["conductorId"] = visit["conductorId"]?.DeepClone(),
                ["conductorName"] = UserRef(store, visit["conductorId"])?["fullName"]?.DeepClone(),
                ["receiverId"] = visit["receiverId"]?.DeepClone(),
                ["receiverName"] = UserRef(store, visit["receiverId"])?["fullName"]?.DeepClone(),
                ["status"] = visit["status"]?.DeepClone(),
                ["scheduleDate"] = visit["scheduleDate"]?.DeepClone(),
                ["conductedOn"] = visit["conductedOn"]?.DeepClone(),
                ["isSelfVisit"] = visit["isSelfVisit"]?.DeepClone(),
                ["isPrivateVisit"] = visit["isPrivateVisit"]?.DeepClone(),
                ["customFormGuid"] = visit["visitTypeGuid"]?.DeepClone(),
                ["customForm"] = StoreVisitRoutes.VisitForm(store.Items("customForms").FirstOrDefault(x => x["guid"]?.ToString() == visit["visitTypeGuid"]?.ToString())),
                ["averageScore"] = visit["averageScore"]?.DeepClone(),
                ["percentComplete"] = visit["percentComplete"]?.DeepClone()
            };
        }
    }
}
