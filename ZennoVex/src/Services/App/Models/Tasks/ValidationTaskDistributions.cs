using System.Collections.Generic;

namespace ZennoVex.Services.App.Models.Tasks
{
    /// <summary>
    /// Groups the subtasks of a validation task into three lists by their validation state.
    /// </summary>
    public class ValidationTaskDistributions
    {
        /// <summary>
        /// Ready for validation subtasks
        /// </summary>
        public IList<ValidationTaskDistributionItem> ReadyItems { get; set; }

        /// <summary>
        /// Not ready for validation subtasks
        /// </summary>
        public IList<ValidationTaskDistributionItem> NotReadyItems { get; set; }

        /// <summary>
        /// Validated subtasks
        /// </summary>
        public IList<ValidationTaskDistributionItem> ValidatedItems { get; set; }
    }
}
