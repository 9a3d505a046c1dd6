/*
 * Carries one API failure: a message, an ApiError category and an optional HTTP status. Equality
 * and hashing use only ApiError and Message, so two failures that differ only in StatusCode are
 * equal. IsServerError treats six categories as server-side.
 */
using System.Net;

namespace ZennoVex.Services.Api.Core
{
    public class ApiErrorInfo
    {
        public string Message { get; set; }
        public ApiError ApiError { get; set; }
        public HttpStatusCode? StatusCode { get; set; }

        public override bool Equals(object obj)
        {
            var info = obj as ApiErrorInfo;
            return info != null &&
                   ApiError == info.ApiError &&
                   Equals(Message, info.Message);
        }

        public override int GetHashCode()
        {
            // The message hash (0 when null) is multiplied by 397 and XORed with the enum value.
            // StatusCode is left out, matching Equals.
            return ((Message != null ? Message.GetHashCode() : 0) * 397) ^ (int)ApiError;
        }

        public bool IsServerError()
        {
            return ApiError == ApiError.TransportError ||
                   ApiError == ApiError.UnknownServerError ||
                   ApiError == ApiError.TokenExpiredError ||
                   ApiError == ApiError.BadRequest ||
                   ApiError == ApiError.ServiceUnavailable ||
                   ApiError == ApiError.NotFound;
        }
    }
}
