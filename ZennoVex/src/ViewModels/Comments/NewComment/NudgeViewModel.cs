/*
 * Reuses the comment screen to send a nudge message to a corporate task's receivers. Initialize
 * takes the task id from navigation data, hides every option and makes the text required. Save
 * sends the text through ICorporateTaskService.NudgeReceivers instead of creating a comment.
 */
using System;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Splat;
using ZennoVex.Helpers;
using ZennoVex.Providers;
using ZennoVex.Resources;
using ZennoVex.Services.App.Services.Tasks;
using Xamarin.Essentials;
using ToastNotifier = ZennoVex.Providers.ToastNotifier;

namespace ZennoVex.ViewModels.Comments.NewComment
{
    public class NudgeViewModel : NewCommentViewModel
    {
        private ICorporateTaskService CorporateTaskService => Locator.Current.GetService<ICorporateTaskService>();
        public override string CommentHint
        {
            get { return AppStrings.NudgeCommentHint; }

        }
        /// <summary>
        /// base.Initialize is not called. navigationData is expected to be the task id as a string,
        /// and any other value leaves Id null.
        /// </summary>
        public override void Initialize(object navigationData = null)
        {
            Id = navigationData as string;
            BarTitle = AppStrings.NudgeReceivers;

            IsNotifyAvailible = false;
            IsNotify = false;
            IsGalleryAvailible = false;
            IsPostPrivateAvailible = false;
            IsEmailAvailable = false;
            // With the gallery off there are no photos, so IsSaveBtnAvailable needs non-empty
            // CommentText.
            IsCommentOptional = false;
        }

        public override async Task Save()
        {
            #region POST TO SERVER

            // No per-image loading check is needed because nothing can be uploaded here.
            if (IsBusy || IsLoading)
            {
                return;
            }

            if (!IsSaveBtnAvailable())
            {
                UserDialogs.Instance.Alert(AppStrings.RequiredErrorNudge, AppStrings.RequiredFields);
                return;
            }

            if (Connectivity.NetworkAccess != NetworkAccess.Internet)
            {
                ErrorService.BadConnectionErrorAlert();
                return;
            }

            try
            {
                IsLoading = true;
                // A false result shows an API error toast and keeps the page open; true closes it
                // without returning data.
                if (await CorporateTaskService.NudgeReceivers(Id, CommentText))
                {
                    await NavigationService.CloseAsync(this, true);
                }
                else
                {
                    StringHelper.ToToast(AppStrings.ThereWasIssueWithApi, ToastNotifier.ToastType.Error);
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.StackTrace);
            }
            finally
            {
                IsLoading = false;
            }

            #endregion
        }

        public NudgeViewModel()
        {
        }
    }
}
