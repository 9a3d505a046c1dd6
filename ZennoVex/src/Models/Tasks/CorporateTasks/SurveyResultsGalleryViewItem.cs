/*
 * Builds one survey-result entry for a gallery from a GallerySurveyResultItemDto and keeps its
 * status text and icon in line with completion. The constructor passes the DTO to SetupData, which
 * copies the DTO's fields through the property setters. Setting IsCompleted calls
 * UpdateSurveyStatus, which rewrites DetailText and SurveyStatusIcon. ResponseGuid, RequirementId
 * and DistrTaskId are plain fields that raise no change notification.
 */
using System;
using Xamarin.Forms;
using ZennoVex.Extensions;
using ZennoVex.Helpers;
using ZennoVex.Models.Common;
using ZennoVex.Resources;
using ZennoVex.Services.Api.Models.Tasks;

namespace ZennoVex.Models.Tasks.CorporateTasks
{
    public class SurveyResultsGalleryViewItem : BaseVm
    {
        private string _locationName = string.Empty;
        private string _assignedTo;
        private string _completedByFullName = string.Empty;
        private DateTime? _completionDate;
        private bool _isCompleted;

        /// <summary>
        /// Strings convert implicitly to ImageSource in Xamarin.Forms. Together with the starting
        /// detail text, this default shows the not-completed state until IsCompleted is set to
        /// true.
        /// </summary>
        private ImageSource _surveyStatusIcon = "gallery_no_survey.png";
        private string _detailText = AppStrings.Not_complete;

        /// <summary>
        /// Falls back to LocationName only when AssignedTo is null, so an empty AssignedTo still
        /// wins. Only the AssignedTo setter raises a Title change.
        /// </summary>
        public string Title => AssignedTo ?? LocationName;

        public string AssignedTo
        {
            get { return _assignedTo; }
            set
            {
                _assignedTo = value; 
                OnPropertyChanged(nameof(AssignedTo));
                OnPropertyChanged(nameof(Title));
            }
        }

        public string LocationName
        {
            get
            {
                return _locationName;
            }
            set
            {
                _locationName = value;
                OnPropertyChanged(nameof(LocationName));
            }
        }

        public DateTime? CompletionDate
        {
            get
            {
                return _completionDate;
            }
            set
            {
                _completionDate = value; 
                OnPropertyChanged(nameof(CompletionDate));
            }
        }

        public string CompletedByFullName
        {
            get
            {
                return _completedByFullName;
            }
            set
            {
                _completedByFullName = value; 
                OnPropertyChanged(nameof(CompletedByFullName));
            }
        }

        public bool IsCompleted
        {
            get
            {
                return _isCompleted;
            }
            set
            {
                _isCompleted = value;
                UpdateSurveyStatus();
                OnPropertyChanged(nameof(IsCompleted));
            }
        }

        public ImageSource SurveyStatusIcon
        {
            get
            {
                return _surveyStatusIcon;
            }
            set
            {
                _surveyStatusIcon = value; 
                OnPropertyChanged(nameof(SurveyStatusIcon));
            }
        }
        public string DetailText
        {
            get
            {
                return _detailText;
            }
            set
            {
                _detailText = value; 
                OnPropertyChanged(nameof(DetailText));
            }
        }

        public string ResponseGuid = string.Empty;
        public string RequirementId;
        public string DistrTaskId;
        public SurveyResultsGalleryViewItem(GallerySurveyResultItemDto data)
        {
            SetupData(data);
        }

        private void SetupData(GallerySurveyResultItemDto data)
        {
            // A null DTO leaves every default in place, so the item shows as not complete.
            if (data == null)
            {
                return;
            }

            LocationName = data.Location.Name;
            ResponseGuid = data.ResponseGuid;
            CompletionDate = data.CompletedAt?.RawValue;
            CompletedByFullName = data.CompletedBy?.FullName;
            // This is set after CompletedByFullName and CompletionDate because the completed text
            // is built from those values at this moment. Their own setters do not refresh
            // DetailText.
            IsCompleted = data.Completed;         
            RequirementId = data.RequirementId.ToString();
            DistrTaskId = data.DistrTaskId.ToString();
            // AssignedTo is assigned last, and its setter also notifies Title.
            AssignedTo = data.AssignedTo;
        }

        private void UpdateSurveyStatus()
        {
            UpdateSurveyStatusDetailText();
            UpdateSurveyStatusIcon();
        }

        private void UpdateSurveyStatusDetailText()
        {
            // Only the completed case writes DetailText. A false value leaves the current text,
            // which starts as AppStrings.Not_complete. A null CompletionDate passes null as the
            // date argument.
            if (IsCompleted)
            {
                DetailText = StringHelper.Format(AppStrings.CompletedByOnDate, CompletedByFullName, CompletionDate?.ToDateTimeFormat(DateTimeFormatType.DateFormat));
            }
        }

        private void UpdateSurveyStatusIcon()
        {
            SurveyStatusIcon = IsCompleted ? "gallery_survey.png" : "gallery_no_survey.png";
        }
    }
}
