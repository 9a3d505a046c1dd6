/*
 * Full store visit model built on the short summary. It adds conductor, receiver, conducted date,
 * a linked distributed task and a unique guid. CustomFormName is exposed as Name for selector
 * lists. The inherited score members are replaced by versions that hide the score while the visit
 * is scheduled. The status flags and the conductor/receiver line are computed on each read from
 * the inherited Status and names.
 */
using System;
using System.Threading.Tasks;
using Splat;
using ZennoVex.Models.Common;
using ZennoVex.Resources;
using ZennoVex.Services.App.Models.StoreVisits;
using ZennoVex.Services.App.Services.UserProfiles;
using ZennoVex.ViewModels.Popups.Selectors.Models;
using ZennoVex.Models.Tasks.DistributedTasks;

namespace ZennoVex.Models.StoreVisits
{
    public class StoreVisitVm : StoreVisitShortVm, INameDataVm
    {
        public string Name => CustomFormName;

        private IUserProfileService UserProfileService => Locator.Current.GetService<IUserProfileService>();

        private bool _hasAverageScore;
        /// <summary>
        /// Hides the base member with new. It is false whenever Status is Scheduled; otherwise it
        /// is true if the flag is set or the score is positive. Code that holds the object as
        /// StoreVisitShortVm reads the base version and its separate field.
        /// </summary>
        public new bool HasAverageScore
        {
            get { return !IsScheduled && (_hasAverageScore || AverageScore > 0); }
            set
            {
                _hasAverageScore = value;
                OnPropertyChanged();
            }
        }

        private double _averageScore;
        /// <summary>
        /// Non-nullable replacement for the inherited double? score, kept in its own field. Setting
        /// the score through a StoreVisitShortVm reference updates the base field instead of this
        /// one.
        /// </summary>
        public new double AverageScore
        {
            get => _averageScore;
            set
            {
                _averageScore = value;
                OnPropertyChanged();
                OnPropertyChanged(nameof(HasAverageScore));
            }
        }


        private DateTime? _conductedOn;
        public DateTime? ConductedOn
        {
            get => _conductedOn;
            set { _conductedOn = value; OnPropertyChanged(); }
        }

        private UserVm _conductor;
        public UserVm Conductor
        {
            get => _conductor;
            set { _conductor = value; OnPropertyChanged(); }
        }

        private UserVm _receiver;
        public UserVm Receiver
        {
            get => _receiver;
            set { _receiver = value; OnPropertyChanged(); }
        }

        private string _receiverName;
        public string ReceiverName
        {
            get => _receiverName;
            set { _receiverName = value; OnPropertyChanged(); }

        }

        public bool IsScheduled => Status == UiStoreVisitStatus.Scheduled;
        public bool IsInProgress => Status == UiStoreVisitStatus.InProgress;
        public bool IsCompleted => Status == UiStoreVisitStatus.Completed;

        public string ConductorAndReceiverText
        {
            get
            {
                string receiverString = string.Empty;
                string conductorString = string.Empty;
                string conductor = ConductorName;

                if (!string.IsNullOrEmpty(conductor))
                {
                    conductorString = AppStrings.Conductor + ": " + conductor;
                }

                string receiver = ReceiverName;

                if (!string.IsNullOrEmpty(receiver))
                {
                    receiverString = " | " + AppStrings.Receiver + ": " + receiver;
                }

                // Conductor A and receiver B give "Conductor: A | Receiver: B" with resource
                // labels. An empty conductor makes the text start with the " | " separator, and
                // two empty names give an empty string.
                return conductorString + receiverString;
            }
        }

        public string UniqueGuid { get; set; }

        public DistributedTaskVm Task { get; set; }
    }
}
