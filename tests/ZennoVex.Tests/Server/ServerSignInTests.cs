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
