// Stands in for the ZennoVex app's back-end server: PDF exports (Modules/ExportModule, ViewModels/Preview/PdfPreview).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace ZennoVex.Server.Routes
{
    /// <summary>
    /// Each export route makes the PDF of the stored item at once and answers its job guid
    /// ({"data": guid}); the progress poll reports it done (status 0, 100 %), the download route
    /// sends the file, and a cancelled job is marked so.
    /// </summary>
    public static class ExportRoutes
    {
        private const int Done = 0;
        private const int Canceled = 3;

        public static void MapExportRoutes(this WebApplication app, DataStore store)
        {
            var files = new Dictionary<string, byte[]>();

            IResult Start(HttpContext context, Func<JsonObject, (string Title, IEnumerable<string> Lines)?> describe)
            {
                return Api.Authorized(context, user =>
                {
                    var described = describe(user);
                    if (described == null)
                    {
                        return Results.NotFound();
                    }

                    var guid = Guid.NewGuid().ToString();
                    var fileName = guid + ".pdf";
                    lock (files)
                    {
                        files[fileName] = SimplePdf.Write(described.Value.Title, described.Value.Lines);
                    }

                    store.Add("exports", new JsonObject
                    {
                        ["guid"] = guid,
                        ["displayName"] = Safe(described.Value.Title) + ".pdf",
                        ["fileName"] = fileName,
                        ["progressPercent"] = 100,
                        ["isDone"] = true,
                        ["status"] = Done,
                        ["userId"] = user["id"]!.DeepClone()
                    });
                    return Api.Data(guid);
                });
            }

            app.MapGet("/api/teamtasks/{id:long}/exporttopdf/{flag}", (HttpContext context, long id) =>
                Start(context, user => QuickTask(store, id)));
            app.MapGet("/api/teamtasks/corporate/{id:long}/exporttopdf/{flag}", (HttpContext context, long id) =>
                Start(context, user => QuickTask(store, id)));
            app.MapGet("/api/predistributedtasks/{id:long}/exporttopdf/{flag}", (HttpContext context, long id) =>
                Start(context, user => TaskRow(store, id)));
            app.MapGet("/api/recurrenttasks/{id:long}/exporttopdf/{flag}", (HttpContext context, long id) =>
                Start(context, user => TaskRow(store, id)));
            app.MapGet("/api/distributedtasks/{id:long}/exporttopdf/{section}/{flag}", (HttpContext context, long id) =>
                Start(context, user => TaskRow(store, id)));
            app.MapGet("/api/distributedtasks/{id:long}/subtask/{subtaskId}/exporttopdf/{flag}", (HttpContext context, long id, string subtaskId) =>
                Start(context, user => Subtask(store, id, subtaskId)));
            app.MapGet("/api/kbase/{id:long}/exporttopdf/{flag}", (HttpContext context, long id) =>
                Start(context, user => KnowledgeBase(store, id)));
            // The app starts a store visit's export with a POST and no body.
            app.MapPost("/api/storevisits/{id:long}/exporttopdf/{flag}/{behavior}", (HttpContext context, long id) =>
                Start(context, user => StoreVisit(store, id)));
            app.MapGet("/api/customforms/response/{guid}/exporttopdf/{flag}", (HttpContext context, string guid) =>
                Start(context, user => Response(store, guid)));
            app.MapGet("/api/customforms/{guid}/exporttopdf/{flag}", (HttpContext context, string guid) =>
                Start(context, user => CustomForm(store, guid)));

            // The task list: the tasks that the posted task view filter selects.
            app.MapPost("/api/taskviews/exporttopdf/{flag}", async (HttpContext context) =>
            {
                var filter = await Api.ReadObject(context.Request);
                return Start(context, user =>
                {
                    var viewIds = ElasticSearch.Values(filter["valueFilters"] is JsonArray filters
                        ? filters.OfType<JsonObject>().FirstOrDefault(x => x["field"]?.ToString() == "taskViews")?["values"]
                        : null).ToHashSet();
                    var views = store.Items("taskViews").Where(x => viewIds.Count == 0 || viewIds.Contains(x["id"]!.ToString())).ToList();
                    var tasks = TaskBoardRoutes.UserTasks(store, user).Where(task => views.Any(view => TaskBoardRoutes.InView(store, user, view, task)));
                    return ("Task list", tasks.Select(x => $"{x["title"]} - {x["taskStatusEnum"]} - due {x["endDate"] ?? "-"} - {x["locationName"]}"));
                });
            });

            app.MapGet("/api/mobiledata/exportprogress/{guid}", (HttpContext context, string guid) =>
                Api.Authorized(context, user =>
                {
                    var job = store.Items("exports").FirstOrDefault(x => x["guid"]?.ToString() == guid);
                    return job == null ? Results.NotFound() : Api.Data(job);
                }));

            app.MapGet("/api/mobiledata/cancelexport/{guid}", (HttpContext context, string guid) =>
                Api.Authorized(context, user =>
                {
                    var job = store.Items("exports").FirstOrDefault(x => x["guid"]?.ToString() == guid);
                    if (job == null)
                    {
                        return Results.NotFound();
                    }

                    job["status"] = Canceled;
                    return Api.Data("ok");
                }));

            app.MapGet("/api/mobiledata/downloadzippedfile", (HttpContext context) =>
                Api.Authorized(context, user =>
                {
                    var fileName = context.Request.Query["filename"].ToString();
                    byte[] bytes;
                    lock (files)
                    {
                        files.TryGetValue(fileName, out bytes);
                    }

                    return bytes == null ? Results.NotFound() : Results.File(bytes, "application/pdf", context.Request.Query["displayname"].ToString());
                }));
        }

        private static (string, IEnumerable<string>)? QuickTask(DataStore store, long id)
        {
            var task = store.Find("quickTasks", id.ToString());
            if (task == null)
            {
                return null;
            }

            return ($"Task {task["title"]}", new[]
            {
                $"Status: {task["statusStr"]}",
                $"Priority: {task["priorityStr"]}",
                $"Due: {task["dueDate"]?["value"] ?? "-"}",
                $"Location: {task["locationName"]}",
                $"Assigned to: {task["assignedStr"]}",
                $"Created by: {task["creator"]?["fullName"]}",
                $"Description: {task["description"]}"
            });
        }

        private static (string, IEnumerable<string>)? TaskRow(DataStore store, long id)
        {
            var task = store.Items("tasks").FirstOrDefault(x => x["objectId"]?.ToString() == id.ToString());
            if (task == null)
            {
                return null;
            }

            return ($"Task {task["title"]}", new[]
            {
                $"Status: {task["taskStatusEnum"]}",
                $"Priority: {task["priorityEnum"]}",
                $"Due: {task["endDate"] ?? "-"}",
                $"Location: {task["locationName"]}",
                $"Assigned to: {task["assignedUserName"]} ({task["roleName"]})",
                $"Complete: {task["percentComplete"]} %"
            });
        }

        // The app sends the open article's id (ExportOptionsViewModel, KnowledgeBaseModule).
        private static (string, IEnumerable<string>)? KnowledgeBase(DataStore store, long id)
        {
            var article = store.Find("articles", id.ToString());
            if (article == null)
            {
                return null;
            }

            var lines = (article["sections"] as JsonArray ?? new JsonArray()).OfType<JsonObject>()
                .SelectMany(section => new[] { $"  {section["title"]}", "  " + System.Text.RegularExpressions.Regex.Replace(section["content"]?.ToString() ?? string.Empty, "<[^>]+>", string.Empty) });
            return ($"{article["title"]}", lines.ToList());
        }

        private static (string, IEnumerable<string>)? StoreVisit(DataStore store, long id)
        {
            var visit = store.Find("storeVisits", id.ToString());
            if (visit == null)
            {
                return null;
            }

            var location = store.Find("locations", visit["locationId"]?.ToString());
            var visitType = store.Items("visitTypes").FirstOrDefault(x => x["guid"]?.ToString() == visit["visitTypeGuid"]?.ToString());
            return ($"Store visit {visitType?["name"]} {location?["name"]}", new[]
            {
                $"Scheduled: {visit["scheduleDate"]}",
                $"Conducted: {visit["conductedOn"] ?? "-"}",
                $"Conductor: {store.FindUser(visit["conductorId"]?.GetValue<long>() ?? 0)?["fullName"]}",
                $"Status: {StoreVisitRoutes.StatusName(visit["status"]?.GetValue<int>())}",
                $"Score: {visit["averageScore"] ?? "-"}"
            });
        }

        private static (string, IEnumerable<string>)? Subtask(DataStore store, long id, string subtaskId)
        {
            var task = store.Items("tasks").FirstOrDefault(x => x["objectId"]?.ToString() == id.ToString());
            var subtask = (task?["subtasks"] as JsonArray)?.OfType<JsonObject>().FirstOrDefault(x => x["id"]?.ToString() == subtaskId);
            if (subtask == null)
            {
                return null;
            }

            return ($"Subtask {subtask["name"]}", new[]
            {
                $"Task: {task["title"]}",
                $"Description: {subtask["description"] ?? "-"}",
                $"Location: {task["locationName"]}",
                $"Assigned to: {task["assignedUserName"]}",
                $"Complete: {(subtask["resolution"]?.ToString() == "2" ? "yes" : "no")}"
            });
        }

        // The answers kept for a store visit or a task (CustomFormRoutes), each under its field's name.
        private static (string, IEnumerable<string>)? Response(DataStore store, string guid)
        {
            var response = store.Items("customFormResponses").FirstOrDefault(x => x["guid"]?.ToString() == guid);
            if (response == null)
            {
                return null;
            }

            var form = store.Items("customForms").FirstOrDefault(x => x["guid"]?.ToString() == response["formGuid"]?.ToString());
            var fields = (form?["fields"] as JsonArray ?? new JsonArray()).OfType<JsonObject>().ToList();
            return ($"{form?["name"]} results", (response["customFieldsValues"] as JsonArray ?? new JsonArray()).OfType<JsonObject>().Select(value =>
            {
                var field = fields.FirstOrDefault(x => x["guid"]?.ToString() == value["guid"]?.ToString());
                // A choice field keeps the chosen id; its text is in the field's values.
                var choices = field?["values"]?.ToString() is { } text && text.StartsWith("[") ? JsonNode.Parse(text) as JsonArray : null;
                var choice = choices?.OfType<JsonObject>().FirstOrDefault(x => x["id"]?.ToString() == value["value"]?.ToString())?["text"];
                return $"{field?["name"] ?? value["guid"]}: {choice ?? value["value"]}";
            }).ToList());
        }

        private static (string, IEnumerable<string>)? CustomForm(DataStore store, string guid)
        {
            var form = store.Items("customForms").FirstOrDefault(x => x["guid"]?.ToString() == guid);
            if (form == null)
            {
                return null;
            }

            return ($"{form["name"]}", (form["fields"] as JsonArray ?? new JsonArray()).OfType<JsonObject>().Select(x => $"{x["name"]}: {x["value"]}").ToList());
        }

        private static string Safe(string name)
        {
            return string.Concat(name.Where(c => !System.IO.Path.GetInvalidFileNameChars().Contains(c)));
        }
    }
}
