/*
 * Attaches attachments and comment history entries to one store visit, referenced by its string
 * id; instances fill StoreVisitsSynchronizationDto.MiscData.
 */
using System.Collections.Generic;

namespace ZennoVex.Services.Api.Models.StoreVisits
{
    public class StoreVisitSynchronizationMiscDataDto
    {
        public string StoreVisitId { get; set; }
        public IEnumerable<ZennoVexApiModelsAttachmentModel> Attachments { get; set; }
        public IEnumerable<ZennoVexApiModelsTasksTaskHistoryModel> Comments { get; set; }
    }
}
