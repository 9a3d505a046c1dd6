using System;
using System.Collections.Generic;
using System.IdentityModel.Tokens.Jwt;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;
using ZennoVex.Server;
using ZennoVex.Services.Api.Models.App;
using ZennoVex.Services.Api.Models.Multilingual;
using ZennoVex.Services.Api.Models.Permissions;
using ZennoVex.Services.App.Models.App;
using ZennoVex.Services.App.Services.Account;
using ZennoVex.Services.Utilities.Permissions;

namespace ZennoVex.Tests.Server
{
    public class ServerSignInTests : IClassFixture<ServerFixture>
    {
        private readonly ServerFixture _server;

        public ServerSignInTests(ServerFixture server)
        {
            _server = server;
        }

        [Fact]
        public async Task SeededUserSignsInThroughTheSignInChain()
        {
            var domain = JsonConvert.DeserializeObject<DomainInfoDto>(await PostJson("OrganizationApi/v2/MobileData/checkorganization", "{\"publicAppFlag\":true}"));
            Assert.Equal(AppSupportLevel.SUPPORTED, (AppSupportLevel)domain.AppSupportLevel);

            var loginInfo = JObject.Parse(await _server.Client.GetStringAsync($"api/mobiledata/logininfo?domain={_server.Domain}&userLogin=alice"))["data"].ToObject<AuthLoginInfoDto>();
            Assert.Equal(AuthTypes.Local, (AuthTypes)loginInfo.AuthType);

            var token = await _server.Client.PostAsync("/api/token?deviceId=device-1&onetime_token=", Form("alice", "Alice#2026"));
            Assert.Equal(HttpStatusCode.OK, token.StatusCode);
            var accessToken = (string)JObject.Parse(await token.Content.ReadAsStringAsync())["access_token"];

            // Read as WebService (expiry) and PermissionService (role claims) read it.
            Assert.True(new JwtSecurityToken(accessToken).ValidTo > DateTime.UtcNow);
            var payload = accessToken.Split('.')[1].Replace('-', '+').Replace('_', '/');
            var tokenModel = JsonConvert.DeserializeObject<TokenModel>(Encoding.UTF8.GetString(Convert.FromBase64String(payload.PadRight(payload.Length + (4 - payload.Length % 4) % 4, '='))));
            Assert.True((new UserRolePermission(tokenModel.Role).U & Permissions.UT900) > 0);

            var request = new HttpRequestMessage(HttpMethod.Post, "/api/users/current") { Content = new StringContent("{}", Encoding.UTF8, "application/json") };
            request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", accessToken);
            var profile = JObject.Parse(await (await _server.Client.SendAsync(request)).Content.ReadAsStringAsync())["data"];
            Assert.Equal("alice", (string)profile["userName"]);
            Assert.Equal("North Region", (string)profile["primaryLocation"]["name"]);
        }

        [Fact]
        public async Task WrongPasswordIsBadRequestAndUnknownUserIsNotFound()
        {
            // The app maps 400 to ApiError.BadRequest ("user name or password do not match") and
            // 404 to ApiError.NotFound ("user name not found").
            var wrongPassword = await _server.Client.PostAsync("/api/token?deviceId=device-1&onetime_token=", Form("alice", "not-her-password"));
            Assert.Equal(HttpStatusCode.BadRequest, wrongPassword.StatusCode);

            var unknownUser = await _server.Client.GetAsync($"api/mobiledata/logininfo?domain={_server.Domain}&userLogin=nobody");
            Assert.Equal(HttpStatusCode.NotFound, unknownUser.StatusCode);

            var noToken = await _server.Client.PostAsync("/api/users/current", new StringContent("{}", Encoding.UTF8, "application/json"));
            Assert.Equal(HttpStatusCode.Unauthorized, noToken.StatusCode);
        }

        [Fact]
        public async Task DictionaryComesForTheUsersLocale()
        {
            var resources = JsonConvert.DeserializeObject<TranslationResourcesDto>(await _server.Client.GetStringAsync("/api/resources/staticmobile?locale=de-DE"));

            var value = resources.DbStrings.SelectMany(x => x.Strings).Single(x => x.ResourceId == "MobileUsernameOrPasswordDoNotMatch").Value;
            Assert.Equal("Benutzername oder Passwort stimmen nicht.", value);
        }

        [Fact]
        public async Task CreatedQuickTaskShowsOnTheDashboardUntilCompleted()
        {
            var accessToken = await SignIn("alice", "Alice#2026");
            var created = JObject.Parse(await Send(HttpMethod.Post, "api/teamtasks", accessToken, "{\"title\":\"Clean the windows\",\"priority\":4,\"isAssignedToMyself\":true,\"selectedLocation\":111}"))["data"];
            var id = (string)created["id"];

            // Task view 1 of the seed: the user's open tasks.
            const string myOpenTasks = "{\"start\":0,\"limit\":50,\"valueFilters\":[{\"field\":\"taskViews\",\"values\":[\"1\"]}]}";
            var before = JObject.Parse(await Send(HttpMethod.Post, "searchapi/taskviews/mobiledashboard", accessToken, myOpenTasks));
            Assert.Contains(id, before["results"].Select(x => (string)x["objectId"]));

            await Send(HttpMethod.Put, $"api/teamtasks/{id}/complete", accessToken, "{}");

            var after = JObject.Parse(await Send(HttpMethod.Post, "searchapi/taskviews/mobiledashboard", accessToken, myOpenTasks));
            Assert.DoesNotContain(id, after["results"].Select(x => (string)x["objectId"]));
        }

        private async Task<string> SignIn(string userName, string password)
        {
            var token = await _server.Client.PostAsync("/api/token?deviceId=device-3&onetime_token=", Form(userName, password));
            return (string)JObject.Parse(await token.Content.ReadAsStringAsync())["access_token"];
        }

        private async Task<string> Send(HttpMethod method, string url, string accessToken, string json)
        {
            var request = new HttpRequestMessage(method, url);
            if (json != null)
            {
                request.Content = new StringContent(json, Encoding.UTF8, "application/json");
            }

            request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", accessToken);
            var response = await _server.Client.SendAsync(request);
            response.EnsureSuccessStatusCode();
            return await response.Content.ReadAsStringAsync();
        }

        private async Task<string> PostJson(string url, string json)
        {
            var response = await _server.Client.PostAsync(url, new StringContent(json, Encoding.UTF8, "application/json"));
            response.EnsureSuccessStatusCode();
            return await response.Content.ReadAsStringAsync();
        }

        private static FormUrlEncodedContent Form(string userName, string password)
        {
            return new FormUrlEncodedContent(new[]
            {
                new KeyValuePair<string, string>("username", userName),
                new KeyValuePair<string, string>("password", password),
                new KeyValuePair<string, string>("grant_type", "password")
            });
        }
    }
}
