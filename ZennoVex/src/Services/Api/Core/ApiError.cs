namespace ZennoVex.Services.Api.Core
{
    /// <summary>
    /// Kinds of failed API calls. When the states of several services are merged the higher value
    /// wins, so the list runs from the mildest to the most severe.
    /// </summary>
    public enum ApiError
    {
        None,
        ApiCallCanceled,
        ManualCanceled,
        ClientError,
        UbdSpecific,
        ZalretraSpecific,
        TaskDeleted,
        TaskDistributionNotValid,
        NotFound,
        BadRequest,
        Forbidden,
        UnknownServerError,
        ServiceUnavailable,
        TransportError,
        InternetConnectionError,
        TokenExpiredError,
        ForegroundSessionExpired,
        BackgroundSessionExpired,
        UserBlocked,
        BlockedByIP,
        FatalError
    }
}
