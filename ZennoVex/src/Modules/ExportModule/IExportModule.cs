/*
 * Declares PDF export calls. Each Get...PdfGuid call takes one or more identifiers and returns a
 * string, which is the same type as the guid taken by GetPercentOfCompletion and
 * CancelPdfGenerationByGuid. Only GetPercentOfCompletion accepts a cancellation token.
 */
using System.Threading;
using System.Threading.Tasks;
using ZennoVex.Modules.ExportModule.Models;
namespace ZennoVex.Modules.ExportModule
{
    public interface IExportModule
    {
        Task<ExportPercentData> GetPercentOfCompletion(string guid, CancellationToken cancellationToken = default);

        Task<string> CancelPdfGenerationByGuid(string guid);

        Task<string> GetCorporateTaskDetailsPdfGuid(string taskId);

        Task<string> GetRecurrentTaskDetailsPdfGuid(string taskId);

        Task<string> GetSubtaskInDistributedTaskPdfGuid(string taskId, string subtaskId);

        Task<string> GetDistributdTaskDetailsPdfGuid(string taskId, bool taskCompleted);

        Task<string> GetCustomFormResponsePdfGuid(string responseGuid);

        Task<string> GetStoreVisitPdfGuid(string storeVisitId);

        Task<string> GetCustomFormQuestionsPdfGuid(string formGuid);

        Task<string> GetQuickTaskDetailPdfGuid(string taskId);

        Task<string> GetQuickTeamTaskDetilPdfGuid(string taskId);

        Task<string> GetKnowledgeBasePdfGuid(string kbaseId);

        /// <summary>
        /// The filter is typed as object, so any value compiles here, and the implementation
        /// decides which shapes it accepts.
        /// </summary>
        Task<string> GetTaskListPdfGuid(object filter);
    }
}
