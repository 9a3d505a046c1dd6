/*
 * Pairs a predistributed task id with a form guid.
 */
namespace ZennoVex.ViewModels.Tasks.ValidationTask.ValidationTaskMore.Models
{
    public class ValidationTaskMoreItem
    {
        public long PredistributedTaskId { get; set; }
        public string FormGuid { get; set; }
    }
}
