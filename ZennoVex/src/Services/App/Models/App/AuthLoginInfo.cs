/*
 * Settable data holder pairing an AuthTypes value with login and logout URLs and an organization
 * name.
 */
namespace ZennoVex.Services.App.Models.App
{
    public class AuthLoginInfo
    {
        public AuthTypes AuthType { get; set; }
        public string LoginUrl { get; set; }
        public string LogoutUrl { get; set; }
        public string OrganizationName { get; set; }
    }
}
