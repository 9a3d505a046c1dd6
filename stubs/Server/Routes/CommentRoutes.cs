// Stands in for the ZennoVex app's back-end server: comments of tasks, tickets, articles and store visits (Services/Api/Services/Common/CommentApiService).
using System;
using System.Linq;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace ZennoVex.Server.Routes
{
    /// <summary>
    /// One "comments" collection for every kind of item (the route's first segment: teamtasks,
    /// distributedtasks, tickets, articles, newsarticles, storevisits); each comment is sent with
    /// the fields of every comment DTO that the app reads (creator/user, text, createdAt/createdDate...).
    /// </summary>
    public static class CommentRoutes
    {
        private static readonly string[] Kinds = { "teamtasks", "distributedtasks", "tickets", "articles", "newsarticles", "storevisits" };

        /// <summary>
        /// Kinds whose post the app reads as a plain string; the others get the stored comment.
        /// </summary>
        private static readonly string[] StringReplies = { "tickets", "articles", "newsarticles" };

        public static void MapCommentRoutes(this WebApplication app, DataStore store)
        {
            foreach (var kind in Kinds)
            {
                app.MapGet($"/api/{kind}/{{id:long}}/comments", (HttpContext context, long id) =>
                    Api.Authorized(context, user => Api.Data(Api.Clone(Of(store, kind, id.ToString()).Select(Dto)))));

                app.MapPost($"/api/{kind}/{{id:long}}/comments", async (HttpContext context, long id) =>
                {
                    var body = await Api.ReadObject(context.Request);
                    return Api.Authorized(context, user =>
                    {
                        var comment = Add(store, user, kind, id.ToString(), null, body);
                        return StringReplies.Contains(kind) ? Results.Json(comment["id"]!.ToString()) : Api.Data(Dto(comment));
                    });
                });
            }

            app.MapPost("/api/storevisits/{id:long}/{secondaryId}/questioncomments", async (HttpContext context, long id, string secondaryId) =>
            {
                var body = await Api.ReadObject(context.Request);
                return Api.Authorized(context, user => Api.Data(Dto(Add(store, user, "storevisits", id.ToString(), secondaryId, body))));
            });

            app.MapDelete("/api/storevisits/{id:long}/comments/{commentId:long}", (HttpContext context, long id, long commentId) =>
                Api.Authorized(context, user =>
                {
                    var comment = Of(store, "storevisits", id.ToString()).FirstOrDefault(x => x["id"]?.GetValue<long>() == commentId);
                    if (comment == null || comment["user"]?["id"]?.ToString() != user["id"]!.ToString())
                    {
                        return Api.Raw(new JsonObject { ["success"] = false });
                    }

                    store.Collection("comments").Remove(comment);
                    return Api.Raw(new JsonObject { ["success"] = true });
                }));
        }

        /// <summary>
        /// A distributed task's comments are posted to distributedtasks and read from teamtasks
        /// (CommentApiService): one kind for both.
        /// </summary>
        private static string Kind(string kind)
        {
            return kind == "distributedtasks" ? "teamtasks" : kind;
        }

        public static System.Collections.Generic.IEnumerable<JsonObject> Of(DataStore store, string kind, string entityId)
        {
            return store.Items("comments").Where(x => Kind(x["kind"]?.ToString()) == Kind(kind) && x["entityId"]?.ToString() == entityId).OrderBy(x => x["createdAt"]?.ToString());
        }

        /// <summary>
        /// Stores a comment as the app posts it ("comment" or "text", attachments, public flag).
        /// </summary>
        public static JsonObject Add(DataStore store, JsonObject user, string kind, string entityId, string secondaryId, JsonObject body)
        {
            return store.Add("comments", new JsonObject
            {
                ["kind"] = Kind(kind),
                ["entityId"] = entityId,
                ["secondaryId"] = secondaryId,
                ["user"] = TicketRoutes.UserRef(user),
                ["createdAt"] = DateTime.UtcNow.ToString("o"),
                ["text"] = (body["comment"] ?? body["text"])?.DeepClone(),
                ["isPublicComment"] = body["isPublicComment"]?.DeepClone() ?? true,
                ["sendToAllMembers"] = body["sendToAllMembers"]?.DeepClone() ?? false,
                ["attachments"] = Attachments(body["attachments"]),
                ["uniqueGuid"] = body["uniqueGuid"]?.DeepClone() ?? Guid.NewGuid().ToString()
            });
        }

        /// <summary>
        /// The app posts attachments as a list or as the JSON text of one ("[]" when none).
        /// </summary>
        private static JsonArray Attachments(JsonNode node)
        {
            if (node is JsonArray list)
            {
                return (JsonArray)list.DeepClone();
            }

            try
            {
                return JsonNode.Parse(node?.ToString() is { Length: > 0 } text ? text : "[]") as JsonArray ?? new JsonArray();
            }
            catch (System.Text.Json.JsonException)
            {
                return new JsonArray();
            }
        }

        public static JsonObject Dto(JsonObject comment)
        {
            return new JsonObject
            {
                ["id"] = comment["id"]!.DeepClone(),
                ["creator"] = comment["user"]?.DeepClone(),
                ["user"] = comment["user"]?.DeepClone(),
                ["createdAt"] = comment["createdAt"]?.DeepClone(),
                ["createdDate"] = comment["createdAt"]?.DeepClone(),
                ["text"] = comment["text"]?.DeepClone(),
                ["distributedTaskComment"] = comment["text"]?.DeepClone(),
                ["isPublicComment"] = comment["isPublicComment"]?.DeepClone(),
                ["sendToAllMembers"] = comment["sendToAllMembers"]?.DeepClone(),
                ["attachments"] = comment["attachments"]?.DeepClone() ?? new JsonArray(),
                ["field"] = comment["secondaryId"]?.DeepClone(),
                ["uniqueGuid"] = comment["uniqueGuid"]?.DeepClone()
            };
        }
    }
}
