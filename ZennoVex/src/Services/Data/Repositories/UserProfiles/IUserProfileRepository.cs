/*
 * Declares a repository for UserProfileData with lookups by user name and for the last active
 * profile; having no access modifier, the interface is internal to its assembly.
 */
using System.Threading.Tasks;
using ZennoVex.Services.Data.Models.UserProfiles;

namespace ZennoVex.Services.Data.Repositories.UserProfiles
{
    interface IUserProfileRepository : IRepository<UserProfileData>
    {
        Task<UserProfileData> GetUserLoginInfoByUserName(string userName);
        Task<UserProfileData> GetLastActiveUserProfile();
    }
}
