/*
 * Looks up task owners on the server for pre-distributed tasks. It always asks for the first page
 * of up to 200 owners that match an optional filter text. On any failure, including cancellation,
 * it logs the error, passes it to the token check, and returns null instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using AutoMapper;
using Splat;
using ZennoVex.Services.Api;
using ZennoVex.Services.Api.Core.WebService;
using ZennoVex.Services.Api.Models;
using ZennoVex.Services.Api.Models.Common;
using ZennoVex.Services.App.Services.Tasks;
using ZennoVex.Services.Mappers;

namespace ZennoVex.Modules.PreDistributedTaskModule
{
    public class PreDistributedTaskModule : IPreDistributedTaskModule
    {
        /// <summary>
        /// Because the offset is always 0, no more than this many owners are ever returned.
        /// </summary>
        private const int DefaultSearchLimit = 200;

        #region Private members

        private IWebService _webService => Locator.Current.GetService<IWebService>();

        #endregion

        #region Properties

        protected ZennoVexApi ApiService => _webService.ApiClientAutoRest;
        protected IMapper MapperApi => Locator.Current.GetService<IApiMapper>();
        protected ICorporateTaskService CorporateTaskService => Locator.Current.GetService<ICorporateTaskService>();

        #endregion

        #region Methods

        public async Task<IList<ZennoVexApiModelsCommonUserModel>> GetOwners(string filter, CancellationToken cancellationToken)
        {
            try
            {
                // A null filter is sent as an empty string.
                filter = filter ?? "";
                var response = await ApiService.PreDistributedTasks.GetTaskOwnersAsync(
                    offSet: 0,
                    limit: DefaultSearchLimit,
                    filter: filter,
                    cancellationToken: cancellationToken);
                // Null means either a failed call or a response with no data; callers cannot tell
                // the two apart.
                return response?.Data;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.StackTrace);
                TokenUtility.CheckApiException(ex);
                return null;
            }
        }
        #endregion
    }
}
