/*
 * Talks to the custom forms API. GetCustomFormTasks fetches templates and wraps each one in a
 * CustomFormTypeVm. Save converts a view model to a DTO, attaches a translation in the current
 * profile's language and posts it. Both methods resolve their services from the Splat locator on
 * every access. Any exception, including cancellation, is logged, passed to
 * TokenUtility.CheckApiException and turned into a null result.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ZennoVex.Modules.CustomFormsModule.Models;
using ZennoVex.Services.Api.Core.WebService;
using ZennoVex.Services.App.Services.UserProfiles;
using ZennoVex.Services.Api.Models;
using ZennoVex.Services.Api.Models.CustomForm;
using ZennoVex.Models.CustomForms;
using System.Collections.Generic;
using Splat;
using XFEnvironment = Xamarin.Forms.Device;

namespace ZennoVex.Modules.CustomFormsModule
{
    public class CustomFormsModule : ICustomFormsModule
    {
        IWebService _webService => Locator.Current.GetService<IWebService>();

        IUserProfileService _userProfileService => Locator.Current.GetService<IUserProfileService>();

        public async Task<IList<CustomFormTypeVm>> GetCustomFormTasks(CancellationToken cancellationToken = default)
        {
            try
            {
                var responseData = await _webService.ApiClient.GetAsync<BaseResponseDto<IList<CustomFormTemplateDto>>>("api/customforms/tasks", cancellationToken);

                // A missing response, response object or data list yields null, while an empty
                // data list yields an empty list, so callers can tell those two cases apart.
                if (responseData?.ResponseObject?.Data == null)
                    return null;

                IList<CustomFormTypeVm> result = new List<CustomFormTypeVm>();

                foreach (var item in responseData.ResponseObject.Data)
                {
                    result.Add(new CustomFormTypeVm(item));
                }

                return result;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.StackTrace);
                TokenUtility.CheckApiException(ex);

                return null;
            }
        }

        public async Task<CustomFormTypeVm> Save(CustomFormTypeVm customFormTypeVm, CancellationToken cancellationToken = default)
        {
            try
            {
                var customFormTemplate = customFormTypeVm.ConvertToDto();
                var customFormTranslation = new CustomFormTranslationDto();
                // The translation's CustomForm and Fields are written to directly, so both must
                // exist after construction; otherwise the exception lands in the catch and Save
                // returns null.
                customFormTranslation.CustomForm.Name = customFormTypeVm.Name;
                customFormTranslation.CustomForm.Description = customFormTypeVm.Description;

                // Adds one field translation per template field, in template order, each matched
                // back to its field by CustomGuid.
                foreach (var field in customFormTemplate.Fields)
                {
                    customFormTranslation.Fields.Add(new CustomFieldTranslation
                    {
                        Name = field.Name,
                        PreselectedText = field.PreselectedText,
                        CustomGuid = field.CustomGuid
                    });
                }

                // The translation is keyed by the ISO code of the current profile's language, so
                // the name, description and field texts are stored as that language's translation.
                customFormTemplate.Translation.Add(_userProfileService.Profile.Language.IsoCode, customFormTranslation);

                var responseData = await _webService.ApiClient.PostAsync<BaseResponseDto<CustomFormTemplateDto>>("api/customforms/save", customFormTemplate, cancellationToken);

                // The returned model is rebuilt from the server's response, not taken from the
                // instance that was passed in.
                if (responseData?.ResponseObject?.Data != null)
                    return new CustomFormTypeVm(responseData.ResponseObject.Data);

                return null;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.StackTrace);
                TokenUtility.CheckApiException(ex);

                return null;
            }
        }
    }
}
