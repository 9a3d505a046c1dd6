/*
 * Tracks one custom form section's fields and progress for display. Update copies the counts and
 * percent from a service model. The field count and the completed count each also announce
 * IsAllCompleted, and AverageScore also announces HasAverageScore, so the derived flags stay in
 * step with their inputs.
 */
using System.Collections.Generic;
using ZennoVex.Models.Common;
using ZennoVex.Models.CustomForms.Fields;

namespace ZennoVex.Models.CustomForms
{
    public class CustomFormSectionVm : BaseVm
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public List<BaseFieldVm> Fields { get; set; } = new List<BaseFieldVm>();

        private int _numberOfFields;

        public int NumberOfFields
        {
            get => _numberOfFields;
            set
            {
                _numberOfFields = value;

                OnPropertyChanged(nameof(NumberOfFields));
                OnPropertyChanged(nameof(IsAllCompleted));
            }
        }

        private int _numberOfCompletedFields;

        public int NumberOfCompletedFields
        {
            get => _numberOfCompletedFields;
            set
            {
                _numberOfCompletedFields = value;

                OnPropertyChanged(nameof(NumberOfCompletedFields));
                OnPropertyChanged(nameof(IsAllCompleted));
            }
        }

        private double _percentComplete;

        public double PercentComplete
        {
            get => _percentComplete;
            set
            {
                _percentComplete = value;
                OnPropertyChanged(nameof(PercentComplete));
            }
        }

        private string _description = string.Empty;

        public string Description
        {
            get => _description;
            set
            {
                _description = value;
                OnPropertyChanged(nameof(Description));
            }
        }

        private bool _isActived;

        public bool IsActived
        {
            get => _isActived;
            set
            {
                _isActived = value;
                OnPropertyChanged(nameof(IsActived));
            }
        }

        /// <summary>
        /// Compares the two counts exactly: 0 of 0 and 5 of 5 both read as all completed, while 4
        /// of 5 does not.
        /// </summary>
        public bool IsAllCompleted => NumberOfFields == NumberOfCompletedFields;

        private bool _isLoading;

        public bool IsLoading
        {
            get => _isLoading;
            set
            {
                _isLoading = value;
                OnPropertyChanged(nameof(IsLoading));
            }
        }

        private bool _hasAverageScore;

        public bool HasAverageScore
        {
            // True if the flag was set or a score above zero exists; a null score compares as
            // false, so a null score with the flag unset gives false, and a score of 3.5 gives
            // true.
            get => _hasAverageScore || AverageScore > 0;
            set
            {
                _hasAverageScore = value;
                OnPropertyChanged(nameof(HasAverageScore));
            }
        }

        private double? _averageScore;

        public double? AverageScore
        {
            get => _averageScore;
            set
            {
                _averageScore = value;
                OnPropertyChanged(nameof(AverageScore));
                OnPropertyChanged(nameof(HasAverageScore));
            }
        }

        /// <summary>
        /// A null argument leaves the section unchanged. Otherwise null counts or a null percent
        /// from the service become 0, and each assignment raises its notifications.
        /// </summary>
        public void Update(Services.App.Models.CustomForms.CustomFormSection data)
        {
            if (data == null)
            {
                return;
            }

            // Setting the two counts raises IsAllCompleted twice, and the first time the new field
            // count is compared against the old completed count.
            NumberOfFields = data.NumberOfFields ?? 0;
            NumberOfCompletedFields = data.NumberOfCompletedFields ?? 0;
            PercentComplete = data.PercentComplete ?? 0;
        }
    }
}
