// Stands in for the ZennoVex app's back-end server: the sign-in chain (Services/Api/Services/Account).
using System;
using System.Linq;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace ZennoVex.Server.Routes
{
    public static class AccountRoutes
    {
        public static void MapAccountRoutes(this WebApplication app, DataStore store, TokenIssuer tokens)
        {
            // AccountApiService.GetServerName reads the text of the first <div>.
            app.MapGet("/servername.aspx", () =>
            {
                var name = store.Organization["serverName"]?.ToString() ?? "ZennoVex";
                return Results.Content($"<html><body>\n<div>{System.Net.WebUtility.HtmlEncode(name)}</div>\n</body></html>", "text/html");
            });

            // GetServerSupportDetail: BaseResponseDto<ServerSupportDto>.
            app.MapGet("/api/client/support", (HttpRequest request) =>
            {
                lock (store.Lock)
                {
                    var org = store.Organization;
                    return Api.Data(new JsonObject
                    {
                        ["supportLevel"] = 2,
                        ["supportLevelString"] = "Supported",
                        ["eolDate"] = null,
                        ["message"] = null,
                        ["webAppVersion"] = org["webAppVersion"]?.DeepClone(),
                        ["clientVersionNumber"] = request.Query["clientVersionNumber"].ToString()
                    });
                }
            });

            // GetDomainInfo: DomainInfoDto, raw.
            app.MapPost("/OrganizationApi/v2/MobileData/checkorganization", (HttpRequest request) =>
            {
                lock (store.Lock)
                {
                    var org = Organization(store, request);
                    return Api.Raw(new JsonObject
                    {
                        ["authType"] = org["authType"]?.DeepClone() ?? 0,
                        ["loginUrl"] = org["loginUrl"]?.DeepClone(),
                        ["logoutUrl"] = string.IsNullOrEmpty(org["logoutUrl"]?.ToString()) ? "" : Site(request) + org["logoutUrl"],
                        ["organizationName"] = org["name"]?.DeepClone(),
                        ["hasSAMLProviders"] = org["hasSAMLProviders"]?.DeepClone() ?? false,
                        ["sendUserNameToIdP"] = org["sendUserNameToIdP"]?.DeepClone() ?? false,
                        ["appSupportLevel"] = org["appSupportLevel"]?.DeepClone() ?? 0,
                        ["resetPasswordEnabled"] = org["resetPasswordEnabled"]?.DeepClone() ?? true
                    });
                }
            });

            // GetAuthParam: BaseResponseDto<AuthLoginInfoDto>; an unknown user is 404, which the
            // app shows as "user name not found".
            app.MapGet("/api/mobiledata/logininfo", (HttpRequest request) =>
            {
                lock (store.Lock)
                {
                    var user = store.FindUser(request.Query["userLogin"].ToString());
                    if (user == null)
                    {
                        return Results.NotFound();
                    }

                    // A SAML user (authType 3) is sent to the identity provider with the user's name.
                    var org = Organization(store, request);
                    var authType = user["authType"]?.GetValue<int>() ?? org["authType"]?.GetValue<int>() ?? 0;
                    var idpUrl = org["idpUrl"]?.ToString();
                    return Api.Data(new JsonObject
                    {
                        ["authType"] = authType,
                        ["loginUrl"] = authType == 3 && !string.IsNullOrEmpty(idpUrl)
                            ? $"{Site(request)}{idpUrl}?user={Uri.EscapeDataString(user["userName"]!.ToString())}"
                            : org["loginUrl"]?.DeepClone(),
                        ["logoutUrl"] = string.IsNullOrEmpty(org["logoutUrl"]?.ToString()) ? "" : Site(request) + org["logoutUrl"],
                        ["organizationName"] = org["name"]?.DeepClone()
                    });
                }
            });

            // Authentication, RefreshToken and Impersonate: a form post, answered with TokenDto raw.
            // A wrong password or unknown user is 400 (the app: "user name or password do not
            // match"); a blocked user is 417 (the app: "user blocked").
            app.MapPost("/api/token", async (HttpRequest request) =>
            {
                var form = request.HasFormContentType ? await request.ReadFormAsync() : null;
                var grantType = form?["grant_type"].ToString();
                var deviceId = request.Query["deviceId"].ToString();
                var oneTimeToken = request.Query["onetime_token"].ToString();

                lock (store.Lock)
                {
                    JsonObject user = null;
                    if (grantType == "password")
                    {
                        var candidate = store.FindUser(form["username"].ToString());
                        if (!string.IsNullOrEmpty(oneTimeToken))
                        {
                            var impersonated = tokens.RedeemOneTimeToken(oneTimeToken);
                            if (candidate != null && impersonated == candidate["id"]!.GetValue<long>())
                            {
                                user = candidate;
                            }
                        }
                        else if (candidate != null && candidate["password"]?.GetValue<string>() == form["password"].ToString())
                        {
                            user = candidate;
                        }
                    }
                    else if (grantType == "refresh_token")
                    {
                        var userId = tokens.Redeem(form["refresh_token"].ToString());
                        user = userId == null ? null : store.FindUser(userId.Value);
                    }

                    if (user == null)
                    {
                        return Results.Json(new JsonObject { ["error"] = "invalid_grant", ["error_description"] = "The user name or password is incorrect." }, statusCode: StatusCodes.Status400BadRequest);
                    }

                    if (user["isBlocked"]?.GetValue<bool>() == true)
                    {
                        return Results.Json(new JsonObject { ["error"] = "user_blocked" }, statusCode: StatusCodes.Status417ExpectationFailed);
                    }

                    return Api.Raw(tokens.Issue(user, deviceId));
                }
            });

            app.MapPost("/api/users/binddevice", async (HttpContext context) =>
            {
                var body = await Api.ReadObject(context.Request);
                return Api.Authorized(context, user =>
                    tokens.Bind(body["refreshToken"]?.ToString(), body["deviceId"]?.ToString())
                        ? Api.Data(true)
                        : Results.BadRequest());
            });

            // GetOneTimeToken: OneTimeLoginDto raw.
            app.MapPost("/api/users/{id}/onetimelogintoken", (HttpContext context, long id) =>
                Api.Authorized(context, user =>
                    store.FindUser(id) == null
                        ? Results.NotFound()
                        : Api.Raw(new JsonObject { ["token"] = tokens.CreateOneTimeToken(id) })));

            app.MapPost("/api/users/{id}/endimpersonation/{token}", (HttpContext context, long id, string token) =>
                Api.Authorized(context, user => Api.Data(true)));

            // CheckForgotPasswordPossibility: ForgotPasswordDto raw.
            app.MapPost("/Account/ForgotPassword", async (HttpContext context) =>
            {
                var body = await Api.ReadObject(context.Request);
                lock (store.Lock)
                {
                    // The app's prompt asks for the e-mail address and sends it as userName.
                    var typed = body["userName"]?.ToString() ?? string.Empty;
                    var user = store.FindUser(typed) ?? store.Items("users").FirstOrDefault(x => string.Equals(x["email"]?.ToString(), typed, StringComparison.OrdinalIgnoreCase));
                    return Api.Raw(new JsonObject
                    {
                        ["Message"] = user == null ? "User not found." : "A link to reset the password has been sent.",
                        ["error"] = user == null,
                        ["isUserAuthenticatedViaActiveDirectory"] = user?["authType"]?.GetValue<int>() == 1,
                        ["isUserAuthenticatedViaGoogleSignIn"] = user?["authType"]?.GetValue<int>() == 2
                    });
                }
            });

            MapIdentityProviderRoutes(app, store, tokens);
            MapPushRoutes(app, store);
        }

        /// <summary>
        /// The organisation that the app's domain names: the seed's samlOrganization over the
        /// organisation when the request's host is its host, else the organisation.
        /// </summary>
        private static JsonObject Organization(DataStore store, HttpRequest request)
        {
            var saml = store.Object("samlOrganization");
            if (!string.Equals(saml["host"]?.ToString(), request.Host.Host, StringComparison.OrdinalIgnoreCase))
            {
                return store.Organization;
            }

            var org = (JsonObject)store.Organization.DeepClone();
            DataStore.Merge(org, saml);
            return org;
        }

        private static string Site(HttpRequest request)
        {
            return $"{request.Scheme}://{request.Host}";
        }

        /// <summary>
        /// The identity provider's pages that the app's web view loads: sign-in (the user named in
        /// the address is signed in and the tokens are set as cookies, then it goes on to a page of
        /// its own) and sign-out (the cookies are cleared).
        /// </summary>
        private static void MapIdentityProviderRoutes(WebApplication app, DataStore store, TokenIssuer tokens)
        {
            app.MapGet("/idp/login", (HttpContext context) =>
            {
                var userName = context.Request.Query["user"].ToString();
                lock (store.Lock)
                {
                    var user = store.FindUser(userName);
                    if (user == null || user["isBlocked"]?.GetValue<bool>() == true)
                    {
                        return Page("Sign in", $"<p>No account {System.Net.WebUtility.HtmlEncode(userName)} here.</p><form method=\"get\"><input name=\"user\"/><button>Sign in</button></form>");
                    }

                    var token = tokens.Issue(user, context.Request.Query["deviceId"].ToString());
                    context.Response.Cookies.Append("api_token", token["access_token"]!.ToString(), new CookieOptions { Path = "/", Secure = true });
                    context.Response.Cookies.Append("api_refresh_token", token["refresh_token"]!.ToString(), new CookieOptions { Path = "/", Secure = true });
                    return Results.Redirect("/idp/signedin");
                }
            });

            app.MapGet("/idp/signedin", () => Page("Signed in", "<p>You are signed in.</p>"));

            app.MapGet("/idp/logoff", (HttpContext context) =>
            {
                context.Response.Cookies.Delete("api_token", new CookieOptions { Path = "/" });
                context.Response.Cookies.Delete("api_refresh_token", new CookieOptions { Path = "/" });
                return Page("Signed out", "<p>You are signed out.</p>");
            });
        }

        private static IResult Page(string title, string body)
        {
            return Results.Content($"<html><head><title>{title}</title></head><body>{body}</body></html>", "text/html");
        }

        /// <summary>
        /// Push registration and the primary location for notifications, stored per user.
        /// </summary>
        private static void MapPushRoutes(WebApplication app, DataStore store)
        {
            app.MapPost("/api/pushnotification/registration", async (HttpContext context) =>
            {
                var body = await Api.ReadObject(context.Request);
                return Api.Authorized(context, user =>
                {
                    var token = body["registrationToken"]?.ToString();
                    var existing = store.Items("pushRegistrations").FirstOrDefault(x => x["registrationToken"]?.ToString() == token);
                    if (existing == null)
                    {
                        existing = store.Add("pushRegistrations", new JsonObject { ["registrationToken"] = token });
                    }

                    existing["providerType"] = body["providerType"]?.DeepClone();
                    existing["userId"] = user["id"]!.DeepClone();
                    return Api.Data(true);
                });
            });

            app.MapPut("/api/pushnotification/registration/delete", async (HttpContext context) =>
            {
                var body = await Api.ReadObject(context.Request);
                return Api.Authorized(context, user =>
                {
                    var token = body["registrationToken"]?.ToString();
                    var registrations = store.Collection("pushRegistrations");
                    foreach (var item in registrations.OfType<JsonObject>().Where(x => x["registrationToken"]?.ToString() == token).ToList())
                    {
                        registrations.Remove(item);
                    }

                    return Api.Data(true);
                });
            });

            app.MapPost("/api/pushnotification/locregistration/add", async (HttpContext context) =>
            {
                var body = await Api.ReadObject(context.Request);
                return Api.Authorized(context, user =>
                {
                    var registration = SetPrimaryLocation(store, user, body);
                    var location = store.Find("locations", body["locationId"]?.ToString());
                    return Api.Data(new JsonObject
                    {
                        ["otherLocation"] = location == null,
                        ["id"] = registration["id"]!.ToString(),
                        ["location"] = location?.DeepClone()
                    });
                });
            });

            app.MapPost("/api/pushnotification/locregistration/change", async (HttpContext context) =>
            {
                var body = await Api.ReadObject(context.Request);
                return Api.Authorized(context, user =>
                    Api.Raw(new JsonObject { ["id"] = SetPrimaryLocation(store, user, body)["id"]!.ToString() }));
            });

            app.MapPut("/api/pushnotification/locregistration/delete", async (HttpContext context) =>
            {
                var body = await Api.ReadObject(context.Request);
                return Api.Authorized(context, user =>
                {
                    var registrations = store.Collection("pushLocationRegistrations");
                    var found = registrations.OfType<JsonObject>().FirstOrDefault(x =>
                        x["registrationToken"]?.ToString() == body["registrationToken"]?.ToString() &&
                        x["locationId"]?.ToString() == body["locationId"]?.ToString());
                    if (found == null)
                    {
                        return Results.NotFound();
                    }

                    registrations.Remove(found);
                    return Api.Raw(new JsonObject { ["id"] = found["id"]!.ToString() });
                });
            });
        }

        private static JsonObject SetPrimaryLocation(DataStore store, JsonObject user, JsonObject body)
        {
            var token = body["registrationToken"]?.ToString();
            var registration = store.Items("pushLocationRegistrations").FirstOrDefault(x => x["registrationToken"]?.ToString() == token);
            if (registration == null)
            {
                registration = store.Add("pushLocationRegistrations", new JsonObject { ["registrationToken"] = token });
            }

            registration["providerType"] = body["providerType"]?.DeepClone();
            registration["locationId"] = body["locationId"]?.DeepClone();
            registration["userId"] = user["id"]!.DeepClone();
            return registration;
        }
    }
}
