// Stands in for the ZennoVex app's back-end server: support tickets (Services/Api/Services/Tickets).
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
    /// Tickets kept in "tickets" (ids of requestor, agent, location, support group, category), sent
    /// as TicketDto; lists by group and range status with paging; every action is stored and
    /// written to the ticket's history.
    /// </summary>
    public static class TicketRoutes
    {
        private static readonly string[] OpenStatuses = { "New", "Open", "Reopened" };
        private static readonly string[] Priorities = { null, "Low", "Medium", "High", "Urgent" };
        private static readonly string[] RangeStatuses = { "MyOpen", "Unassigned", "Overdue", "AllOpen", "Waiting", "Resolved", "Closed", "ByIds", "New" };

        public static void MapTicketRoutes(this WebApplication app, DataStore store)
        {
            app.MapGet("/api/tickets/new/ticketdata", (HttpContext context) =>
                Api.Authorized(context, user => Api.Data(new JsonObject
                {
                    ["supportGroups"] = new JsonArray(store.Items("supportGroups").Select(x => (JsonNode)WithCategories(store, x)).ToArray()),
                    ["helpInfo"] = store.Organization["ticketHelpInfo"]?.DeepClone(),
                    ["isRequestor"] = true,
                    ["selectedRequestor"] = user["id"]!.ToString(),
                    ["locations"] = Api.Clone(UserProfileRoutes.UserLocations(store, user)),
                    ["recentTickets"] = Api.Clone(store.Items("tickets").Where(x => x["requestorId"]?.ToString() == user["id"]!.ToString()).OrderByDescending(x => x["createdAt"]?.ToString()).Take(5).Select(x => Dto(store, user, x)))
                })));

            app.MapGet("/api/tickets/new/requestors", (HttpContext context) =>
                Api.Authorized(context, user =>
                {
                    var search = context.Request.Query["searchTerm"].ToString();
                    var users = store.Items("users").Where(x => string.IsNullOrEmpty(search) || (x["fullName"]?.ToString() ?? string.Empty).Contains(search, StringComparison.OrdinalIgnoreCase));
                    return Api.Data(new JsonArray(users.Select(x => (JsonNode)UserRef(x)).ToArray()));
                }));

            app.MapGet("/api/supportgroups/{id:long}/categories", (HttpContext context, long id) =>
                Api.Authorized(context, user => Api.Data(Api.Clone(store.Items("ticketCategories").Where(x => x["supportGroupId"]?.ToString() == id.ToString())))));

            app.MapGet("/api/supportgroups/bylevel/{levelId}", (HttpContext context, string levelId) =>
                Api.Authorized(context, user => Api.Data(Api.Clone(store.Items("supportGroups").Where(x => x["levelId"] == null || x["levelId"]!.ToString() == levelId)))));

            // Create: answered with the new id wrapped as {"data": id}.
            app.MapPost("/api/tickets", async (HttpContext context) =>
            {
                var body = await Api.ReadObject(context.Request);
                return Api.Authorized(context, user =>
                {
                    if (string.IsNullOrWhiteSpace(body["subject"]?.ToString()))
                    {
                        return Results.BadRequest();
                    }

                    var requestorId = body["selectedRequestorId"]?.GetValue<long>() ?? 0;
                    var priority = (int)(body["selectedPriority"]?.GetValue<long>() ?? 2);
                    var now = DateTime.UtcNow;
                    var ticket = store.Add("tickets", new JsonObject
                    {
                        ["status"] = "New",
                        ["priority"] = priority > 0 && priority < Priorities.Length ? Priorities[priority] : "Medium",
                        ["name"] = body["subject"]!.DeepClone(),
                        ["description"] = body["description"]?.DeepClone(),
                        ["requestorId"] = requestorId > 0 ? requestorId : user["id"]!.GetValue<long>(),
                        ["locationId"] = body["selectedLocationId"]?.DeepClone(),
                        ["supportGroupId"] = body["selectedSupportGroupId"]?.DeepClone(),
                        ["categoryId"] = body["selectedCategoryId"]?.DeepClone(),
                        ["customFormResponse"] = body["customFormResponse"]?.DeepClone(),
                        ["uniqueGuid"] = body["uniqueGuid"]?.DeepClone() ?? Guid.NewGuid().ToString(),
                        ["createdAt"] = now.ToString("o"),
                        ["lastActionDate"] = now.ToString("o"),
                        ["dueDate"] = now.AddDays(3).ToString("o"),
                        ["isWaiting"] = false,
                        ["followerIds"] = new JsonArray()
                    });
                    History(store, ticket, user, "created the ticket", null, null);
                    return Api.Data(ticket["id"]!.DeepClone());
                });
            });

            // The lists: api/tickets/{group}/{rangeStatus}?skip&take&supportGroupId&selectedLocation&ids...
            app.MapGet("/api/tickets/{group}/{range}", (HttpContext context, string group, string range) =>
                Api.Authorized(context, user =>
                {
                    if (long.TryParse(group, out _))
                    {
                        return Results.NotFound();
                    }

                    var query = context.Request.Query;
                    var rangeName = int.TryParse(range, out var rangeIndex) && rangeIndex >= 0 && rangeIndex < RangeStatuses.Length ? RangeStatuses[rangeIndex] : range;
                    var tickets = InGroup(store, user, group).Where(x => InRange(x, user, rangeName, query["ids"].ToString()));
                    var supportGroupId = query["supportGroupId"].ToString();
                    var locationId = query["selectedLocation"].ToString();
                    var search = query["searchTerm"].ToString();
                    tickets = tickets
                        .Where(x => string.IsNullOrEmpty(supportGroupId) || x["supportGroupId"]?.ToString() == supportGroupId)
                        .Where(x => string.IsNullOrEmpty(locationId) || LocationMatches(store, x, locationId, Api.QueryBool(context.Request, "includeReportingLocations", false)))
                        .Where(x => string.IsNullOrEmpty(search) || (x["name"]?.ToString() ?? string.Empty).Contains(search, StringComparison.OrdinalIgnoreCase));
                    var descending = !string.Equals(query["sortOrder"].ToString(), "asc", StringComparison.OrdinalIgnoreCase);
                    var sorted = descending
                        ? tickets.OrderByDescending(x => x["dueDate"]?.ToString(), Comparer<string>.Create(ElasticSearch.Compare))
                        : tickets.OrderBy(x => x["dueDate"]?.ToString(), Comparer<string>.Create(ElasticSearch.Compare));
                    var page = Api.Page(sorted, Api.QueryInt(context.Request, "skip", 0), Api.QueryInt(context.Request, "take", 0));
                    return Api.Data(new JsonArray(page.OfType<JsonObject>().Select(x => (JsonNode)Dto(store, user, x)).ToArray()));
                }));

            app.MapGet("/api/tickets/{id:long}", (HttpContext context, long id) =>
                WithTicket(context, store, id, (user, ticket) => Api.Data(Dto(store, user, ticket))));

            app.MapGet("/api/tickets/{id:long}/full", (HttpContext context, long id) =>
                WithTicket(context, store, id, (user, ticket) => Api.Data(new JsonObject
                {
                    ["all"] = true,
                    ["ticket"] = Dto(store, user, ticket),
                    ["customFields"] = ticket["customFormResponse"]?["customFieldsValues"]?.DeepClone() ?? new JsonArray(),
                    ["customFormGuid"] = ticket["customFormResponse"]?["formGuid"]?.DeepClone(),
                    ["history"] = HistoryOf(store, ticket),
                    ["merged"] = new JsonArray(),
                    ["comments"] = Api.Clone(CommentRoutes.Of(store, "tickets", id.ToString()).Select(CommentRoutes.Dto)),
                    ["attachments"] = new JsonArray(),
                    ["followers"] = Followers(store, ticket)
                })));

            app.MapGet("/api/tickets/{id:long}/history", (HttpContext context, long id) =>
                WithTicket(context, store, id, (user, ticket) => Api.Data(HistoryOf(store, ticket))));

            app.MapGet("/api/tickets/{id:long}/requestors", (HttpContext context, long id) =>
                WithTicket(context, store, id, (user, ticket) => Api.Data(new JsonArray(store.Items("users").Select(x => (JsonNode)UserRef(x)).ToArray()))));

            app.MapGet("/api/tickets/{id:long}/followers", (HttpContext context, long id) =>
                WithTicket(context, store, id, (user, ticket) => Api.Data(Followers(store, ticket))));

            app.MapGet("/api/tickets/{id:long}/searchfollowers", (HttpContext context, long id) =>
                WithTicket(context, store, id, (user, ticket) =>
                {
                    var following = Ids(ticket["followerIds"]);
                    return Api.Data(new JsonArray(store.Items("users").Where(x => !following.Contains(x["id"]!.ToString())).Select(x => (JsonNode)UserRef(x)).ToArray()));
                }));

            app.MapGet("/api/tickets/{id:long}/agents/{supportGroupId}", (HttpContext context, long id, string supportGroupId) =>
                WithTicket(context, store, id, (user, ticket) =>
                    Api.Data(new JsonArray(store.Items("users").Where(x => Ids(x["supportGroupIds"]).Contains(supportGroupId)).Select(x => (JsonNode)UserRef(x)).ToArray()))));

            MapAction(app, store, "followers", HttpMethods.Post, (ticket, user, body) =>
            {
                var followers = ticket["followerIds"] as JsonArray ?? new JsonArray();
                var followerId = body["followerId"]?.ToString();
                if (followerId != null && !Ids(followers).Contains(followerId))
                {
                    followers.Add(long.Parse(followerId));
                }

                ticket["followerIds"] = followers;
                return "added a follower";
            });

            app.MapDelete("/api/tickets/{id:long}/followers/{followerId}", (HttpContext context, long id, string followerId) =>
                WithTicket(context, store, id, (user, ticket) =>
                {
                    var followers = ticket["followerIds"] as JsonArray ?? new JsonArray();
                    foreach (var follower in followers.Where(x => x?.ToString() == followerId).ToList())
                    {
                        followers.Remove(follower);
                    }

                    History(store, ticket, user, "removed a follower", null, null);
                    return Api.Data(true);
                }));

            MapAction(app, store, "resolve", HttpMethods.Put, (ticket, user, body) =>
            {
                ticket["status"] = "Resolved";
                ticket["resolutionAt"] = DateTime.UtcNow.ToString("o");
                ticket["isWaiting"] = false;
                return "resolved the ticket";
            });
            MapAction(app, store, "reopen", HttpMethods.Put, (ticket, user, body) =>
            {
                ticket["status"] = "Reopened";
                ticket["resolutionAt"] = null;
                ticket["closedAt"] = null;
                return "reopened the ticket";
            });
            MapAction(app, store, "wait", HttpMethods.Put, (ticket, user, body) =>
            {
                ticket["isWaiting"] = true;
                return "set the ticket to waiting";
            });
            MapAction(app, store, "resume", HttpMethods.Put, (ticket, user, body) =>
            {
                ticket["isWaiting"] = false;
                return "resumed the ticket";
            });
            MapAction(app, store, "priority", HttpMethods.Put, (ticket, user, body) =>
            {
                var value = body["priority"]?.ToString();
                ticket["priority"] = int.TryParse(value, out var index) && index > 0 && index < Priorities.Length ? Priorities[index] : value;
                return $"changed the priority to {ticket["priority"]}";
            });
            MapAction(app, store, "agents", HttpMethods.Put, (ticket, user, body) =>
            {
                ticket["agentId"] = body["agentId"]?.DeepClone();
                if (ticket["status"]?.ToString() == "New")
                {
                    ticket["status"] = "Open";
                }

                return "assigned an agent";
            });
            MapAction(app, store, "supportgroups", HttpMethods.Put, (ticket, user, body) =>
            {
                ticket["supportGroupId"] = body["supportGroupId"]?.DeepClone();
                return "changed the support group";
            });
            MapAction(app, store, "requestors", HttpMethods.Put, (ticket, user, body) =>
            {
                ticket["requestorId"] = body["requestorId"]?.DeepClone();
                return "changed the requestor";
            });
            MapAction(app, store, "timeentries", HttpMethods.Put, (ticket, user, body) =>
            {
                ticket["loggedTime"] = (ticket["loggedTime"]?.GetValue<long>() ?? 0) + (body["addedTime"]?.GetValue<long>() ?? 0);
                return $"logged {body["addedTime"]} minutes";
            });
        }

        /// <summary>
        /// An action on one ticket: changes it, writes the history line (with the comment sent, if
        /// any) and answers {"data": true}.
        /// </summary>
        private static void MapAction(WebApplication app, DataStore store, string action, string method, Func<JsonObject, JsonObject, JsonObject, string> change)
        {
            app.MapMethods($"/api/tickets/{{id:long}}/{action}", new[] { method }, async (HttpContext context, long id) =>
            {
                var body = await Api.ReadObject(context.Request);
                return WithTicket(context, store, id, (user, ticket) =>
                {
                    var activity = change(ticket, user, body);
                    ticket["lastActionDate"] = DateTime.UtcNow.ToString("o");
                    History(store, ticket, user, activity, body["comment"]?.ToString(), body["addedTime"]?.ToString());
                    return Api.Data(true);
                });
            });
        }

        private static IResult WithTicket(HttpContext context, DataStore store, long id, Func<JsonObject, JsonObject, IResult> handler)
        {
            return Api.Authorized(context, user =>
            {
                var ticket = store.Find("tickets", id.ToString());
                return ticket == null ? Results.NotFound() : handler(user, ticket);
            });
        }

        private static IEnumerable<JsonObject> InGroup(DataStore store, JsonObject user, string group)
        {
            var userId = user["id"]!.ToString();
            var groups = Ids(user["supportGroupIds"]);
            var locations = UserProfileRoutes.UserLocations(store, user).Select(x => x["id"]!.ToString()).ToHashSet();
            return store.Items("tickets").Where(x => group switch
            {
                "mygroups" => groups.Contains(x["supportGroupId"]?.ToString()),
                "myrequested" => x["requestorId"]?.ToString() == userId,
                "mylocation" => locations.Contains(x["locationId"]?.ToString() ?? string.Empty),
                _ => true
            });
        }

        private static bool InRange(JsonObject ticket, JsonObject user, string range, string ids)
        {
            var status = ticket["status"]?.ToString();
            var open = OpenStatuses.Contains(status);
            switch (range)
            {
                case "MyOpen":
                    return open && ticket["agentId"]?.ToString() == user["id"]!.ToString();
                case "Unassigned":
                    return open && ticket["agentId"] == null;
                case "Overdue":
                    return open && ElasticSearch.Compare(ticket["dueDate"]?.ToString(), DateTime.UtcNow.ToString("o")) < 0 && ticket["dueDate"] != null;
                case "AllOpen":
                    return open;
                case "Waiting":
                    return open && ticket["isWaiting"]?.GetValue<bool>() == true;
                case "Resolved":
                    return status == "Resolved";
                case "Closed":
                    return status == "Closed";
                case "ByIds":
                    return ids.Split(new[] { ',', '|' }, StringSplitOptions.RemoveEmptyEntries).Contains(ticket["id"]!.ToString());
                case "New":
                    return status == "New";
                default:
                    return true;
            }
        }

        private static bool LocationMatches(DataStore store, JsonObject ticket, string locationId, bool includeReporting)
        {
            var ticketLocation = ticket["locationId"]?.ToString();
            if (ticketLocation == locationId)
            {
                return true;
            }

            // With reporting locations, a ticket of any location under the selected one matches.
            var parent = store.Find("locations", ticketLocation)?["parentId"]?.ToString();
            while (includeReporting && parent != null)
            {
                if (parent == locationId)
                {
                    return true;
                }

                parent = store.Find("locations", parent)?["parentId"]?.ToString();
            }

            return false;
        }

        private static JsonObject Dto(DataStore store, JsonObject user, JsonObject ticket)
        {
            var requestor = store.FindUser(ticket["requestorId"]?.GetValue<long>() ?? 0);
            var agent = store.FindUser(ticket["agentId"]?.GetValue<long>() ?? 0);
            var open = OpenStatuses.Contains(ticket["status"]?.ToString());
            var overdue = open && ticket["dueDate"] != null && ElasticSearch.Compare(ticket["dueDate"]?.ToString(), DateTime.UtcNow.ToString("o")) < 0;
            // The first response: the first action or comment after its creation by anyone but the requestor
            // (or its resolution); a response is due a day after the ticket's creation.
            var responseAt = store.Items("ticketHistory").Where(x => x["ticketId"]?.ToString() == ticket["id"]!.ToString() && x["activityText"]?.ToString() != "created the ticket")
                .Concat(CommentRoutes.Of(store, "tickets", ticket["id"]!.ToString()))
                .Where(x => x["user"]?["id"]?.ToString() != ticket["requestorId"]?.ToString())
                .Select(x => x["createdAt"]?.ToString()).OrderBy(x => x, Comparer<string>.Create(ElasticSearch.Compare)).FirstOrDefault() ?? ticket["resolutionAt"]?.ToString();
            var responseDueAt = ticket["createdAt"] == null ? null : Date(ticket["createdAt"]!.ToString()).AddDays(1).ToString("o");
            return new JsonObject
            {
                ["id"] = ticket["id"]!.DeepClone(),
                ["status"] = ticket["status"]?.DeepClone(),
                ["statusStr"] = ticket["status"]?.DeepClone(),
                ["priority"] = ticket["priority"]?.DeepClone(),
                ["priorityStr"] = ticket["priority"]?.DeepClone(),
                ["name"] = ticket["name"]?.DeepClone(),
                ["description"] = ticket["description"]?.DeepClone(),
                ["requestor"] = requestor == null ? null : UserRef(requestor),
                ["agent"] = agent == null ? null : UserRef(agent),
                ["location"] = store.Find("locations", ticket["locationId"]?.ToString())?.DeepClone(),
                ["requesterLocation"] = requestor == null ? null : store.Find("locations", requestor["primaryLocationId"]?.ToString())?.DeepClone(),
                ["supportGroup"] = SupportGroup(store, ticket),
                ["createdAt"] = ticket["createdAt"]?.DeepClone(),
                ["dueDate"] = ticket["dueDate"]?.DeepClone(),
                ["initialResponseAt"] = responseAt,
                ["initialResponseDueAt"] = responseDueAt,
                ["responseDueIn"] = MinutesTo(responseDueAt, responseAt),
                ["resolutionDueAt"] = ticket["dueDate"]?.DeepClone(),
                ["resolutionDueIn"] = MinutesTo(ticket["dueDate"]?.ToString(), ticket["resolutionAt"]?.ToString()),
                ["resolutionAt"] = ticket["resolutionAt"]?.DeepClone(),
                ["closedAt"] = ticket["closedAt"]?.DeepClone(),
                ["lastActionDate"] = ticket["lastActionDate"]?.DeepClone(),
                ["loggedTime"] = ticket["loggedTime"]?.DeepClone() ?? 0,
                ["isWaiting"] = ticket["isWaiting"]?.DeepClone() ?? false,
                ["isOverdue"] = overdue,
                ["isSpam"] = false,
                ["uniqueGuid"] = ticket["uniqueGuid"]?.DeepClone(),
                ["isCurrentUserTicketAgent"] = agent != null && agent["id"]!.ToString() == user["id"]!.ToString()
            };
        }

        /// <summary>The minutes from the time (now, if none) to the due date; none without a due date.</summary>
        private static int? MinutesTo(string due, string at)
        {
            return due == null ? null : (int)Math.Round((Date(due) - (at == null ? DateTime.UtcNow : Date(at))).TotalMinutes);
        }

        private static DateTime Date(string text)
        {
            return DateTime.Parse(text, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal);
        }

        /// <summary>A support group as the new-ticket data sends it: with its categories (and their forms).</summary>
        private static JsonObject WithCategories(DataStore store, JsonObject group)
        {
            var result = (JsonObject)group.DeepClone();
            result["categories"] = Api.Clone(store.Items("ticketCategories").Where(x => x["supportGroupId"]?.ToString() == group["id"]!.ToString()));
            return result;
        }

        /// <summary>The ticket's support group, with the category the ticket was filed under.</summary>
        private static JsonObject SupportGroup(DataStore store, JsonObject ticket)
        {
            var group = store.Find("supportGroups", ticket["supportGroupId"]?.ToString())?.DeepClone() as JsonObject;
            var category = store.Find("ticketCategories", ticket["categoryId"]?.ToString());
            if (group != null && category != null)
            {
                group["categoryId"] = category["id"]!.DeepClone();
                group["categoryName"] = category["name"]?.DeepClone();
            }

            return group;
        }

        private static void History(DataStore store, JsonObject ticket, JsonObject user, string activity, string comment, string timeLog)
        {
            store.Add("ticketHistory", new JsonObject
            {
                ["ticketId"] = ticket["id"]!.DeepClone(),
                ["user"] = UserRef(user),
                ["createdAt"] = DateTime.UtcNow.ToString("o"),
                ["text"] = string.IsNullOrWhiteSpace(comment) ? null : comment,
                ["activityText"] = activity,
                ["summaryText"] = $"{user["fullName"]} {activity}",
                ["timeLogText"] = timeLog,
                ["attachments"] = new JsonArray()
            });
        }

        private static JsonArray HistoryOf(DataStore store, JsonObject ticket)
        {
            return Api.Clone(store.Items("ticketHistory").Where(x => x["ticketId"]?.ToString() == ticket["id"]!.ToString()).OrderByDescending(x => x["createdAt"]?.ToString()));
        }

        private static JsonArray Followers(DataStore store, JsonObject ticket)
        {
            return new JsonArray(Ids(ticket["followerIds"]).Select(id => store.FindUser(long.Parse(id))).Where(x => x != null).Select(x => (JsonNode)UserRef(x)).ToArray());
        }

        private static HashSet<string> Ids(JsonNode node)
        {
            return ElasticSearch.Values(node).Where(x => x != null).ToHashSet();
        }

        public static JsonObject UserRef(JsonObject user)
        {
            return new JsonObject
            {
                ["id"] = user["id"]!.DeepClone(),
                ["name"] = user["name"]?.DeepClone(),
                ["userName"] = user["userName"]?.DeepClone(),
                ["fullName"] = user["fullName"]?.DeepClone(),
                ["email"] = user["email"]?.DeepClone(),
                ["title"] = user["title"]?.DeepClone()
            };
        }
    }
}
