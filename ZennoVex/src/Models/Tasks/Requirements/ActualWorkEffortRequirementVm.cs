/*
 * Stores a work-effort amount as the requirement's text Value and shows it formatted only once the
 * requirement is completed.
 */
using ZennoVex.Extensions;

namespace ZennoVex.Models.Tasks.Requirements
{
    public class ActualWorkEffortRequirementVm : RequirementVm
    {
        public int? WorkEffort
        {
            get => Value.ToInt();
            set
            {
                // A null amount is stored as an empty string, because Nullable<int>.ToString
                // returns one when there is no value.
                Value = value.ToString();
                OnPropertyChanged(nameof(WorkEffort));
                OnPropertyChanged(nameof(Description));
            }
        }

        public override string Description => IsCompleted ? WorkEffort?.ToWorkEffort() ?? string.Empty : string.Empty;

        public override TaskRequirementType RequirementType => TaskRequirementType.ActualWorkEffort;
    }
}
