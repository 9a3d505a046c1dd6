/*
 * States of a request; Pending is 0 and so is the default value.
 */
namespace ZennoVex.Services.Api.Networking
{
    public enum RequestStatus
    {
        Pending,
        Requesting,
        Error,
        Done
    }
}
