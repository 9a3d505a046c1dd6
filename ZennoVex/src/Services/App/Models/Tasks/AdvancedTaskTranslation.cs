/*
 * Holds a task's translated title and description together with its custom form, file upload,
 * quality rating and work effort requirements.
 */
using ZennoVex.Services.App.Models.Tasks.Requirements;

namespace ZennoVex.Services.App.Models.Tasks
{
    public class AdvancedTaskTranslation
    {
        public string Title { get; set; }
        public string Description { get; set; }
        public Requirement CustomFormRequirement { get; set; }
        public Requirement FileUploadRequirement { get; set; }
        public Requirement QualityRatingRequirement { get; set; }
        public Requirement WorkEffortRequirement { get; set; }
    }
}
