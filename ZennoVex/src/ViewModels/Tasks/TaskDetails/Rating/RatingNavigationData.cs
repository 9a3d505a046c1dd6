/*
 * Carries the quality-rating requirement handed to the rating screen when it opens.
 */
using ZennoVex.Models.Tasks.Requirements;

namespace ZennoVex.ViewModels.Tasks.TaskDetails.Rating
{
    public class RatingNavigationData
    {
        public QualityRatingRequirementVm RequirementVm { get; set; }
    }
}
