/*
 * Base contract for the API service interfaces; its only member is CancelAll.
 */
namespace ZennoVex.Services.Api.Services
{
    public interface IApiService
    {
        void CancelAll();
    }
}
