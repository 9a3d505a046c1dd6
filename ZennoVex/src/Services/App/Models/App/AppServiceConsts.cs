/*
 * Holds the keys "login_url" and "logout_url" as compile-time string constants.
 */
namespace ZennoVex.Services.App.Models.App
{
    public class AppServiceConsts
    {
        public const string LoginUrl = "login_url";
        public const string LogoutUrl = "logout_url";
    }
}
