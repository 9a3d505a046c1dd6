// Stands in for the ZennoVex app's back-end server: the response shapes and the signed-in user.
using System;
using System.Linq;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;

namespace ZennoVex.Server.Routes
{
    /// <summary>
    /// Most routes answer BaseResponseDto&lt;T&gt; = {"data": ..., "additional": ...}; the app's
    /// RunApiCallCustom routes take the DTO raw; Selnerio routes {"result": ...}.
    /// </summary>
    public static class Api
    {
        public static IResult Data(JsonNode data, JsonNode additional = null)
        {
            return Results.Json(new JsonObject { ["data"] = data?.DeepClone(), ["additional"] = additional?.DeepClone() });
        }

        public static IResult Raw(JsonNode body)
        {
            return Results.Json(body?.DeepClone());
        }

        public static IResult Selnerio(JsonNode result)
        {
            return Results.Json(new JsonObject { ["result"] = result?.DeepClone(), ["error"] = null });
        }

        /// <summary>
        /// The user of the request's bearer token, or null when it is missing, wrong or expired
        /// (the routes then answer 401, which the app meets with a token refresh).
        /// </summary>
        public static JsonObject User(HttpContext context)
        {
            var header = context.Request.Headers.Authorization.ToString();
            if (!header.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase))
            {
                return null;
            }

            var tokens = context.RequestServices.GetRequiredService<TokenIssuer>();
            var store = context.RequestServices.GetRequiredService<DataStore>();
            var userId = tokens.Validate(header.Substring("Bearer ".Length).Trim());
            if (userId == null)
            {
                return null;
            }

            lock (store.Lock)
            {
                return store.FindUser(userId.Value);
            }
        }

        /// <summary>
        /// Runs the handler for a signed-in user, else answers 401.
        /// </summary>
        public static IResult Authorized(HttpContext context, Func<JsonObject, IResult> handler)
        {
            var user = User(context);
            if (user == null)
            {
                return Results.Unauthorized();
            }

            var store = context.RequestServices.GetRequiredService<DataStore>();
            lock (store.Lock)
            {
                return handler(user);
            }
        }

        public static async Task<JsonObject> ReadObject(HttpRequest request)
        {
            if (request.ContentLength == 0)
            {
                return new JsonObject();
            }

            try
            {
                var node = await JsonNode.ParseAsync(request.Body);
                return node as JsonObject ?? new JsonObject();
            }
            catch (System.Text.Json.JsonException)
            {
                return new JsonObject();
            }
        }

        public static async Task<JsonNode> ReadNode(HttpRequest request)
        {
            try
            {
                return await JsonNode.ParseAsync(request.Body);
            }
            catch (System.Text.Json.JsonException)
            {
                return null;
            }
        }

        public static int QueryInt(HttpRequest request, string name, int fallback)
        {
            return int.TryParse(request.Query[name].ToString(), out var value) ? value : fallback;
        }

        public static bool QueryBool(HttpRequest request, string name, bool fallback)
        {
            return bool.TryParse(request.Query[name].ToString(), out var value) ? value : fallback;
        }

        /// <summary>
        /// skip/take paging as the request asks; take 0 or less means all.
        /// </summary>
        public static JsonArray Page(System.Collections.Generic.IEnumerable<JsonObject> items, int skip, int take)
        {
            var paged = items.Skip(Math.Max(0, skip));
            if (take > 0)
            {
                paged = paged.Take(take);
            }

            return new JsonArray(paged.Select(x => x.DeepClone()).ToArray());
        }

        public static JsonArray Clone(System.Collections.Generic.IEnumerable<JsonObject> items)
        {
            return new JsonArray(items.Select(x => x.DeepClone()).ToArray());
        }
    }
}
