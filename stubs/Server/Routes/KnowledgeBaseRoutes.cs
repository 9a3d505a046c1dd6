// Stands in for the ZennoVex app's back-end server: the knowledge base (Services/Api/Services/KnowledgeBase).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace ZennoVex.Server.Routes
{
    /// <summary>
    /// The seed's "knowledgeBases", "kbTopics" and "articles" of type "kbarticle" (or "document"):
    /// the bases with their article counts, articles by base, topic and text, the unread or updated
    /// ones for the dashboard, details, read state and comments.
    /// </summary>
    public static class KnowledgeBaseRoutes
    {
        public static void MapKnowledgeBaseRoutes(this WebApplication app, DataStore store)
        {
            app.MapGet("/searchapi/kb/mobile", (HttpContext context) =>
                Api.Authorized(context, user => Api.Raw(Home(store))));

            app.MapGet("/searchapi/search/kbhome", (HttpContext context) =>
                Api.Authorized(context, user => Api.Raw(Home(store))));

            // The dashboard's knowledge base board: articles of the given bases ("1|2") that the
            // user has not read since they were last updated.
            app.MapGet("/searchapi/kb/mobile/unreadandupdated", (HttpContext context) =>
                Api.Authorized(context, user =>
                {
                    var kbaseIds = context.Request.Query["kbaseid"].ToString().Split('|', StringSplitOptions.RemoveEmptyEntries).ToHashSet();
                    var rows = Articles(store, user, context.Request.Query["q"].ToString())
                        .Where(x => kbaseIds.Count == 0 || kbaseIds.Contains(x.Article["kbaseId"]?.ToString()))
                        .Where(x => IsUnreadOrUpdated(x.Article, user))
                        .Select(x => x.Row)
                        .ToList();
                    return Api.Raw(new JsonObject { ["results"] = Api.Clone(rows), ["facets"] = new JsonArray() });
                }));

            // searchapi/search?type=kbarticle with kbaseid, kbasetopicid, topicfacets and q.
            app.MapGet("/searchapi/search", (HttpContext context) =>
                Api.Authorized(context, user =>
                {
                    var query = context.Request.Query;
                    var kbaseId = query["kbaseid"].ToString();
                    var topicId = query["kbasetopicid"].ToString();
                    var rows = Articles(store, user, query["q"].ToString())
                        .Where(x => string.IsNullOrEmpty(kbaseId) || x.Article["kbaseId"]?.ToString() == kbaseId)
                        .Where(x => string.IsNullOrEmpty(topicId) || x.Article["topicId"]?.ToString() == topicId)
                        .Select(x => x.Row)
                        .ToList();
                    var facets = new JsonArray();
                    if (query["topicfacets"].ToString() == "1")
                    {
                        var names = store.Items("kbTopics").ToDictionary(x => x["id"]!.ToString(), x => x["name"]?.ToString());
                        facets.Add(ElasticSearch.Facet("articleTopicId", "Topics", rows, names));
                    }

                    return Api.Raw(new JsonObject { ["results"] = Api.Clone(rows), ["facets"] = facets });
                }));

            app.MapGet("/api/articles/{id:long}", (HttpContext context, long id) =>
                Api.Authorized(context, user =>
                {
                    var article = store.Find("articles", id.ToString());
                    return article == null ? Results.NotFound() : Api.Data(NewsRoutes.Detail(store, user, article));
                }));

            app.MapGet("/api/documents/{id:long}", (HttpContext context, long id) =>
                Api.Authorized(context, user =>
                {
                    var article = store.Items("articles").FirstOrDefault(x => x["id"]?.ToString() == id.ToString() && x["type"]?.ToString() == "document");
                    return article == null ? Results.NotFound() : Api.Data(NewsRoutes.Detail(store, user, article));
                }));

            app.MapPut("/api/articles/setreadstatus", (HttpContext context) =>
                Api.Authorized(context, user =>
                {
                    var article = store.Find("articles", context.Request.Query["id"].ToString());
                    if (article == null)
                    {
                        return Results.NotFound();
                    }

                    var views = article["viewedBy"] as JsonObject ?? new JsonObject();
                    views[user["id"]!.ToString()] = DateTime.UtcNow.ToString("o");
                    article["viewedBy"] = views;
                    return Api.Data(true);
                }));

        }

        private static JsonObject Home(DataStore store)
        {
            var bases = store.Items("knowledgeBases").OrderBy(x => x["sortOrder"]?.GetValue<int>() ?? 0).Select(kbase => (JsonNode)new JsonObject
            {
                ["articleKbaseId"] = kbase["id"]!.DeepClone(),
                ["articleKbaseName"] = kbase["name"]?.DeepClone(),
                ["articleKbaseDescription"] = kbase["description"]?.DeepClone(),
                ["articlesCount"] = store.Items("articles").Count(x => x["type"]?.ToString() != "news" && x["kbaseId"]?.ToString() == kbase["id"]!.ToString()),
                ["kbaseIcon"] = kbase["icon"]?.DeepClone(),
                ["kbaseSortOrder"] = kbase["sortOrder"]?.DeepClone(),
                ["kbaseType"] = kbase["type"]?.DeepClone() ?? 0
            });
            return new JsonObject { ["topKbases"] = new JsonArray(bases.ToArray()) };
        }

        private static IEnumerable<(JsonObject Article, JsonObject Row)> Articles(DataStore store, JsonObject user, string text)
        {
            return store.Items("articles")
                .Where(x => x["type"]?.ToString() != "news")
                .Where(x => string.IsNullOrWhiteSpace(text) || (x["title"]?.ToString() ?? string.Empty).Contains(text, StringComparison.OrdinalIgnoreCase))
                .OrderByDescending(x => x["updatedAt"]?.ToString())
                .Select(x => (x, NewsRoutes.Row(store, user, x)))
                .ToList();
        }

        private static bool IsUnreadOrUpdated(JsonObject article, JsonObject user)
        {
            var viewed = (article["viewedBy"] as JsonObject)?[user["id"]!.ToString()]?.ToString();
            return viewed == null || ElasticSearch.Compare(article["updatedAt"]?.ToString(), viewed) > 0;
        }
    }
}
