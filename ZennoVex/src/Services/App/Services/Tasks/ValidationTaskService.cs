/*
 * Forwards task validation actions and validation lookups to the validation API through
 * CallApiAsync, one call per method. Only reopening also changes local state: after the server
 * accepts the reopen, the cached distributed task is marked not complete.
 */
using ZennoVex.Services.Api.Models;
using ZennoVex.Services.Api.Services;
using ZennoVex.Services.Api.Services.Tasks;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Services.App.Models.Tasks;
using Splat;
using System.Threading.Tasks;

namespace ZennoVex.Services.App.Services.Tasks
{
    internal class ValidationTaskService : NetworkingService, IValidationTaskService
    {
        /// <summary>
        /// Resolved from the Splat locator on every access and used only by ReopenTask.
        /// </summary>
        private IDistributedTaskService DistributedTaskService { get => Locator.Current.GetService<IDistributedTaskService>(); }

        /// <summary>
        /// Hides the base ApiService with a cast, so an IApiService that is not an
        /// IValidationTaskApiService fails with InvalidCastException on first use.
        /// </summary>
        protected new IValidationTaskApiService ApiService => (IValidationTaskApiService)base.ApiService;

        public ValidationTaskService(IApiService apiService) : base(apiService) { }

        public async Task<bool> UndoValidateTask(string id, bool isNotify, Comment comment)
        {
            return await CallApiAsync(async () => await ApiService.UndoValidateTask(id));
        }

        public async Task<bool> ReopenTask(string id, bool isNotify, Comment comment)
        {
            var isSuccess = await CallApiAsync(async () => await ApiService.ReopenTask(id, isNotify, comment));

            // A false result leaves the local status unchanged, so local state only follows a
            // reopen that the server confirmed.
            if (isSuccess)
            {
                await DistributedTaskService.ChangeStatusLocal(id, DistributedTaskStatus.NotComplete);
            }

            return isSuccess;
        }

        public async Task<bool> ValidateTask(string id)
        {
            return await CallApiAsync(async () => await ApiService.ValidateTask(id));
        }

        public async Task<ValidationTask> GetValidationTask(string id)
        {
            return await CallApiAsync(async () => await ApiService.GetValidationTask(id));
        }

        public async Task<ValidationTaskDistributions> GetValidationDistributions(string id)
        {
            return await CallApiAsync(async () => await ApiService.GetValidationDistributions(id));
        }

        public async Task<ValidationDistribution> GetValidationDistribution(string id)
        {
            return await CallApiAsync(async () => await ApiService.GetValidationDistribution(id));
        }
    }
}
