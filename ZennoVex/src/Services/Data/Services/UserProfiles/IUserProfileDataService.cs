/*
 * Declares user profile storage on IDataService. It adds reads of the last active profile and of a
 * profile by user id, a delete by the given id, and a delete of impersonated users.
 */
using System.Threading.Tasks;
using ZennoVex.Services.App.Models.UserProfile;
using ZennoVex.Services.Data.Models.UserProfiles;

namespace ZennoVex.Services.Data.Services.UserProfiles
{
    public interface IUserProfileDataService : IDataService<UserProfile, UserProfileData>
    {
        Task<UserProfile> GetLastActiveUserProfile();

        Task<UserProfile> GetByUserId(string userId);

        Task DeleteByUserId(string userProfileId);

        Task DeleteImpersonatedUsers();
    }
}
