/*
 * One section of a store visit: its question items, name, status text, progress, processing flag
 * and optional score. Sections compare equal by Id alone, so two instances from separate loads
 * match each other in collections and lookups. HasAverageScore is re-raised whenever the score
 * changes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using ZennoVex.Models.Common;
using ZennoVex.Models.StoreVisits.Questions;

namespace ZennoVex.Models.StoreVisits.SvQuestion
{
    public class StoreVisitSectionVm : BaseVm
    {
        private ObservableCollection<StoreVisitQuestionVm> _storeVisitQuestionModelCollection = new ObservableCollection<StoreVisitQuestionVm>();
        public ObservableCollection<StoreVisitQuestionVm> StoreVisitQuestionModelCollection
        {
            get => _storeVisitQuestionModelCollection;
            set
            {
                // Null and the current instance are ignored. The collection is therefore never
                // null, and reassigning the same one raises no event.
                if (value != null && value != _storeVisitQuestionModelCollection)
                {
                    _storeVisitQuestionModelCollection = value;
                    OnPropertyChanged();
                }
            }
        }

        private string _id;
        public string Id
        {
            get { return _id; }
            set { _id = value; OnPropertyChanged(); }
        }

        private string _name = string.Empty;
        public string Name
        {
            get { return _name; }
            set { _name = value; OnPropertyChanged(); }
        }

        private string _status = string.Empty;
        public string Status
        {
            get { return _status; }
            set { _status = value; OnPropertyChanged(); }
        }

        private double _progress;
        public double Progress
        {
            get { return _progress; }
            set { _progress = value; OnPropertyChanged(); }
        }

        private bool _isProcessing;
        public bool IsProcessing
        {
            get { return _isProcessing; }
            set { _isProcessing = value; OnPropertyChanged(); }
        }

        private bool _hasAverageScore;
        public bool HasAverageScore
        {
            // A null score counts as 0, so the flag decides alone until a positive score arrives.
            get { return _hasAverageScore || AverageScore.GetValueOrDefault() > 0; }
            set
            {
                _hasAverageScore = value;
                OnPropertyChanged();
            }
        }

        private double? _averageScore;
        public double? AverageScore
        {
            get => _averageScore;
            set
            {
                _averageScore = value;
                OnPropertyChanged();
                OnPropertyChanged(nameof(HasAverageScore));
            }
        }
        public int SortOrder { get; set; }

        /// <summary>
        /// object.Equals tolerates null Ids, so two sections that both have a null Id are equal.
        /// </summary>
        public override bool Equals(object obj) => obj is StoreVisitSectionVm otherSection && Equals(Id, otherSection.Id);
        /// <summary>
        /// Id must be non-null before the section is hashed, for example when it is added to a
        /// HashSet. It must not change afterwards, or the section can no longer be found in that
        /// set.
        /// </summary>
        public override int GetHashCode() => Id.GetHashCode();
    }
}
