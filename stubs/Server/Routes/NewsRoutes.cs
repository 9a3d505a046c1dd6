// Stands in for the ZennoVex app's back-end server: news articles (Services/Api/Services/News).
using System;
using System.Globalization;
using System.Linq;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace ZennoVex.Server.Routes
{
    /// <summary>
    /// The seed's "articles" (type "news") searched as the app asks (text, keywords, category,
    /// month updated, creator; sorted and paged, with facet counts); views and comments are stored.
    /// </summary>
    public static class NewsRoutes
    {
        public static void MapNewsRoutes(this WebApplication app, DataStore store)
        {
            app.MapPost("/searchapi/kb/search", async (HttpContext context) =>
            {
                var request = await Api.ReadObject(context.Request);
                return Api.Authorized(context, user =>
                {
                    var types = ElasticSearch.Values(request["types"]).ToHashSet();
                    var rows = store.Items("articles")
                        .Where(x => types.Count == 0 || types.Contains(x["type"]?.ToString()))
                        .Select(x => Row(store, user, x))
                        .ToList();
                    foreach (var filter in (request["valueFilters"] as JsonArray ?? new JsonArray()).OfType<JsonObject>().Where(x => x["field"]?.ToString() == "dateUpdated"))
                    {
                        filter["field"] = "dateUpdatedMonth";
                    }

                    var matching = ElasticSearch.Filter(rows, request);
                    var creators = rows.GroupBy(x => x["creator.keyword"]?.ToString() ?? string.Empty).ToDictionary(x => x.Key, x => x.First()["creator"]?.ToString());
                    var kbases = rows.GroupBy(x => x["articleKbaseId"]?.ToString() ?? string.Empty).ToDictionary(x => x.Key, x => x.First()["articleKbaseName"]?.ToString());
                    var dateFacet = ElasticSearch.Facet("dateUpdatedMonth", "Updated", matching);
                    dateFacet["name"] = "dateUpdated";
                    return Api.Raw(new JsonObject
                    {
                        ["results"] = ElasticSearch.Page(matching, request),
                        ["facets"] = new JsonArray(
                            ElasticSearch.Facet("keywords.keyword", "Keywords", matching),
                            ElasticSearch.Facet("articleKbaseId", "Category", matching, kbases),
                            ElasticSearch.Facet("creator.keyword", "Owner", matching, creators),
                            dateFacet),
                        ["total"] = matching.Count
                    });
                });
            });

            app.MapPost("/api/newsarticles/{id:long}/views", (HttpContext context, long id) =>
                Api.Authorized(context, user =>
                {
                    var article = store.Find("articles", id.ToString());
                    if (article == null)
                    {
                        return Results.NotFound();
                    }

                    article["views"] = (article["views"]?.GetValue<int>() ?? 0) + 1;
                    var views = article["viewedBy"] as JsonObject ?? new JsonObject();
                    views[user["id"]!.ToString()] = DateTime.UtcNow.ToString("o");
                    article["viewedBy"] = views;
                    return Api.Data(Detail(store, user, article));
                }));

            app.MapGet("/api/newsarticles/{id:long}", (HttpContext context, long id) =>
                Api.Authorized(context, user =>
                {
                    var article = store.Find("articles", id.ToString());
                    return article == null ? Results.NotFound() : Api.Data(Detail(store, user, article));
                }));

        }

        public static JsonObject Row(DataStore store, JsonObject user, JsonObject article)
        {
            var creator = store.FindUser(article["creatorId"]?.GetValue<long>() ?? 0);
            var kbase = store.Find("knowledgeBases", article["kbaseId"]?.ToString());
            DateTime.TryParse(article["updatedAt"]?.ToString(), CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal, out var updated);
            return new JsonObject
            {
                ["objectId"] = article["id"]!.DeepClone(),
                ["title"] = article["title"]?.DeepClone(),
                ["articleType"] = article["type"]?.DeepClone(),
                ["articleKbaseId"] = article["kbaseId"]?.ToString(),
                ["articleKbaseName"] = kbase?["name"]?.DeepClone(),
                ["articleKbaseDescription"] = kbase?["description"]?.DeepClone(),
                ["articleTopicId"] = article["topicId"]?.ToString(),
                ["articleTopicName"] = store.Find("kbTopics", article["topicId"]?.ToString())?["name"]?.DeepClone(),
                ["documentExtension"] = article["documentExtension"]?.DeepClone(),
                ["dateCreated"] = article["createdAt"]?.DeepClone(),
                ["dateUpdated"] = article["updatedAt"]?.DeepClone(),
                ["dateUpdatedMonth"] = new DateTime(updated.Year, Math.Max(1, updated.Month), 1).ToString("yyyy-MM-01"),
                ["creator"] = creator?["fullName"]?.DeepClone(),
                ["creatorId"] = creator?["id"]?.DeepClone(),
                ["creator.keyword"] = creator?["fullName"]?.DeepClone(),
                ["keywords.keyword"] = article["keywords"]?.DeepClone(),
                ["articleViewsCount"] = article["views"]?.DeepClone() ?? 0,
                ["articleCommentsCount"] = store.Items("comments").Count(x => (x["kind"]?.ToString() == "articles" || x["kind"]?.ToString() == "newsarticles") && x["entityId"]?.ToString() == article["id"]!.ToString()),
                ["isRead"] = (article["viewedBy"] as JsonObject)?.ContainsKey(user["id"]!.ToString()) == true,
                ["descriptionHighlights"] = new JsonArray((article["sections"] as JsonArray)?.OfType<JsonObject>().Take(1).Select(x => (JsonNode)x["content"]?.ToString()).ToArray() ?? Array.Empty<JsonNode>())
            };
        }

        public static JsonObject Detail(DataStore store, JsonObject user, JsonObject article)
        {
            var creator = store.FindUser(article["creatorId"]?.GetValue<long>() ?? 0);
            var kbase = store.Find("knowledgeBases", article["kbaseId"]?.ToString());
            return new JsonObject
            {
                ["id"] = article["id"]!.DeepClone(),
                ["title"] = article["title"]?.DeepClone(),
                ["knowledgeBaseName"] = kbase?["name"]?.DeepClone(),
                ["uniqueGuid"] = article["uniqueGuid"]?.DeepClone(),
                ["allowComments"] = article["allowComments"]?.DeepClone() ?? true,
                ["kbaseAllowComments"] = kbase?["allowComments"]?.DeepClone() ?? true,
                ["commentsCount"] = store.Items("comments").Count(x => (x["kind"]?.ToString() == "articles" || x["kind"]?.ToString() == "newsarticles") && x["entityId"]?.ToString() == article["id"]!.ToString()),
                ["views"] = article["views"]?.DeepClone() ?? 0,
                ["sections"] = article["sections"]?.DeepClone() ?? new JsonArray(),
                ["createdAt"] = article["createdAt"]?.DeepClone(),
                ["updatedAt"] = article["updatedAt"]?.DeepClone(),
                ["currentUserLastViewAt"] = (article["viewedBy"] as JsonObject)?[user["id"]!.ToString()]?.DeepClone(),
                ["creator"] = creator == null ? null : new JsonObject { ["id"] = creator["id"]!.DeepClone(), ["name"] = creator["name"]?.DeepClone(), ["fullName"] = creator["fullName"]?.DeepClone() },
                ["primaryLanguageIsoCode"] = "en-US"
            };
        }
    }
}
