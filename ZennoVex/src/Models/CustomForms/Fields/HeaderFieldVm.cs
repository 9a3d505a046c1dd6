/*
 * Header field that carries its own title and description, a copy of the title with HTML entities
 * decoded, and average-score display state. It always counts as answered.
 */
using System.Net;

namespace ZennoVex.Models.CustomForms.Fields
{
    public class HeaderFieldVm : BaseFieldVm
    {
        private bool _hasAverageScore;
        private double? _averageScore;
        private bool _isScoreVisible;
        private string _cfTitle = string.Empty;
        private string _cfDescription = string.Empty;

        public HeaderFieldVm()
        {
            // The type is fixed when the header is constructed.
            FieldType = FieldTypeVm.Header;
        }

        public string CfTitle
        {
            get => _cfTitle;
            set
            {
                _cfTitle = value;
                OnPropertyChanged(nameof(CfTitle));
            }
        }

        /// <summary>
        /// Null or empty gives an empty string; otherwise HTML entities such as &amp;amp; are
        /// decoded.
        /// </summary>
        public string CfTitleDecoded => string.IsNullOrEmpty(CfTitle) ? string.Empty : WebUtility.HtmlDecode(CfTitle);

        public string CfDescription
        {
            get => _cfDescription;
            set
            {
                _cfDescription = value;
                OnPropertyChanged(nameof(CfDescription));
            }
        }

        public bool HasAverageScore
        {
            // Also true whenever the score is above zero, even if the flag was never set; the
            // AverageScore setter raises this property for that reason.
            get => _hasAverageScore || AverageScore.GetValueOrDefault() > 0;
            set
            {
                _hasAverageScore = value;
                OnPropertyChanged(nameof(HasAverageScore));
            }
        }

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

        public bool IsScoreVisible
        {
            get => _isScoreVisible;
            set
            {
                _isScoreVisible = value;
                OnPropertyChanged(nameof(IsScoreVisible));
            }
        }

        /// <summary>
        /// Counts as answered regardless of Value.
        /// </summary>
        public override bool IsAnswered() => true;
    }
}
