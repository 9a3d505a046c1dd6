// Stands in for the ZennoVex app's back-end server: custom forms and their answers (Services/Api/Services/CustomForms).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace ZennoVex.Server.Routes
{
    /// <summary>
    /// Forms come from the seed's "customForms" (as the app's custom form model); the answers the
    /// app posts are kept in "customFormResponses", one per store visit or task, merged field by
    /// field (by the field's guid), and a store visit's percentage complete is counted from them.
    /// </summary>
    public static class CustomFormRoutes
    {
        /// <summary>
        /// The app's CustomFormType.Tasks.
        /// </summary>
        private const int TaskForm = 4;

        public static void MapCustomFormRoutes(this WebApplication app, DataStore store)
        {
            // The forms a task requirement may take (the task forms), by a part of the name, their
            // fields' kinds named as the app's FieldType names them.
            app.MapGet("/api/customforms/tasks", (HttpContext context) =>
                Api.Authorized(context, user =>
                {
                    var filter = context.Request.Query["filter"].ToString();
                    var forms = Api.Clone(store.Items("customForms")
                        .Where(x => x["type"]?.GetValue<int>() == TaskForm)
                        .Where(x => string.IsNullOrWhiteSpace(filter) || (x["name"]?.ToString() ?? string.Empty).Contains(filter, StringComparison.OrdinalIgnoreCase)));
                    foreach (var field in forms.SelectMany(x => x?["fields"] as JsonArray ?? new JsonArray()).OfType<JsonObject>())
                    {
                        if (AnswerKinds.TryGetValue(field["fieldType"]?.ToString() ?? string.Empty, out var kind))
                        {
                            field["fieldType"] = kind;
                        }
                    }

                    return Api.Data(forms);
                }));

            // A form built in the app's simple form builder is kept as a task form and served back.
            app.MapPost("/api/customforms/save", async (HttpContext context) =>
            {
                var body = await Api.ReadObject(context.Request);
                return Api.Authorized(context, user =>
                {
                    var form = (JsonObject)body.DeepClone();
                    if (string.IsNullOrWhiteSpace(form["guid"]?.ToString()))
                    {
                        form["guid"] = Guid.NewGuid().ToString();
                    }

                    form["type"] = TaskForm;
                    // Its fields (posted with a customGuid and the kind's number) are given what the stored
                    // forms' fields have: a formFieldId, a guid and the kind by name (the app shows only
                    // fields with a formFieldId).
                    var fieldId = store.Items("customForms").SelectMany(x => (x["fields"] as JsonArray ?? new JsonArray()).OfType<JsonObject>())
                        .Select(x => x["formFieldId"]?.GetValue<long>() ?? 0).DefaultIfEmpty(0).Max();
                    foreach (var field in (form["fields"] as JsonArray ?? new JsonArray()).OfType<JsonObject>())
                    {
                        field["formFieldId"] = ++fieldId;
                        field["guid"] = field["customGuid"]?.ToString() ?? Guid.NewGuid().ToString();
                        field["fieldType"] = BuiltKinds.GetValueOrDefault(field["fieldType"]?.ToString() ?? string.Empty, field["fieldType"]?.ToString());
                    }

                    store.Add("customForms", form);
                    return Api.Data(form.DeepClone());
                });
            });

            app.MapGet("/api/customforms/{guid}", (HttpContext context, string guid) =>
                Api.Authorized(context, user => FormResult(Form(store, guid))));

            app.MapGet("/api/supportgroups/{id:long}/customform", (HttpContext context, long id) =>
                Api.Authorized(context, user => FormResult(Form(store, store.Find("supportGroups", id.ToString())?["customFormGuid"]?.ToString()))));

            app.MapGet("/api/supportgroups/category/{id:long}/customform", (HttpContext context, long id) =>
                Api.Authorized(context, user => FormResult(Form(store, store.Find("ticketCategories", id.ToString())?["customFormGuid"]?.ToString()))));

            app.MapGet("/api/customforms/response/{taskId}", (HttpContext context, string taskId) =>
                Api.Authorized(context, user =>
                {
                    var response = store.Items("customFormResponses").FirstOrDefault(x => x["taskId"]?.ToString() == taskId || x["guid"]?.ToString() == taskId);
                    return response == null ? Results.NotFound() : Api.Data(Answers(response));
                }));

            // A store visit's answers: merged, then the visit's percentage complete is counted.
            app.MapPost("/api/v2/storevisits/{id:long}/conduct/fieldvalues", async (HttpContext context, long id) =>
            {
                var body = await Api.ReadObject(context.Request);
                return Api.Authorized(context, user =>
                {
                    var visit = store.Find("storeVisits", id.ToString());
                    if (visit == null)
                    {
                        return Results.NotFound();
                    }

                    var form = Form(store, visit["visitTypeGuid"]?.ToString());
                    // A visit's first answers keep the guid its unanswered form was served with (VisitAnswers).
                    var response = Response(store, user, "storeVisitId", id.ToString(), form?["guid"]?.ToString(), visit["uniqueGuid"]?.ToString());
                    Merge(response, body["customFieldsValues"]);
                    var fields = (form?["fields"] as JsonArray)?.Count ?? 0;
                    var answered = (response["customFieldsValues"] as JsonArray)!.OfType<JsonObject>().Count(x => !string.IsNullOrEmpty(x["value"]?.ToString()));
                    var percent = fields == 0 ? 0 : Math.Min(100, Math.Round(100.0 * answered / fields, 1));
                    visit["percentComplete"] = percent;
                    visit["updatedAt"] = DateTime.UtcNow.ToString("o");
                    return Api.Raw(new JsonObject { ["score"] = 0, ["percentCompleted"] = percent, ["hasAverageScore"] = false, ["taskCreationResult"] = null });
                });
            });

            // A task requirement's form answers.
            app.MapPost("/api/distributedtasks/{id}/parentId/{parentId}/requirements/{requirementId}/customform", async (HttpContext context, string id, string parentId, string requirementId) =>
            {
                var body = await Api.ReadObject(context.Request);
                return Api.Authorized(context, user =>
                {
                    var response = Response(store, user, "taskId", id, body["formGuid"]?.ToString());
                    response["requirementId"] = requirementId;
                    Merge(response, body["customFieldsValues"]);

                    // The task reads its answers back by the response's guid; the requirement is
                    // fulfilled once every required field of the form has an answer.
                    var task = TaskDetailRoutes.Find(store, id);
                    if (task != null)
                    {
                        task["customFormResponseGuid"] = response["guid"]!.DeepClone();
                        var requirement = (task["requirements"] as JsonArray ?? new JsonArray()).OfType<JsonObject>().FirstOrDefault(x => x["id"]?.ToString() == requirementId);
                        var answered = (response["customFieldsValues"] as JsonArray)!.OfType<JsonObject>().Where(x => !string.IsNullOrEmpty(x["value"]?.ToString())).Select(FieldKey).ToHashSet();
                        if (requirement != null && (Form(store, body["formGuid"]?.ToString())?["fields"] as JsonArray ?? new JsonArray()).OfType<JsonObject>()
                            .Where(x => x["isRequired"]?.GetValue<bool>() == true).All(x => answered.Contains(x["guid"]?.ToString())))
                        {
                            requirement["status"] = 1;
                            requirement["updatedAt"] = DateTime.UtcNow.ToString("o");
                        }
                    }

                    return Api.Data(response["guid"]!.ToString());
                });
            });

            // The answers given to one field in the earlier visits of the same location.
            app.MapGet("/api/v2/storevisits/{id:long}/previousanswers/{fieldId}", (HttpContext context, long id, string fieldId) =>
                Api.Authorized(context, user =>
                {
                    var visit = store.Find("storeVisits", id.ToString());
                    if (visit == null)
                    {
                        return Results.NotFound();
                    }

                    // CustomFormPreviousAnswerDto: the answer with who gave it and when.
                    var answers = EarlierResponses(store, visit)
                        .SelectMany(response => Values(response).Where(x => FieldKey(x) == fieldId || x["formFieldId"]?.ToString() == fieldId || x["fieldId"]?.ToString() == fieldId)
                            .Select(x => (JsonNode)new JsonObject
                            {
                                ["fieldValue"] = new JsonObject
                                {
                                    ["userName"] = response["creatorStr"]?.DeepClone(), ["userId"] = response["creatorId"]?.DeepClone() ?? 0,
                                    ["submittedAt"] = x["updatedAt"]?.DeepClone(), ["value"] = x["value"]?.DeepClone(), ["isSubmitted"] = true
                                },
                                ["comments"] = new JsonArray(), ["attachments"] = new JsonArray(), ["quickTasks"] = new JsonArray()
                            }));
                    return Api.Raw(new JsonArray(answers.ToArray()));
                }));
        }

        /// <summary>
        /// A form field's kind as an answer names it (the app's FieldType).
        /// </summary>
        private static readonly Dictionary<string, string> AnswerKinds = new Dictionary<string, string>
        {
            ["yesno"] = "YesNo", ["text"] = "SingleLineTextBox", ["textarea"] = "MultiLineTextBox", ["number"] = "Number"
        };

        /// <summary>
        /// A field's kind as the app's form builder posts it (its FieldTypeVm number), by the name the
        /// task forms are served with (AnswerKinds).
        /// </summary>
        private static readonly Dictionary<string, string> BuiltKinds = new Dictionary<string, string>
        {
            ["512"] = "YesNo", ["1"] = "SingleLineTextBox", ["2"] = "MultiLineTextBox", ["64"] = "Number"
        };

        /// <summary>
        /// The answers of the other visits at the visit's location.
        /// </summary>
        private static IEnumerable<JsonObject> EarlierResponses(DataStore store, JsonObject visit)
        {
            var earlier = store.Items("storeVisits")
                .Where(x => x["locationId"]?.ToString() == visit["locationId"]?.ToString() && x["id"]?.ToString() != visit["id"]?.ToString())
                .Select(x => x["id"]!.ToString()).ToHashSet();
            return store.Items("customFormResponses").Where(x => earlier.Contains(x["storeVisitId"]?.ToString() ?? string.Empty));
        }

        /// <summary>
        /// The answered values of a response.
        /// </summary>
        private static IEnumerable<JsonObject> Values(JsonObject response)
        {
            return (response["customFieldsValues"] as JsonArray ?? new JsonArray()).OfType<JsonObject>().Where(x => !string.IsNullOrEmpty(x["value"]?.ToString()));
        }

        /// <summary>
        /// A visit's answers as the conducted form: every field of its form (in the one section the
        /// visit's form has) with the answer kept for it, marked hasPreviousAnswers where an earlier
        /// visit at the location answered it; null while the visit has neither answers nor earlier ones.
        /// </summary>
        public static JsonObject VisitAnswers(DataStore store, JsonObject visit, JsonObject form, long sectionId)
        {
            var response = store.Items("customFormResponses").FirstOrDefault(x => x["storeVisitId"]?.ToString() == visit["id"]?.ToString());
            var earlier = EarlierResponses(store, visit).SelectMany(Values).Select(FieldKey).ToHashSet();
            if (form == null || (response == null && earlier.Count == 0))
            {
                return null;
            }

            var stored = (response?["customFieldsValues"] as JsonArray ?? new JsonArray()).OfType<JsonObject>().ToList();
            var answers = response == null
                ? new JsonObject { ["guid"] = visit["uniqueGuid"]?.DeepClone(), ["formGuid"] = form["guid"]?.DeepClone(), ["isDeleted"] = false }
                : Answers(response);
            answers["customFieldsValues"] = new JsonArray((form["fields"] as JsonArray ?? new JsonArray()).OfType<JsonObject>().Select(field =>
            {
                var answer = stored.FirstOrDefault(x => FieldKey(x) == field["guid"]?.ToString());
                return (JsonNode)new JsonObject
                {
                    ["guid"] = field["guid"]?.DeepClone(),
                    ["formFieldId"] = field["formFieldId"]?.DeepClone(),
                    ["name"] = field["name"]?.DeepClone(),
                    ["fieldType"] = AnswerKinds.GetValueOrDefault(field["fieldType"]?.ToString() ?? string.Empty),
                    ["value"] = answer?["value"]?.DeepClone(),
                    ["isSubmitted"] = answer != null,
                    ["updatedAt"] = answer?["updatedAt"]?.DeepClone(),
                    ["sectionId"] = sectionId,
                    ["hasPreviousAnswers"] = earlier.Contains(field["guid"]?.ToString())
                };
            }).ToArray());
            return answers;
        }

        private static JsonObject Form(DataStore store, string guid)
        {
            return string.IsNullOrEmpty(guid) ? null : store.Items("customForms").FirstOrDefault(x => x["guid"]?.ToString() == guid);
        }

        private static IResult FormResult(JsonObject form)
        {
            return form == null ? Results.NotFound() : Api.Data(form);
        }

        private static JsonObject Response(DataStore store, JsonObject user, string ownerField, string ownerId, string formGuid, string guid = null)
        {
            var response = store.Items("customFormResponses").FirstOrDefault(x => x[ownerField]?.ToString() == ownerId);
            if (response == null)
            {
                response = store.Add("customFormResponses", new JsonObject
                {
                    ["guid"] = guid ?? Guid.NewGuid().ToString(),
                    [ownerField] = ownerId,
                    ["formGuid"] = formGuid,
                    ["creatorStr"] = user["fullName"]?.DeepClone(),
                    ["creatorId"] = user["id"]?.DeepClone(),
                    ["createdAt"] = DateTime.UtcNow.ToString("o"),
                    ["customFieldsValues"] = new JsonArray()
                });
            }

            response["updatedAt"] = DateTime.UtcNow.ToString("o");
            return response;
        }

        /// <summary>
        /// Each posted value replaces the stored value of the same field, or is added.
        /// </summary>
        private static void Merge(JsonObject response, JsonNode values)
        {
            var stored = (JsonArray)response["customFieldsValues"]!;
            foreach (var value in (values as JsonArray ?? new JsonArray()).OfType<JsonObject>())
            {
                var key = FieldKey(value);
                var existing = stored.OfType<JsonObject>().FirstOrDefault(x => FieldKey(x) == key);
                if (existing != null)
                {
                    stored.Remove(existing);
                }

                var copy = (JsonObject)value.DeepClone();
                copy["guid"] = key;
                copy["updatedAt"] = DateTime.UtcNow.ToString("o");
                stored.Add(copy);
            }
        }

        private static string FieldKey(JsonObject value)
        {
            return (value["guid"] ?? value["fieldGuid"] ?? value["formFieldId"] ?? value["fieldId"])?.ToString();
        }

        public static JsonObject Answers(JsonObject response)
        {
            return new JsonObject
            {
                ["guid"] = response["guid"]!.DeepClone(),
                ["formGuid"] = response["formGuid"]?.DeepClone(),
                ["createdAt"] = response["createdAt"]?.DeepClone(),
                ["updatedAt"] = response["updatedAt"]?.DeepClone(),
                ["isDeleted"] = false,
                ["creatorStr"] = response["creatorStr"]?.DeepClone(),
                ["customFieldsValues"] = response["customFieldsValues"]?.DeepClone()
            };
        }
    }
}
