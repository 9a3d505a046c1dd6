/*
 * Exception that wraps an ApiErrorInfo, so a failure's category, message and status travel with
 * the throw.
 */
using System;

namespace ZennoVex.Services.Api.Core
{
    public class ApiLayerException : Exception
    {
        public ApiErrorInfo ApiErrorInfo { get; set; }

        public ApiLayerException(ApiErrorInfo apiErrorInfo)
        {
            ApiErrorInfo = apiErrorInfo;
        }
    }
}
