/*
 * Declares the asynchronous operations for the signed-in user's profile and settings. They cover
 * reading settings, notifications and the current profile, and changing the password, icon,
 * location, language and time zone. Password recovery and current-password checks go through it as
 * well. Each member returns ResponseMetaData around its payload.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using ZennoVex.Services.Api.Models;
using ZennoVex.Services.Api.Models.App;
using ZennoVex.Services.Api.Models.Common;
using ZennoVex.Services.Api.Models.MobileData;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Services.App.Models.Tasks;
using ZennoVex.Services.App.Models.UserProfile;

namespace ZennoVex.Services.Api.Services.UserProfiles
{
	public interface IUserProfileApiService : IApiService
	{
		Task<ResponseMetaData<IList<PriorityDescription>>> GetPriorities();

		Task<ResponseMetaData<UserSettings>> GetSettingsAsync();

		Task<ResponseMetaData<StartSettings>> GetStartSettingsAsync();

		/// <summary>
		/// Marked Obsolete, so any caller of this member gets a compiler warning.
		/// </summary>
		[System.Obsolete]
		Task<ResponseMetaData<TempOrgSettingsDto>> GetTempOrgSettingsAsync();

		Task<ResponseMetaData<IList<UserNotification>>> GetNotificationsAsync();

		Task<ResponseMetaData<UserProfile>> GetCurrent();

		Task<ResponseMetaData<bool>> PutNewPassword(string newPassword);

		/// <summary>
		/// The icon is returned as a Stream, while UploadUserIcon below takes the raw bytes as an
		/// array.
		/// </summary>
		Task<ResponseMetaData<Stream>> GetUserIconStream(string id);

		Task<ResponseMetaData<string>> UploadUserIcon(byte[] fileArray);

		Task<ResponseMetaData<ForgotPasswordDto>> CheckForgotPasswordPossibility(string userName);

		Task<ResponseMetaData<IList<Location>>> GetUserLocations();

		Task<ResponseMetaData<IList<Language>>> GetUserLanguages();

		Task<ResponseMetaData<IList<UserTimeZone>>> GetUserTimeZones();

		Task<ResponseMetaData<bool>> UpdateLocationForLoginUser(string id);

		Task<ResponseMetaData<bool>> UpdateLanguageForLoginUser(string id);

		Task<ResponseMetaData<bool>> UpdateTimezoneForLoginUser(string id);

		Task<ResponseMetaData<SuccessOperationDto>> CheckCurrentPassword(string currentPassword);
	}
}
