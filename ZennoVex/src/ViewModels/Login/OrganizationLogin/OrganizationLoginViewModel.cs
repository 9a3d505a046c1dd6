/*
 * Extends the simple auth page with two choices: signing in through SAML, or falling back to the
 * plain simple auth page. The CanGoToAutoredirectScreen override goes straight to the SAML page,
 * with the loading flag raised while that navigation runs.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using ZennoVex.Extensions;
using ZennoVex.Helpers;
using ZennoVex.ViewModels.Login.Error;
using ZennoVex.ViewModels.Login.SamlAuth;
using ZennoVex.ViewModels.Login.SimpleAuth;
using Xamarin.Forms;

namespace ZennoVex.ViewModels.Login.OrganizationLogin
{
    public class OrganizationLoginViewModel : SimpleAuthViewModel
    {
        #region Commands

        public ICommand OrganizationLogInViaSAMLCommand => new LockedCommand(OrganizationLogIn);
        public ICommand LocalLoginCommand => new LockedCommand(SimpleLogin);

        #endregion

        #region Command cases

        /// <summary>
        /// Runs the navigation on the main thread and awaits it. The finally block drops the
        /// loading flag even if opening the SAML page throws, and the exception then propagates to
        /// the caller.
        /// </summary>
        protected override async Task CanGoToAutoredirectScreen()
        {
            await Device.InvokeOnMainThreadAsync(async () =>
            {
                try
                {
                    IsLoading = true;
                    await OrganizationLogIn();
                }
                finally
                {
                    IsLoading = false;
                }
            });
        }

        async Task OrganizationLogIn()
        {
            await NavigationService.OpenAsync<SamlAuthViewModel>();
        }

        async Task SimpleLogin()
        {
            await NavigationService.OpenAsync<SimpleAuthViewModel>();
        }

        #endregion
    }
}
