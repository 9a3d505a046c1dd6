/*
 * A login screen for a shared device with a user name and password. HandleClose shows a
 * confirmation dialog only when a user name has been entered. SaveNewLoginInfo hands off to the
 * inherited UserLogin. ForgotPassword prompts for an email, asks UserProfileService whether a
 * reset can start, and on success closes this screen through NavigationService.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using ZennoVex.Helpers;
using ZennoVex.Resources;
using ZennoVex.ViewModels.Login.SharedDeviceAuth;

namespace ZennoVex.ViewModels.Login.SharedLoginLocal
{
    public class SharedLoginLocalViewModel : SharedDeviceAuthViewModel
    {
        /// <summary>
        /// Each read of these properties builds a new LockedCommand, because the expression body
        /// has no cached backing field.
        /// </summary>
        public ICommand SaveNewLoginInfoCommand => new LockedCommand(SaveNewLoginInfo);
        public ICommand ForgotPasswordCommand => new LockedCommand(ForgotPassword);

        public override async Task<bool> HandleClose()
        {
            // An empty user name returns false with no dialog. Otherwise the result is true only
            // when the user answers Cancel, since ConfirmAsync gives true for OK.
            return !string.IsNullOrEmpty(UserNameValue) && !await UserDialogs.Instance.ConfirmAsync(AppStrings.YouHaventFinishedLoggingIn, AppStrings.AreYouSure, AppStrings.OK, AppStrings.Cancel);
        }

        private async Task SaveNewLoginInfo()
        {
            await UserLogin();
        }

        private async Task ForgotPassword()
        {
            var promptResult = await Acr.UserDialogs.UserDialogs.Instance.PromptAsync(AppStrings.EnterYourEmailAdressToRestorePassword, AppStrings.ForgotYourPassword,
                AppStrings.Ok, AppStrings.Cancel, AppStrings.Email, Acr.UserDialogs.InputType.Email);
            if (promptResult.Ok)
            {
                string input = promptResult.Value;
                // A blank or whitespace-only email shows an alert and stops before any service
                // call.
                if (String.IsNullOrWhiteSpace(input))
                {
                    await Acr.UserDialogs.UserDialogs.Instance.AlertAsync(AppStrings.ResetPasswordAlert, AppStrings.Sorry,
                         AppStrings.OK);
                    return;
                }

                var forgotPasswordDto = await UserProfileService.CheckForgotPasswordPossibility(input);
                // A null result shows nothing, and the screen stays open.
                if (forgotPasswordDto != null)
                {
                    IsBusy = false;
                    // On success the screen closes after the instructions alert. On error the
                    // server's message is shown and the screen stays open.
                    if (!forgotPasswordDto.Error)
                    {
                        await Acr.UserDialogs.UserDialogs.Instance.AlertAsync(AppStrings.ResetPasswordInstructionsSent,
                            AppStrings.ResetPassword, AppStrings.Ok);
                        await NavigationService.CloseAsync(this, true);
                    }
                    else
                    {
                        await Acr.UserDialogs.UserDialogs.Instance.AlertAsync(forgotPasswordDto.Message,
                            AppStrings.Error, AppStrings.Ok);
                    }
                }
            }
        }
    }
}
