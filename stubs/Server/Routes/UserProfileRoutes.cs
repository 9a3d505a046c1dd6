// Stands in for the ZennoVex app's back-end server: the signed-in user (Services/Api/Services/UserProfiles).
using System;
using System.Linq;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace ZennoVex.Server.Routes
{
    public static class UserProfileRoutes
    {
        /// <summary>
        /// Fields of a seeded user that are the server's own and never sent.
        /// </summary>
        private static readonly string[] PrivateFields = { "password", "permissions", "roleIds", "additionalLocationIds", "loginLocationId", "languageId", "isBlocked", "supportGroupIds", "photoBase64" };

        public static void MapUserProfileRoutes(this WebApplication app, DataStore store)
        {
            // GetCurrent: BaseResponseDto<UserProfileDto>.
            app.MapPost("/api/users/current", (HttpContext context) =>
                Api.Authorized(context, user => Api.Data(Profile(store, user))));

            app.MapGet("/api/users/{id}/photo", (HttpContext context, long id) =>
                Api.Authorized(context, user =>
                {
                    var owner = store.FindUser(id);
                    var photo = owner?["photoBase64"]?.ToString();
                    return string.IsNullOrEmpty(photo) ? Results.NotFound() : Results.Bytes(Convert.FromBase64String(photo), "image/jpeg");
                }));

            app.MapPost("/api/users/uploadphoto", async (HttpContext context) =>
            {
                var form = context.Request.HasFormContentType ? await context.Request.ReadFormAsync() : null;
                var file = form?.Files.FirstOrDefault();
                byte[] bytes = null;
                if (file != null)
                {
                    using var memory = new System.IO.MemoryStream();
                    await file.CopyToAsync(memory);
                    bytes = memory.ToArray();
                }

                return Api.Authorized(context, user =>
                {
                    if (bytes == null)
                    {
                        return Results.BadRequest();
                    }

                    var fileName = $"{user["id"]}_{DateTime.UtcNow:yyyyMMddHHmmss}.jpg";
                    user["photoBase64"] = Convert.ToBase64String(bytes);
                    user["photo"] = fileName;
                    return Api.Data(fileName);
                });
            });

            app.MapPut("/api/users/changepassword", async (HttpContext context) =>
            {
                var body = await Api.ReadObject(context.Request);
                return Api.Authorized(context, user =>
                {
                    var newPassword = body["newPassword"]?.ToString();
                    if (string.IsNullOrEmpty(newPassword))
                    {
                        return Results.BadRequest();
                    }

                    user["password"] = newPassword;
                    user["isPasswordChanged"] = true;
                    return Api.Data(true);
                });
            });

            // CheckCurrentPassword: SuccessOperationDto raw.
            app.MapPost("/api/users/checkoldpassword", async (HttpContext context) =>
            {
                var body = await Api.ReadObject(context.Request);
                return Api.Authorized(context, user =>
                    Api.Raw(new JsonObject { ["success"] = user["password"]?.ToString() == body["oldPassword"]?.ToString() }));
            });

            app.MapGet("/api/users/current/locations", (HttpContext context) =>
                Api.Authorized(context, user => Api.Data(Api.Clone(UserLocations(store, user)))));

            app.MapGet("/api/users/languages", (HttpContext context) =>
                Api.Authorized(context, user => Api.Data(Api.Clone(store.Items("languages")))));

            app.MapGet("/api/users/timezones", (HttpContext context) =>
                Api.Authorized(context, user => Api.Data(Api.Clone(store.Items("timeZones")))));

            app.MapPost("/api/users/loginlocation", (HttpContext context) =>
                Api.Authorized(context, user =>
                {
                    var id = context.Request.Query["id"].ToString();
                    if (!UserLocations(store, user).Any(x => x["id"]?.ToString() == id))
                    {
                        return Results.NotFound();
                    }

                    user["loginLocationId"] = long.Parse(id);
                    return Api.Data(true);
                }));

            app.MapPost("/api/users/changelanguage", (HttpContext context) =>
                Api.Authorized(context, user =>
                {
                    var language = store.Find("languages", context.Request.Query["id"].ToString());
                    if (language == null)
                    {
                        return Results.NotFound();
                    }

                    user["languageId"] = language["id"]!.DeepClone();
                    return Api.Data(true);
                }));

            app.MapPut("/api/users/timezone", async (HttpContext context) =>
            {
                var body = await Api.ReadObject(context.Request);
                return Api.Authorized(context, user =>
                {
                    var timeZone = store.Find("timeZones", body["id"]?.ToString());
                    if (timeZone == null)
                    {
                        return Results.NotFound();
                    }

                    user["timeZoneId"] = timeZone["id"]!.DeepClone();
                    user["timeZoneStr"] = timeZone["displayName"]?.DeepClone();
                    return Api.Data(true);
                });
            });
        }

        /// <summary>
        /// The UserProfileDto of a seeded user: its own fields, with the locations, roles,
        /// language, time zone and organisation that its ids point at.
        /// </summary>
        public static JsonObject Profile(DataStore store, JsonObject user)
        {
            var profile = (JsonObject)user.DeepClone();
            foreach (var field in PrivateFields)
            {
                profile.Remove(field);
            }

            var primary = store.Find("locations", user["primaryLocationId"]?.ToString());
            var additional = Ids(user["additionalLocationIds"]).Select(id => store.Find("locations", id)).Where(x => x != null).ToList();
            var login = store.Find("locations", user["loginLocationId"]?.ToString()) ?? primary;
            var roles = Ids(user["roleIds"]).Select(id => store.Find("roles", id)).Where(x => x != null).ToList();
            var language = store.Find("languages", user["languageId"]?.ToString());
            var timeZone = store.Find("timeZones", user["timeZoneId"]?.ToString());
            var org = store.Organization;

            profile["organizationId"] = org["id"]?.DeepClone();
            profile["primaryLocation"] = primary?.DeepClone();
            profile["additionalLocations"] = Api.Clone(additional);
            profile["loginLocation"] = login?.DeepClone();
            profile["rolesList"] = Api.Clone(roles);
            profile["roles"] = string.Join(", ", roles.Select(x => x["name"]?.ToString()));
            profile["supportGroups"] = Api.Clone(Ids(user["supportGroupIds"]).Select(id => store.Find("supportGroups", id)).Where(x => x != null));
            profile["language"] = language?.DeepClone();
            profile["timeZone"] = timeZone?.DeepClone();
            if (timeZone != null)
            {
                profile["timeZoneStr"] = timeZone["displayName"]?.DeepClone();
            }

            var organization = (JsonObject)store.Object("organizationProfile").DeepClone();
            organization["id"] = org["id"]?.DeepClone();
            organization["primaryLanguage"] = store.Find("languages", org["primaryLanguageId"]?.ToString())?.DeepClone();
            profile["organization"] = organization;
            return profile;
        }

        /// <summary>
        /// The primary and additional locations of a user with every location under them.
        /// </summary>
        public static System.Collections.Generic.List<JsonObject> UserLocations(DataStore store, JsonObject user)
        {
            var roots = Ids(user["additionalLocationIds"]).Prepend(user["primaryLocationId"]?.ToString()).Where(x => x != null).ToHashSet();
            var result = store.Items("locations").Where(x => roots.Contains(x["id"]?.ToString())).ToList();
            for (var i = 0; i < result.Count; i++)
            {
                var parentId = result[i]["id"]?.ToString();
                result.AddRange(store.Items("locations").Where(x => x["parentId"]?.ToString() == parentId && !result.Contains(x)));
            }

            return result;
        }

        private static System.Collections.Generic.IEnumerable<string> Ids(JsonNode node)
        {
            return (node as JsonArray)?.Select(x => x?.ToString()).Where(x => x != null) ?? Enumerable.Empty<string>();
        }
    }
}
