/*
 * Covers the current user's account calls: profile, password check and change, photo download and
 * upload, settings, notifications, and the lists of locations, languages and time zones with their
 * matching update calls. Each method hands a request-building lambda to an inherited helper:
 * RunApiCall where a DTO type has a model counterpart, RunApiCallCustom where the raw DTO, stream
 * or wrapper is wanted, and RunApiCallHasResponse where only a boolean result is returned. Wrapped
 * responses are unwrapped here by copying ApiStateData and taking the inner field. The class
 * declares no fields of its own, so its calls do not depend on each other's order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using ZennoVex.Services.Api.Models;
using ZennoVex.Services.Api.Models.App;
using ZennoVex.Services.Api.Models.Common;
using ZennoVex.Services.Api.Models.MobileData;
using ZennoVex.Services.Api.Models.UserProfiles;
using ZennoVex.Services.Api.Networking;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Services.App.Models.Tasks;
using ZennoVex.Services.App.Models.UserProfile;

namespace ZennoVex.Services.Api.Services.UserProfiles
{
    class UserProfileApiService : ApiService, IUserProfileApiService
    {
        public async Task<ResponseMetaData<IList<PriorityDescription>>> GetPriorities()
        {
            // The {0} placeholder in the path is filled with the argument true.
            return await RunApiCall<IList<PriorityDescriptionDto>, IList<PriorityDescription>>(
                () => RestWebServiceExtensions.CreateGetRequest("api/defaults/priorities/{0}", true));
        }

        public async Task<ResponseMetaData<UserProfile>> GetCurrent()
        {
            return await RunApiCall<UserProfileDto, UserProfile>(
                () => RestWebServiceExtensions.CreatePostRequest("/api/users/current"));
        }

        public async Task<ResponseMetaData<bool>> PutNewPassword(string newPassword)
        {
            // The new password goes in a body DTO built by GetNewPasswordRequestModel; the caller
            // gets only a boolean result, not a body.
            return await RunApiCallHasResponse(() =>
                RestWebServiceExtensions.CreatePutRequest("api/users/changepassword")
                    .AddBody(GetNewPasswordRequestModel(newPassword)));
        }

        public async Task<ResponseMetaData<SuccessOperationDto>> CheckCurrentPassword(string currentPassword)
        {
            // Unlike PutNewPassword, the raw SuccessOperationDto is returned unmapped, so callers
            // read the check's outcome from it directly.
            return await RunApiCallCustom<SuccessOperationDto>(() =>
                RestWebServiceExtensions.CreatePostRequest("api/users/checkoldpassword")
                    .AddBody(GetOldPasswordRequestModel(currentPassword)));
        }

        public async Task<ResponseMetaData<Stream>> GetUserIconStream(string id)
        {
            // The photo comes back as a Stream taken as the response itself, with no DTO mapping.
            return await RunApiCallCustom<Stream>(
                () => RestWebServiceExtensions.CreateGetRequest("/api/users/{0}/photo", id));
        }

        public async Task<ResponseMetaData<string>> UploadUserIcon(byte[] fileArray)
        {
            var requestContent = new MultipartFormDataContent();
            var imageContent = new ByteArrayContent(fileArray);
            // The single image part is named "files" and given the current local time, formatted
            // by the current culture, as its file name.
            imageContent.Headers.ContentDisposition = new ContentDispositionHeaderValue("form-data")
            {
                FileName = DateTime.Now.ToString(),
                Name = "files",
            };
            // The part is always declared as JPEG whatever bytes are passed in.
            imageContent.Headers.ContentType = MediaTypeHeaderValue.Parse("image/jpeg");
            requestContent.Add(imageContent);
            // The query asks for a 70 by 70 size with makeCenter set; the reply is wrapped in
            // StringResponse, whose Data becomes the result, or null when there is no body.
            var response = await RunApiCallCustom<StringResponse>(() =>
                RestWebServiceExtensions.CreatePostRequest("api/users/uploadphoto?width={0}&height={1}&makeCenter={2}", 70, 70, true)
                    .AddBody(requestContent));

            return new ResponseMetaData<string>()
            {
                ApiStateData = response.ApiStateData,
                Response = response.Response?.Data
            };
        }

        public async Task<ResponseMetaData<UserSettings>> GetSettingsAsync()
        {
            return await RunApiCall<UserSettingsDto, UserSettings>(
                () => RestWebServiceExtensions.CreateGetRequest("api/mobiledata/settings"));
        }

        /// <summary>
        /// Marked with Obsolete, so callers are warned at build time; it returns the raw
        /// organisation settings DTO without mapping.
        /// </summary>
        [Obsolete]
        public async Task<ResponseMetaData<TempOrgSettingsDto>> GetTempOrgSettingsAsync()
        {
            return await RunApiCallCustom<TempOrgSettingsDto>(
                () => RestWebServiceExtensions.CreateGetRequest("searchapi/organization"));
        }

        public async Task<ResponseMetaData<IList<UserNotification>>> GetNotificationsAsync()
        {
            // Notifications arrive nested as Data.Notifications; a missing body or Data hands null
            // to the mapper, while ApiStateData is kept either way.
            var response = await RunApiCallCustom<UserNotificationsResponseDto>(
                () => RestWebServiceExtensions.CreateGetRequest("api/notifications/list"));

            return new ResponseMetaData<IList<UserNotification>>()
            {
                ApiStateData = response.ApiStateData,
                Response = Mapper.Map<IList<UserNotificationDto>, IList<UserNotification>>(response.Response
                    ?.Data?.Notifications)
            };
        }

        public async Task<ResponseMetaData<StartSettings>> GetStartSettingsAsync()
        {
            return await RunApiCall<StartSettingsDto, StartSettings>(
                () => RestWebServiceExtensions.CreateGetRequest("api/defaults"));
        }

        /// <summary>
        /// Wraps the plain password in the request DTO sent to the change-password endpoint.
        /// </summary>
        private NewPasswordForUserDto GetNewPasswordRequestModel(string newPassword)
        {
            return new NewPasswordForUserDto
            {
                NewPassword = newPassword
            };
        }

        private OldPasswordForUserDto GetOldPasswordRequestModel(string currentPassword)
        {
            return new OldPasswordForUserDto
            {
                OldPassword = currentPassword
            };
        }

        public async Task<ResponseMetaData<ForgotPasswordDto>> CheckForgotPasswordPossibility(string userName)
        {
            // Sent with only the user name in the body; the ForgotPasswordDto is returned
            // unmapped.
            return await RunApiCallCustom<ForgotPasswordDto>(()=>
                RestWebServiceExtensions.CreatePostRequest("/Account/ForgotPassword")
                    .AddBody(new ForgotPasswordRequest
                        { UserName = userName}));
        }

        public async Task<ResponseMetaData<IList<Location>>> GetUserLocations()
        {
            return await RunApiCall<IList<LocationDto>, IList<Location>>(
                () => RestWebServiceExtensions.CreateGetRequest("/api/users/current/locations"));
        }

        public async Task<ResponseMetaData<IList<Language>>> GetUserLanguages()
        {
            return await RunApiCall<IList<LanguageDto>, IList<Language>>(
                () => RestWebServiceExtensions.CreateGetRequest("/api/users/languages"));
        }

        public async Task<ResponseMetaData<IList<UserTimeZone>>> GetUserTimeZones()
        {
            return await RunApiCall<IList<UserTimeZoneDto>, IList<UserTimeZone>>(
                () => RestWebServiceExtensions.CreateGetRequest("/api/users/timezones"));
        }

        public async Task<ResponseMetaData<bool>> UpdateLocationForLoginUser(string id)
        {
            // Location and language changes pass the id in the query string of a POST, whereas the
            // time zone change below sends it in a PUT body.
            return await RunApiCallHasResponse(() =>
                RestWebServiceExtensions.CreatePostRequest("/api/users/loginlocation?id={0}", id));
        }

        public async Task<ResponseMetaData<bool>> UpdateLanguageForLoginUser(string id)
        {
            return await RunApiCallHasResponse(() =>
                RestWebServiceExtensions.CreatePostRequest("/api/users/changelanguage?id={0}",id));
        }

        public async Task<ResponseMetaData<bool>> UpdateTimezoneForLoginUser(string id)
        {
            return await RunApiCallHasResponse(() =>
                RestWebServiceExtensions.CreatePutRequest("/api/users/timezone")
                    .AddBody(new UserTimeZoneRequest{Id = id}));
        }
    }
}
