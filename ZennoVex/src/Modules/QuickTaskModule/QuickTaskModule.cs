/*
 * Sends one bulk action for a set of tasks to the server and returns the server's answer. On any
 * failure, it logs the error, runs the token check, and returns null.
 */
using System;
using System.Threading.Tasks;
using Splat;
using ZennoVex.Services.Api;
using ZennoVex.Services.Api.Core.WebService;
using ZennoVex.Services.Api.Models;
using ZennoVex.Services.Api.Models.Common;
using ZennoVex.Modules.QuickTaskModule.Models;

namespace ZennoVex.Modules.QuickTaskModule
{
    public class QuickTaskModule: IQuickTaskModule
    {
        #region Private members
         
        private IWebService _webService => Locator.Current.GetService<IWebService>();

        protected ZennoVexApi ApiService => _webService.ApiClientAutoRest;

        #endregion

        #region Methods

        public async Task<object> ExecuteBulkActionAsync(BulkActions action, TasksBulkActionModel model)
        {
            try
            {
                // The enum member's name is sent as the action identifier, so renaming a
                // BulkActions member changes what the server receives.
                return await ApiService.QuickTasks.ExecuteBulkActionAsync(action.ToString(), model);
            }
            catch(Exception ex)
            {
                Console.WriteLine(ex.StackTrace);
                TokenUtility.CheckApiException(ex);
                return null;
            }
        }

        #endregion
    }
}
