/*
 * Checks how ApiService.GetServerError turns a failed response's HTTP status into an ApiErrorInfo,
 * calling it through a small subclass. A second test checks that adding request meta info puts the
 * expiration-date header on a ZennoVex request.
 */
using System.Net;
using ZennoVex.Services.Api.Core;
using ZennoVex.Services.Api.Models;
using ZennoVex.Services.Api.Networking;
using ZennoVex.Services.Api.Services;
using Xunit;

namespace ZennoVex.Tests.Api
{
    /// <summary>
    /// A failed call's HTTP status decides the ApiError the screens and the sign-in flow act on.
    /// </summary>
    public class ServerErrorMappingTests
    {
        /// <summary>
        /// Gives GetServerError a response that carries only a status and the message "failed",
        /// with null as its second argument, so the cases differ in their status alone.
        /// </summary>
        private class ProbeApiService : ApiService
        {
            public ApiErrorInfo Map(HttpStatusCode statusCode)
            {
                return GetServerError(new ResponseData<object> { StatusCode = statusCode, Message = "failed" }, null);
            }
        }

        /// <summary>
        /// The two gateway statuses map apart: BadGateway gives ServiceUnavailable, GatewayTimeout
        /// gives TransportError, and Conflict expects the general UnknownServerError.
        /// </summary>
        [Theory]
        [InlineData(HttpStatusCode.Unauthorized, ApiError.TokenExpiredError)]
        [InlineData(HttpStatusCode.ExpectationFailed, ApiError.UserBlocked)]
        [InlineData(HttpStatusCode.PreconditionFailed, ApiError.BlockedByIP)]
        [InlineData(HttpStatusCode.BadGateway, ApiError.ServiceUnavailable)]
        [InlineData(HttpStatusCode.GatewayTimeout, ApiError.TransportError)]
        [InlineData(HttpStatusCode.Conflict, ApiError.UnknownServerError)]
        public void StatusCodeMapsToApiError(HttpStatusCode statusCode, ApiError expected)
        {
            var error = new ProbeApiService().Map(statusCode);

            // Besides the mapped error, the result must carry the status and the message
            // unchanged.
            Assert.Equal(expected, error.ApiError);
            Assert.Equal(statusCode, error.StatusCode);
            Assert.Equal("failed", error.Message);
        }

        [Fact]
        public void MetaInfoSendsTheExpirationDateHeader()
        {
            // The ??= keeps a Version that an earlier test set and gives it "1.0" only when it is
            // still null.
            ZennoVex.Services.Api.Extensions.UserAgentRequestExtension.Version ??= "1.0";
            var request = new ZennoVexHttpRequestMessage(System.Net.Http.HttpMethod.Post, "https://127.0.0.1/api").AddMetaInfo(new RequestMetaInfo { RequestId = "1" });

            // Only the header's presence is checked, not its value.
            Assert.True(request.Headers.Contains("PE-Expiration-Date"));
        }
    }
}
