/*
 * Bindable view model for one distributed task instance, built on TaskVm with the distributed
 * status enum. It adds completion details, validation state, comment count, requirements, viewers
 * and a link to the parent corporate task. The quick-walk and store-visit flags are read from that
 * parent. A new instance starts NotComplete and due now.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using ZennoVex.Extensions;
using ZennoVex.Models.Common;
using ZennoVex.Models.Tasks.CorporateTasks;
using ZennoVex.Models.Tasks.Requirements;

namespace ZennoVex.Models.Tasks.DistributedTasks
{
    public class DistributedTaskVm : TaskVm<DistributedTaskStatusVm>
    {
        /// <summary>
        /// Nullable, so null stays distinct from false.
        /// </summary>
        private bool? _isValidated;
        private DateTime? _completedAt;
        private int _commentsCount;
        private string _customFormResponseGuid;
        private CorporateTaskVm _parent;
        private UserVm _completedBy;
        /// <summary>
        /// The Requirements and Viewers collections start empty, so they are not null unless a
        /// caller assigns null.
        /// </summary>
        private ObservableCollection<RequirementVm> _requirements = new ObservableCollection<RequirementVm>();
        private UserVm _originalUser;
        private string _quickWalkTitle;
        private IList<UserVm> _viewers = new List<UserVm>();

        public DistributedTaskVm()
        {
            Status = DistributedTaskStatusVm.NotComplete;
            DueDate = DateTime.Now;
            // IsCompleted has no backing field or setter, so any notice that it changed has to
            // come from this link to Status.
            this.RedeliverPropertyChanges(nameof(IsCompleted), nameof(Status));
        }

        public bool? IsValidated
        {
            get => _isValidated;
            set
            {
                _isValidated = value;
                OnPropertyChanged(nameof(IsValidated));
            }
        }

        public DateTime? CompletedAt 
        {
            get => _completedAt;
            set
            {
                _completedAt = value;
                OnPropertyChanged("CompletedAt");
            }
        }

        public int CommentsCount
        {
            get => _commentsCount;
            set
            {
                _commentsCount = value;
                OnPropertyChanged(nameof(CommentsCount));
            }
        }

        public string CustomFormResponseGuid
        {
            get => _customFormResponseGuid;
            set
            {
                _customFormResponseGuid = value;
                OnPropertyChanged(nameof(CustomFormResponseGuid));
            }
        }

        public CorporateTaskVm Parent
        {
            get => _parent;
            set
            {
                _parent = value;
                OnPropertyChanged(nameof(Parent));
            }
        }

        public UserVm CompletedBy
        {
            get => _completedBy;
            set
            {
                _completedBy = value;
                OnPropertyChanged("CompletedBy");
            }
        }

        public ObservableCollection<RequirementVm> Requirements
        {
            get => _requirements;
            set
            {
                _requirements = value;
                OnPropertyChanged(nameof(Requirements));
            }
        }

        public UserVm OriginalUser
        {
            get => _originalUser;
            set
            {
                _originalUser = value;
                OnPropertyChanged("OriginalUser");
            }
        }

        public string QuickWalkTitle
        {
            get => _quickWalkTitle;
            set
            {
                _quickWalkTitle = value; 
                OnPropertyChanged("QuickWalkTitle");
            }
        }

        /// <summary>
        /// Both flags read the parent's ids. A null Parent, or a null or whitespace id, gives
        /// false. Setting Parent raises only Parent, not these flags.
        /// </summary>
        public bool IsQuickWalkTask => !string.IsNullOrWhiteSpace(Parent?.ParentQuickWalkId);

        public bool IsStoreVisitTask => !string.IsNullOrWhiteSpace(Parent?.ParentStoreVisitId);

        /// <summary>
        /// Only the Complete status counts. Any other status value reads as not completed.
        /// </summary>
        public bool IsCompleted => Status == DistributedTaskStatusVm.Complete;

        public IList<UserVm> Viewers
        {
            get => _viewers;
            set
            {
                _viewers = value;
                OnPropertyChanged(nameof(Viewers));
            }
        }

        /// <summary>
        /// These auto-properties raise no PropertyChanged, so bindings see only the values present
        /// when they first read them.
        /// </summary>
        public LocationVm Location { get; set; }

        public long TicketId { get; set; }

        public string QuestionId { get; set; }

        public string DistrDepartmentId { get; set; }
    }
}
