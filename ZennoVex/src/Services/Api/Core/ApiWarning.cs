namespace ZennoVex.Services.Api.Core
{
    /// <summary>
    /// A warning that a successful API call can carry.
    /// </summary>
    public enum ApiWarning
    {
        None,
        InternetConnectionLow
    }
}
