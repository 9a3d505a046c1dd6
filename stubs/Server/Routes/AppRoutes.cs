// Stands in for the ZennoVex app's back-end server: settings, defaults and the multilingual dictionary.
using System;
using System.Linq;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace ZennoVex.Server.Routes
{
    public static class AppRoutes
    {
        public static void MapAppRoutes(this WebApplication app, DataStore store)
        {
            // GetSettingsAsync: BaseResponseDto<UserSettingsDto>.
            app.MapGet("/api/mobiledata/settings", (HttpContext context) =>
                Api.Authorized(context, user => Api.Data(store.Object("settings"))));

            // GetTempOrgSettingsAsync: TempOrgSettingsDto raw.
            app.MapGet("/searchapi/organization", (HttpContext context) =>
                Api.Authorized(context, user => Api.Raw(new JsonObject { ["raygun"] = store.Object("settings")["raygun"]?.DeepClone() ?? false })));

            // GetNotificationsAsync: {"data": {"notifications": [...], "layout": ...}}, the user's own.
            app.MapGet("/api/notifications/list", (HttpContext context) =>
                Api.Authorized(context, user =>
                {
                    var userId = user["id"]!.ToString();
                    var own = store.Items("userNotifications").Where(x => x["recipientId"]?.ToString() == userId);
                    return Api.Data(new JsonObject { ["notifications"] = Api.Clone(own), ["layout"] = null });
                }));

            // GetStartSettingsAsync: BaseResponseDto<StartSettingsDto>.
            app.MapGet("/api/defaults", (HttpContext context) =>
                Api.Authorized(context, user => Api.Data(store.Object("defaults"))));

            // GetPriorities: the path value is the app's "True" (active only) or "False".
            app.MapGet("/api/defaults/priorities/{activeOnly}", (HttpContext context, string activeOnly) =>
                Api.Authorized(context, user =>
                {
                    var onlyActive = bool.TryParse(activeOnly, out var flag) && flag;
                    return Api.Data(Api.Clone(store.Items("priorities").Where(x => !onlyActive || x["active"]?.GetValue<bool>() != false)));
                }));

            // GetTranslationResources: TranslationResourcesDto raw. The locale is matched exactly,
            // then by its language; a key that the locale lacks is served with its en-US value, and
            // a locale with no strings gets an empty list, so the app keeps its own strings.
            app.MapGet("/api/resources/staticmobile", (HttpRequest request) =>
            {
                var locale = request.Query["locale"].ToString();
                lock (store.Lock)
                {
                    var translations = store.Object("translations");
                    var key = TranslationLocale(translations, locale);
                    var strings = new JsonArray();
                    if (key != null && translations[key] is JsonObject values)
                    {
                        var id = 1;
                        var english = translations["en-US"] as JsonObject ?? new JsonObject();
                        foreach (var pair in values.Concat(english.Where(x => !values.ContainsKey(x.Key))))
                        {
                            strings.Add(new JsonObject
                            {
                                ["id"] = id++,
                                ["resourceId"] = pair.Key,
                                ["value"] = pair.Value?.DeepClone(),
                                ["localeId"] = key,
                                ["resourceSet"] = "mobile"
                            });
                        }
                    }

                    return Api.Raw(new JsonObject
                    {
                        ["languages"] = Api.Clone(store.Items("languages")),
                        ["dbStrings"] = new JsonArray(new JsonObject { ["strings"] = strings, ["database"] = "mobile" })
                    });
                }
            });

            // GetScoreCustomColoringConfig: BaseResponseDto<CustomColoringDto>.
            app.MapGet("/api/admin/settings/storevisit/customcoloring", (HttpContext context) =>
                Api.Authorized(context, user => Api.Data(store.Object("customColoring"))));

            // The app's log upload: stored.
            app.MapPut("/api/mobiledata/writelog", async (HttpContext context) =>
            {
                var body = await Api.ReadNode(context.Request);
                return Api.Authorized(context, user =>
                {
                    store.Add("logs", new JsonObject { ["userId"] = user["id"]!.DeepClone(), ["log"] = body?.DeepClone() });
                    return Api.Data(true);
                });
            });
        }

        /// <summary>
        /// The seed's text of a key in the user's language (the isoCode of the user's languageId,
        /// matched as GetTranslationResources matches a locale); a key that language lacks gives its
        /// en-US text, and a key that the seed has in neither gives null.
        /// </summary>
        public static string UserText(DataStore store, JsonObject user, string key)
        {
            lock (store.Lock)
            {
                var translations = store.Object("translations");
                var locale = store.Find("languages", user["languageId"]?.ToString())?["isoCode"]?.ToString() ?? string.Empty;
                var values = TranslationLocale(translations, locale) is string found ? translations[found] as JsonObject : null;
                return (values?[key] ?? (translations["en-US"] as JsonObject)?[key])?.ToString();
            }
        }

        /// <summary>
        /// The locale of the seed's translations for a locale: the same one, else the first of its language.
        /// </summary>
        private static string TranslationLocale(JsonObject translations, string locale)
        {
            return translations.Select(x => x.Key).FirstOrDefault(x => string.Equals(x, locale, StringComparison.OrdinalIgnoreCase))
                ?? translations.Select(x => x.Key).FirstOrDefault(x => locale.Length >= 2 && x.StartsWith(locale.Substring(0, 2), StringComparison.OrdinalIgnoreCase));
        }
    }
}
