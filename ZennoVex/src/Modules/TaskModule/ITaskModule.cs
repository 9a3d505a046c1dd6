/*
 * Declares task operations in several groups: assigning a subtask, getting survey and
 * attachment-requirement gallery results either whole or per request, listing users and comments
 * of distributed and quick tasks, and listing or conducting a task's store visits. Only the
 * comment and store visit calls take a cancellation token.
 */
using System.Threading;
using System.Threading.Tasks;
using ZennoVex.Services.Api.Models;
using ZennoVex.Services.Api.Models.Common;
using ZennoVex.Services.Api.Models.Tasks;
using ZennoVex.Services.Api.Models.Tasks.StoreVisitTasks;
using ZennoVex.Services.App.Models.StoreVisits;

namespace ZennoVex.Modules.TaskModule
{
    public interface ITaskModule
    {
        Task<bool> AssignSubTaskToUser(string taskID, TaskCommentDto action);
        /// <summary>
        /// The _All form takes only the id, and the next overload adds a GalleryModelRequest;
        /// requirement galleries below use the same pairing. Here taskGuid is a long.
        /// </summary>
        Task<GallerySurveyResultsDto> GetSurveyResultsGalleryItems_All(long taskGuid);
        Task<GallerySurveyResultsDto> GetSurveyResultsGalleryItems(long taskGuid, GalleryModelRequest request);
        Task<RequirementGalleryResultsDto> GetAttachementRequirmentGalleryItems_All(long taskId);
        Task<RequirementGalleryResultsDto> GetAttachementRequirmentGalleryItems(long taskId, GalleryModelRequest request);

        /// <summary>
        /// These return the API response wrapper around a collection rather than a bare list, so
        /// the users or history entries sit inside the wrapper.
        /// </summary>
        Task<ZennoVexApiInfrastructureCodeApiResponseSystemCollectionsGenericIEnumerableZennoVexApiModelsCommonUserModel> GetDistributedTaskUsers(string taskID, string search);

        Task<ZennoVexApiInfrastructureCodeApiResponseSystemCollectionsGenericIEnumerableZennoVexApiModelsCommonUserModel> GetDistributedSubTaskUsers(string taskID, string subId, string search);

        Task<ZennoVexApiInfrastructureCodeApiResponseSystemCollectionsGenericIEnumerableZennoVexApiModelsTasksTaskHistoryModel> GetDistributedTaskComments(string taskID, CancellationToken cancellationToken);

        Task<ZennoVexApiInfrastructureCodeApiResponseSystemCollectionsGenericIEnumerableZennoVexApiModelsTasksTaskHistoryModel> GetQuickTaskComments(string taskID, CancellationToken cancellationToken);

        Task<System.Collections.Generic.IList<StoreVisit>> GetStoreVisitList(string taskId, CancellationToken cancellationToken);
        Task<StoreVisitShortDto> ConductStoreVisitTask(string taskId, CancellationToken cancellationToken);
    }
}
