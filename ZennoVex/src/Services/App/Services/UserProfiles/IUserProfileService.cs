/*
 * Declares the user profile operations: local user storage, loading the signed-in user and
 * checking passwords. It also covers user icons, session handling, and location, language and time
 * zone lookups and updates.
 */
namespace ZennoVex.Services.App.Services.UserProfiles
{
    using ZennoVex.Services.Api.Models.App;
    using ZennoVex.Services.App.Models.Common;
    using ZennoVex.Services.App.Models.UserProfile;
    using ZennoVex.Services.App.Subscriptions;
    using System.Collections.Generic;
    using System.Threading.Tasks;

    public interface IUserProfileService : INetworkingService, IApiStateHolder, ISender<OnApiStateChangedDelegate>, ISynchronizationService, ISender<IDataChangeListener>
    {
        /// <summary>
        /// Profile and Settings are synchronous properties, while most other members here return
        /// tasks.
        /// </summary>
        UserProfile Profile { get; }

        AppSettings Settings { get; }

        Task<IList<UserProfile>> GetAll();

        Task Delete(UserProfile user);

        Task Insert(UserProfile user);

        /// <summary>
        /// LoadUser reports its outcome as a bool, while ReloadUser and Init return a plain Task.
        /// </summary>
        Task<bool> LoadUser();

        Task ReloadUser();

        Task Init();

        Task DeleteImpersonatedUsers();

        Task<bool> CheckCurrentPassword(string currentPassword);

        Task<bool> SetupNewPassword(string newPassword);

        /// <summary>
        /// Icons are read back as a Stream by id, but uploaded as a whole byte array that yields a
        /// string result.
        /// </summary>
        Task<System.IO.Stream> LoadUserIcon(string id);

        Task<string> UploadUserIcon(byte[] fileArray);

        Language GetLanguage(string id);

        /// <summary>
        /// StartHandleSession and StopHandleSession form a pair of synchronous calls with no return
        /// value.
        /// </summary>
        void StartHandleSession();

        void StopHandleSession();

        /// <summary>
        /// Called with no arguments, this runs with isForegroundSessionChecking true and
        /// ignoreHandling false.
        /// </summary>
        bool IsSessionExpired(bool isForegroundSessionChecking = true, bool ignoreHandling = false);

        Task<ForgotPasswordDto> CheckForgotPasswordPossibility(string userName);

        Task<IList<Location>> GetUserLocations();

        Task<IList<Language>> GetUserLanguages();

        Task<IList<UserTimeZone>> GetUserTimeZones();

        /// <summary>
        /// Each update takes a single id and reports its outcome as a bool.
        /// </summary>
        Task<bool> UpdateLocationForLoginUser(string id);

        Task<bool> UpdateLanguageForLoginUser(string id);

        Task<bool> UpdateTimezoneForLoginUser(string id);

        bool IsQTShouldBeAssignedToRole();

        string GetUserIsoCode();

        string GetDefaultUserIsoCode();

        Task ShowSingleAlertForUser(string optionName, string message, string title);
    }
}
