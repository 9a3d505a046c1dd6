// Stands in for the ZennoVex app's back-end server: the main page's dashboard, activity feed and tools (Services/Api/Services/Dashboards).
using System;
using System.Linq;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace ZennoVex.Server.Routes
{
    public static class DashboardRoutes
    {
        public static void MapDashboardRoutes(this WebApplication app, DataStore store)
        {
            // GetBoards: BaseResponseDto<IList<BoardDto>>, in sortOrder.
            app.MapGet("/api/mobiledashboard/list/activedashboards", (HttpContext context) =>
                Api.Authorized(context, user =>
                    Api.Data(Api.Clone(store.Items("dashboards").OrderBy(x => x["sortOrder"]?.GetValue<int>() ?? 0)))));

            // HasNewActivity: the count of the user's unread activity items.
            app.MapGet("/api/notifications/mobile/count", (HttpContext context) =>
                Api.Authorized(context, user =>
                    Api.Data(new JsonObject { ["newCount"] = Activity(store, user).Count(x => x["isRead"]?.GetValue<bool>() != true) })));

            // LoadActivityItems: the user's activity items, newest first.
            app.MapGet("/api/notifications/mobile/all", (HttpContext context) =>
                Api.Authorized(context, user =>
                    Api.Data(new JsonObject
                    {
                        ["notifications"] = Api.Clone(Activity(store, user).OrderByDescending(x => x["createdAt"]?.ToString())),
                        ["additional"] = null
                    })));

            // MarkAsReadActivity and MarkAllAsRead answer "ok".
            app.MapPut("/api/notifications/mobile/{id}/isread", (HttpContext context, string id) =>
                Api.Authorized(context, user =>
                {
                    var item = Activity(store, user).FirstOrDefault(x => x["id"]?.ToString() == id);
                    if (item == null)
                    {
                        return Results.NotFound();
                    }

                    item["isRead"] = true;
                    return Api.Data("ok");
                }));

            app.MapPut("/api/notifications/mobile/isreadall", (HttpContext context) =>
                Api.Authorized(context, user =>
                {
                    foreach (var item in Activity(store, user))
                    {
                        item["isRead"] = true;
                    }

                    return Api.Data("ok");
                }));

            // LoadTools: filtered by isactive, searchkeyword and categoryId, paged by skip/take,
            // with the active and disabled counts.
            app.MapGet("/api/orgtools/filteredlist", (HttpContext context) =>
                Api.Authorized(context, user =>
                {
                    var request = context.Request;
                    var isActive = Api.QueryBool(request, "isactive", true);
                    var keyword = request.Query["searchkeyword"].ToString();
                    var categoryId = request.Query["categoryId"].ToString();
                    var tools = store.Items("orgTools").ToList();
                    var filtered = tools
                        .Where(x => (x["isDisabled"]?.GetValue<bool>() == true) != isActive)
                        .Where(x => string.IsNullOrEmpty(keyword) || (x["name"]?.ToString() ?? string.Empty).Contains(keyword, StringComparison.OrdinalIgnoreCase))
                        .Where(x => string.IsNullOrEmpty(categoryId) || categoryId == "0" || x["category"]?["id"]?.ToString() == categoryId);
                    return Api.Data(new JsonObject
                    {
                        ["activeCount"] = tools.Count(x => x["isDisabled"]?.GetValue<bool>() != true),
                        ["disabledCount"] = tools.Count(x => x["isDisabled"]?.GetValue<bool>() == true),
                        ["orgTools"] = Api.Page(filtered, Api.QueryInt(request, "skip", 0), Api.QueryInt(request, "take", 0))
                    });
                }));

            app.MapGet("/api/orgtools/categories/list", (HttpContext context) =>
                Api.Authorized(context, user => Api.Data(Api.Clone(store.Items("orgToolCategories")))));
        }

        private static System.Collections.Generic.IEnumerable<JsonObject> Activity(DataStore store, JsonObject user)
        {
            var userId = user["id"]!.ToString();
            return store.Items("activityNotifications").Where(x => x["recipientId"]?.ToString() == userId);
        }
    }
}
