/*
 * Stores a numeric rating as the requirement's text Value and, once the requirement is completed,
 * describes it by the number itself; for example, rating 4 gives "4".
 */
using ZennoVex.Extensions;

namespace ZennoVex.Models.Tasks.Requirements
{
    public class QualityRatingRequirementVm : RequirementVm
    {
        public int Rating
        {
            get => Value.ToInt();
            set
            {
                Value = value.ToString();
                OnPropertyChanged(nameof(Rating));
                OnPropertyChanged(nameof(Description));
            }
        }

        public override string Description => IsCompleted ? Rating.ToString() : string.Empty;

        public override TaskRequirementType RequirementType => TaskRequirementType.QualityRating;
    }
}
