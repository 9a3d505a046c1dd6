/*
 * Shows an awaited Acr.UserDialogs alert with the MIFailedMessageExt text, Error title and OK
 * button.
 */
using System.Threading.Tasks;
using Acr.UserDialogs;
using ZennoVex.Resources;

namespace ZennoVex.Helpers
{
    public static class DialogHelper
    {
        public static async Task ContactAdminErrorAlert()
        {
            await UserDialogs.Instance.AlertAsync(AppStrings.MIFailedMessageExt, AppStrings.Error, AppStrings.OK);
        }
    }
}
