// Stands in for the ZennoVex app's back-end server: store visits (Services/Api/Services/StoreVisits).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace ZennoVex.Server.Routes
{
    /// <summary>
    /// Store visits kept in "storeVisits" (location, conductor, receiver, visit type, status 1
    /// scheduled, 2 in progress, 4 completed): the synchronisation lists, the filtered and sorted
    /// list of all visits, and starting, completing, reopening and deleting a visit.
    /// </summary>
    public static class StoreVisitRoutes
    {
        private const int Scheduled = 1;
        private const int InProgress = 2;
        private const int Completed = 4;

        public static void MapStoreVisitRoutes(this WebApplication app, DataStore store)
        {
            app.MapGet("/api/v2/storevisits/mobilelist", (HttpContext context) =>
                Api.Authorized(context, user =>
                {
                    var since = context.Request.Query["lastUpdateDate"].ToString();
                    var visible = Visible(store, user).ToList();
                    return Api.Data(new JsonObject
                    {
                        ["storeVisits"] = new JsonArray(visible.Where(x => string.IsNullOrEmpty(since) || ElasticSearch.Compare(x["updatedAt"]?.ToString(), since) > 0).Select(x => (JsonNode)Short(store, x)).ToArray()),
                        ["allStoreVisitIds"] = new JsonArray(visible.Select(x => (JsonNode)x["id"]!.ToString()).ToArray()),
                        ["lastUpdateDate"] = DateTime.UtcNow.ToString("o")
                    });
                }));

            app.MapGet("/api/storevisits/mobiledetailslist", (HttpContext context) =>
                Api.Authorized(context, user =>
                {
                    var ids = context.Request.Query["ids"].Select(x => x).ToHashSet();
                    var visible = Visible(store, user).ToList();
                    return Api.Data(new JsonObject
                    {
                        ["storeVisits"] = new JsonArray(visible.Where(x => ids.Contains(x["id"]!.ToString())).Select(x => (JsonNode)Details(store, x)).ToArray()),
                        ["customFormResponses"] = new JsonArray(visible.Where(x => ids.Contains(x["id"]!.ToString())).Select(x => Answers(store, x)).Where(x => x != null).Select(x => (JsonNode)x!).ToArray()),
                        ["miscData"] = new JsonArray(),
                        ["defaultFieldsVisiblityState"] = new JsonArray(),
                        ["allStoreVisitIds"] = new JsonArray(visible.Select(x => (JsonNode)x["id"]!.ToString()).ToArray())
                    });
                }));

            app.MapPost("/api/v2/storevisits/{id:long}/startconduct", (HttpContext context, long id) =>
                WithVisit(context, store, id, (user, visit) =>
                {
                    if (visit["status"]?.GetValue<int>() == Scheduled)
                    {
                        visit["status"] = InProgress;
                        visit["conductorId"] = visit["conductorId"]?.DeepClone() ?? user["id"]!.DeepClone();
                        Touch(visit);
                    }

                    return Api.Raw(new JsonObject { ["id"] = visit["id"]!.ToString() });
                }));

            app.MapGet("/api/storevisits/{id:long}/reopen", (HttpContext context, long id) =>
                WithVisit(context, store, id, (user, visit) =>
                {
                    visit["status"] = InProgress;
                    visit["conductedOn"] = null;
                    Touch(visit);
                    return Api.Data(true);
                }));

            app.MapGet("/api/storevisits/{id:long}/complete", (HttpContext context, long id) =>
                WithVisit(context, store, id, (user, visit) =>
                {
                    var conductedOn = context.Request.Query["conductedOn"].ToString();
                    visit["status"] = Completed;
                    visit["conductedOn"] = DateTime.TryParse(conductedOn, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal, out var date) ? date.ToString("o") : DateTime.UtcNow.ToString("o");
                    visit["percentComplete"] = 100;
                    Touch(visit);
                    return Api.Data(true);
                }));

            app.MapDelete("/api/storevisits/{id:long}", (HttpContext context, long id) =>
                WithVisit(context, store, id, (user, visit) =>
                {
                    store.Collection("storeVisits").Remove(visit);
                    return Api.Data(new JsonObject { ["id"] = id.ToString(), ["success"] = true });
                }));

            // allstorevisitslist?includeNonCompleteVisits&includeReportingLocations&includeSelfVisits
            // &locationId&scheduledDateRange&skip&take&visitTypeGuid&orderBy&isDesc&conductorId&conductorRoleId
            app.MapGet("/api/storevisits/allstorevisitslist", (HttpContext context) =>
                Api.Authorized(context, user =>
                {
                    var request = context.Request;
                    var query = request.Query;
                    var includeNonComplete = Api.QueryBool(request, "includeNonCompleteVisits", true);
                    var includeSelf = Api.QueryBool(request, "includeSelfVisits", true);
                    var locationId = query["locationId"].ToString();
                    var visitType = query["visitTypeGuid"].ToString();
                    var conductorId = query["conductorId"].ToString();
                    var range = Api.QueryInt(request, "scheduledDateRange", 0);
                    var visits = Visible(store, user)
                        .Where(x => includeNonComplete || x["status"]?.GetValue<int>() == Completed)
                        .Where(x => includeSelf || x["isSelfVisit"]?.GetValue<bool>() != true)
                        .Where(x => string.IsNullOrEmpty(locationId) || locationId == "0" || x["locationId"]?.ToString() == locationId)
                        .Where(x => string.IsNullOrEmpty(visitType) || visitType == "0" || x["visitTypeGuid"]?.ToString() == visitType)
                        .Where(x => string.IsNullOrEmpty(conductorId) || x["conductorId"]?.ToString() == conductorId)
                        .Where(x => InRange(x, range))
                        .Select(x => Details(store, x))
                        .ToList();
                    var orderBy = query["orderBy"].ToString();
                    var field = orderBy switch
                    {
                        "AverageScore" => "averageScore",
                        "PercentComplete" => "percentComplete",
                        "CustomFormName" => "customFormName",
                        "IsSelfVisit" => "isSelfVisit",
                        "IsPrivateVisit" => "isPrivateVisit",
                        "LocationName" => "locationName",
                        "ConductorName" => "conductorName",
                        "ReceiverName" => "receiverName",
                        "Status" => "status",
                        _ => "scheduleDate"
                    };
                    var comparer = Comparer<string>.Create(ElasticSearch.Compare);
                    var sorted = Api.QueryBool(request, "isDesc", false)
                        ? visits.OrderByDescending(x => x[field]?.ToString(), comparer)
                        : visits.OrderBy(x => x[field]?.ToString(), comparer);
                    return Api.Data(new JsonObject
                    {
                        ["items"] = Api.Page(sorted, Api.QueryInt(request, "skip", 0), Api.QueryInt(request, "take", 0)),
                        ["totalCount"] = visits.Count
                    });
                }));

            app.MapGet("/api/storevisits/visittypes", (HttpContext context) =>
                Api.Authorized(context, user => Api.Data(Api.Clone(store.Items("visitTypes")))));

            app.MapGet("/api/storevisits/conductors/{id}", (HttpContext context, string id) =>
                Api.Authorized(context, user =>
                {
                    var search = context.Request.Query["search"].ToString();
                    return Api.Data(new JsonArray(store.Items("users")
                        .Where(x => string.IsNullOrEmpty(search) || (x["fullName"]?.ToString() ?? string.Empty).Contains(search, StringComparison.OrdinalIgnoreCase))
                        .Select(x => (JsonNode)TicketRoutes.UserRef(x)).ToArray()));
                }));

            // Create (StoreVisitModel): scheduled at scheduleDate, or today when startVisitToday;
            // answered with {success, id}.
            app.MapPost("/api/storevisits", async (HttpContext context) =>
            {
                var body = await Api.ReadObject(context.Request);
                return Api.Authorized(context, user =>
                {
                    var id = store.Items("storeVisits").Select(x => x["id"]?.GetValue<long>() ?? 0).DefaultIfEmpty(4000).Max() + 1;
                    var visit = new JsonObject
                    {
                        ["id"] = id,
                        ["locationId"] = body["locationId"]?.DeepClone(),
                        ["conductorId"] = body["conductorId"]?.GetValue<long>() > 0 ? body["conductorId"]!.DeepClone() : null,
                        ["conductorRoleId"] = body["conductorRoleId"]?.GetValue<long>() > 0 ? body["conductorRoleId"]!.DeepClone() : null,
                        ["receiverId"] = body["receiverId"]?.GetValue<long>() > 0 ? body["receiverId"]!.DeepClone() : null,
                        ["receiverRoleId"] = body["receiverRoleId"]?.GetValue<long>() > 0 ? body["receiverRoleId"]!.DeepClone() : null,
                        ["creatorId"] = user["id"]!.DeepClone(),
                        ["visitTypeGuid"] = body["customFormGuid"]?.DeepClone(),
                        ["status"] = Scheduled,
                        ["scheduleDate"] = body["scheduleDate"]?.DeepClone() ?? DateTime.UtcNow.ToString("o"),
                        ["startVisitToday"] = body["startVisitToday"]?.DeepClone() ?? false,
                        ["isSelfVisit"] = body["isSelfVisit"]?.DeepClone() ?? false,
                        ["isPrivateVisit"] = body["isPrivateVisit"]?.DeepClone() ?? false,
                        ["percentComplete"] = 0,
                        ["uniqueGuid"] = Guid.NewGuid().ToString()
                    };
                    Touch(visit);
                    store.Collection("storeVisits").Add(visit);
                    return Api.Data(new JsonObject { ["success"] = true, ["id"] = id });
                });
            });

            // The users who may receive a visit at the location: those whose locations hold it.
            app.MapGet("/api/storevisits/receivers/{id}", (HttpContext context, string id) =>
                Api.Authorized(context, user =>
                    Api.Data(new JsonArray(store.Items("users")
                        .Where(x => x["isBlocked"]?.GetValue<bool>() != true)
                        .Where(x => UserProfileRoutes.UserLocations(store, x).Any(l => l["id"]!.ToString() == id))
                        .Select(x => (JsonNode)TicketRoutes.UserRef(x)).ToArray()))));

            // The users and roles who may conduct a visit at the location, by name: {id, name, type "User"|"Role"}.
            app.MapPost("/api/storevisits/conductorUsersAndRoles/{id}", (HttpContext context, string id) =>
                Api.Authorized(context, user =>
                {
                    var search = context.Request.Query["search"].ToString();
                    var users = store.Items("users").Where(x => x["isBlocked"]?.GetValue<bool>() != true)
                        .Select(x => new JsonObject { ["id"] = x["id"]!.ToString(), ["name"] = x["fullName"]?.DeepClone(), ["type"] = "User" });
                    var roles = store.Items("roles")
                        .Select(x => new JsonObject { ["id"] = x["id"]!.ToString(), ["name"] = x["name"]?.DeepClone(), ["type"] = "Role" });
                    return Api.Data(new JsonArray(users.Concat(roles)
                        .Where(x => string.IsNullOrEmpty(search) || (x["name"]?.ToString() ?? string.Empty).Contains(search, StringComparison.OrdinalIgnoreCase))
                        .Select(x => (JsonNode)x).ToArray()));
                }));
        }

        private static IEnumerable<JsonObject> Visible(DataStore store, JsonObject user)
        {
            var userId = user["id"]!.ToString();
            var locations = UserProfileRoutes.UserLocations(store, user).Select(x => x["id"]!.ToString()).ToHashSet();
            return store.Items("storeVisits").Where(x =>
                x["conductorId"]?.ToString() == userId || x["receiverId"]?.ToString() == userId || x["creatorId"]?.ToString() == userId ||
                (x["isPrivateVisit"]?.GetValue<bool>() != true && locations.Contains(x["locationId"]?.ToString() ?? string.Empty)));
        }

        private static bool InRange(JsonObject visit, int range)
        {
            if (range == 0 || !DateTime.TryParse(visit["scheduleDate"]?.ToString(), CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal, out var date))
            {
                return range == 0;
            }

            var today = DateTime.UtcNow.Date;
            return range switch
            {
                1 => date >= today.AddMonths(-12) && date <= today.AddDays(1),
                2 => date >= today.AddMonths(-6) && date <= today.AddDays(1),
                3 => date >= today.AddDays(-30) && date <= today.AddDays(1),
                4 => date >= today.AddDays(-7) && date <= today.AddDays(1),
                5 => date >= today && date <= today.AddDays(7),
                6 => date >= today && date <= today.AddDays(30),
                _ => true
            };
        }

        private static IResult WithVisit(HttpContext context, DataStore store, long id, Func<JsonObject, JsonObject, IResult> handler)
        {
            return Api.Authorized(context, user =>
            {
                var visit = Visible(store, user).FirstOrDefault(x => x["id"]?.ToString() == id.ToString());
                return visit == null ? Results.NotFound() : handler(user, visit);
            });
        }

        private static void Touch(JsonObject visit)
        {
            visit["updatedAt"] = DateTime.UtcNow.ToString("o");
        }

        private static JsonObject Short(DataStore store, JsonObject visit)
        {
            var details = Details(store, visit);
            return new JsonObject
            {
                ["id"] = details["id"]!.DeepClone(),
                ["locationId"] = details["locationId"]?.DeepClone(),
                ["locationName"] = details["locationName"]?.DeepClone(),
                ["locationShortName"] = details["locationShortName"]?.DeepClone(),
                ["receiverId"] = details["receiverId"]?.DeepClone(),
                ["receiverName"] = details["receiverName"]?.DeepClone(),
                ["conductorId"] = details["conductorId"]?.DeepClone(),
                ["conductorName"] = details["conductorName"]?.DeepClone(),
                ["status"] = details["status"]?.ToString(),
                ["scheduleDate"] = details["scheduleDate"]?.DeepClone(),
                ["conductedOn"] = details["conductedOn"]?.DeepClone(),
                ["isPrivateVisit"] = details["isPrivateVisit"]?.DeepClone(),
                ["isSelfVisit"] = details["isSelfVisit"]?.DeepClone(),
                ["name"] = details["customFormName"]?.DeepClone(),
                ["percentComplete"] = details["percentComplete"]?.DeepClone(),
                ["hideScore"] = false,
                ["creatorId"] = details["creatorId"]?.DeepClone()
            };
        }

        private static JsonObject Details(DataStore store, JsonObject visit)
        {
            var location = store.Find("locations", visit["locationId"]?.ToString());
            var conductor = store.FindUser(visit["conductorId"]?.GetValue<long>() ?? 0);
            var receiver = store.FindUser(visit["receiverId"]?.GetValue<long>() ?? 0);
            var visitType = store.Items("visitTypes").FirstOrDefault(x => x["guid"]?.ToString() == visit["visitTypeGuid"]?.ToString());
            var status = visit["status"]?.GetValue<int>() ?? Scheduled;
            return new JsonObject
            {
                ["id"] = visit["id"]!.DeepClone(),
                ["locationId"] = visit["locationId"]?.DeepClone(),
                ["locationName"] = location?["name"]?.DeepClone(),
                ["locationShortName"] = location?["shortName"]?.DeepClone(),
                ["levelId"] = location?["levelId"]?.DeepClone(),
                ["creatorId"] = visit["creatorId"]?.DeepClone(),
                ["conductorId"] = visit["conductorId"]?.DeepClone(),
                ["conductorName"] = conductor?["fullName"]?.DeepClone(),
                ["receiverId"] = visit["receiverId"]?.DeepClone(),
                ["receiverName"] = receiver?["fullName"]?.DeepClone(),
                ["status"] = status,
                ["statusStr"] = StatusName(status),
                ["startVisitToday"] = visit["startVisitToday"]?.DeepClone() ?? false,
                ["scheduleDate"] = visit["scheduleDate"]?.DeepClone(),
                ["conductedOn"] = visit["conductedOn"]?.DeepClone(),
                ["isSelfVisit"] = visit["isSelfVisit"]?.DeepClone() ?? false,
                ["isPrivateVisit"] = visit["isPrivateVisit"]?.DeepClone() ?? false,
                ["customFormGuid"] = visit["visitTypeGuid"]?.DeepClone(),
                ["customFormName"] = visitType?["name"]?.DeepClone(),
                ["hasAverageScore"] = visit["averageScore"] != null,
                ["averageScore"] = visit["averageScore"]?.DeepClone(),
                ["percentComplete"] = visit["percentComplete"]?.DeepClone() ?? 0,
                ["numberOfTasks"] = visit["numberOfTasks"]?.DeepClone() ?? 0,
                ["conductorType"] = 0,
                ["receiverType"] = 0,
                ["uniqueGuid"] = visit["uniqueGuid"]?.DeepClone(),
                ["customForm"] = VisitForm(visitType == null ? null : store.Items("customForms").FirstOrDefault(x => x["guid"]?.ToString() == visitType["guid"]?.ToString()),
                    (store.Items("customFormResponses").FirstOrDefault(x => x["storeVisitId"]?.ToString() == visit["id"]!.ToString())?["customFieldsValues"] as JsonArray ?? new JsonArray())
                        .OfType<JsonObject>().Count(x => !string.IsNullOrEmpty(x["value"]?.ToString())))
            };
        }

        /// <summary>
        /// A visit's answers with the visit they belong to (the app keeps them by its id).
        /// </summary>
        private static JsonObject Answers(DataStore store, JsonObject visit)
        {
            var form = store.Items("customForms").FirstOrDefault(x => x["guid"]?.ToString() == visit["visitTypeGuid"]?.ToString());
            var sections = VisitForm(form)?["sections"];
            var answers = CustomFormRoutes.VisitAnswers(store, visit, form, long.Parse(sections?[0]?["id"]?.ToString() ?? "0"));
            if (answers != null)
            {
                // The visit with its form's sections, by which the app orders the answered fields.
                answers["storeVisit"] = new JsonObject { ["id"] = visit["id"]!.ToString(), ["customForm"] = new JsonObject { ["guid"] = form!["guid"]!.DeepClone(), ["fieldSections"] = sections!.DeepClone() } };
            }

            return answers;
        }

        /// <summary>
        /// The visit type's form as the visit details carry it (StoreVisitsCustomFormDto): its fields in one section,
        /// which carries how many of them the visit answered and the percentage that makes.
        /// </summary>
        public static JsonObject VisitForm(JsonObject form, int answered = 0)
        {
            var fields = (form?["fields"] as JsonArray)?.Count ?? 0;
            answered = Math.Min(answered, fields);
            return form == null ? null : new JsonObject
            {
                ["guid"] = form["guid"]!.DeepClone(),
                ["type"] = form["type"]?.ToString(),
                ["name"] = form["name"]?.DeepClone(),
                ["sections"] = new JsonArray(new JsonObject
                {
                    ["id"] = 1,
                    ["name"] = form["name"]?.DeepClone(),
                    ["numberOfFields"] = fields,
                    ["numberOfCompletedFields"] = answered,
                    ["percentComplete"] = fields == 0 ? 0 : Math.Round(100.0 * answered / fields, 1),
                    ["fields"] = form["fields"]?.DeepClone() ?? new JsonArray()
                })
            };
        }

        /// <summary>A visit's status by the name the app gives it.</summary>
        public static string StatusName(int? status)
        {
            return status == Completed ? "Completed" : status == InProgress ? "InProgress" : "Scheduled";
        }
    }
}
