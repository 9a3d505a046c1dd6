/*
 * Declares clearing all cookies and setting or reading the API token cookie, which is returned as
 * object.
 */
namespace ZennoVex.Providers.Cookie
{
    public interface ICookiesProvider
    {
        void ClearAllCookies();

        void SetApiTokenCookie();

        object GetApiTokenCookie();
        
    }
}
