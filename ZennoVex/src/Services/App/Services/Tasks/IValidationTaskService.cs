/*
 * Declares the contract for validating tasks and undoing validation: validate, undo or reopen with
 * an optional notification and comment, and read validation tasks and their distributions. It
 * inherits networking and API-state contracts only, with no synchronization, listener or deferral
 * base.
 */
using System.Threading.Tasks;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Services.App.Models.Tasks;
using OnApiStateChangedDelegate = ZennoVex.Services.App.Services.OnApiStateChangedDelegate;

namespace ZennoVex.Services.App.Services.Tasks
{
    public interface IValidationTaskService : INetworkingService, Subscriptions.IApiStateHolder, Subscriptions.ISender<OnApiStateChangedDelegate>
    {
        /// <summary>
        /// UndoValidateTask, ReopenTask and ValidateTask report success as a bool rather than
        /// returning an updated model.
        /// </summary>
        Task<bool> UndoValidateTask(string id, bool isNotify, Comment comment);

        Task<bool> ReopenTask(string id, bool isNotify, Comment comment);

        Task<bool> ValidateTask(string id);

        Task<ValidationTask> GetValidationTask(string id);

        Task<ValidationTaskDistributions> GetValidationDistributions(string id);

        Task<ValidationDistribution> GetValidationDistribution(string id);
    }
}
