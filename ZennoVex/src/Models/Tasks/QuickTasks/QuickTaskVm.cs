/*
 * Holds the bindable state of one quick task: its location, section and question, the quick walk
 * or store visit it belongs to, who holds and completed it, and when. Most setters store the value
 * and call OnPropertyChanged with no equality check, so assigning the same value still notifies.
 * The plain auto-properties near the end raise nothing from this class. The constructor starts the
 * status at NotComplete and pairs the computed AssignedTo and StatusIcon with the inputs their
 * getters read.
 */
using System;
using System.Collections.Generic;
using ZennoVex.Models.Common;
using ZennoVex.Services.App.Models.QuickWalks;
using ZennoVex.Models.Tasks.CorporateTasks;
using Xamarin.Forms;
using ZennoVex.Extensions;

namespace ZennoVex.Models.Tasks.QuickTasks
{
    public class QuickTaskVm : TaskVm<QuickTaskStatusVm>
    {
        private long _selectedLocationId;
        /// <summary>
        /// Section and location names start as empty strings, while the quick walk, store visit and
        /// question names start as null.
        /// </summary>
        private string _sectionName = string.Empty;
        private string _locationName = string.Empty;
        private DateTime? _createdAt;
        private DateTime? _completedAt;
        private UserVm _originalAssigned;
        private UserVm _completedBy;
        private int _commentsCount;
        private string _quickWalkId;
        private string _storeVisitId;
        private string _quickWalkName;
        private string _storeVisitName;
        private string _questionName;
        private long? _questionId;
        private long? _sectionId;
        private bool _notifyRecieverOnTaskAssigned;
        private bool _notifyCreatorOnTaskCompleted;

        public QuickTaskVm()
        {
            Status = QuickTaskStatusVm.NotComplete;
            // Each call passes a computed property first, then the properties its getter reads:
            // AssignedTo reads AssignedUser and AssignedRole, and StatusIcon reads Status and
            // DueDate. If either getter starts reading another property, the matching call has to
            // name it too.
            this.RedeliverPropertyChanges(nameof(AssignedTo), nameof(AssignedUser));
            this.RedeliverPropertyChanges(nameof(AssignedTo), nameof(AssignedRole));
            this.RedeliverPropertyChanges(nameof(StatusIcon), nameof(Status), nameof(DueDate));
        }
        /// <summary>
        /// Adding to or removing from this list raises no change here, and neither does replacing
        /// it. It must not be null, because AttachmentCount reads Count directly.
        /// </summary>
        public IList<AttachmentVm> Attachments { get; set; } = new List<AttachmentVm>();

        public long SelectedLocationId
        {
            get => _selectedLocationId;
            set
            {
                _selectedLocationId = value;
                OnPropertyChanged(nameof(SelectedLocationId));
            }
        }

        public string SectionName
        {
            get => _sectionName;
            set
            {
                _sectionName = value;
                OnPropertyChanged(nameof(SectionName));
            }
        }

        public string LocationName
        {
            get => _locationName;
            set
            {
                _locationName = value;
                OnPropertyChanged(nameof(LocationName));
            }
        }

        public DateTime? CreatedAt
        {
            get => _createdAt;
            set
            {
                _createdAt = value;
                OnPropertyChanged(nameof(CreatedAt));
            }
        }

        public DateTime? CompletedAt
        {
            get => _completedAt;
            set
            {
                _completedAt = value;
                OnPropertyChanged(nameof(CompletedAt));
            }
        }

        public UserVm OriginalAssigned
        {
            get => _originalAssigned;
            set
            {
                _originalAssigned = value;
                OnPropertyChanged(nameof(OriginalAssigned));
            }
        }

        public UserVm CompletedBy
        {
            get => _completedBy;
            set
            {
                _completedBy = value;
                OnPropertyChanged(nameof(CompletedBy));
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

        public string QuickWalkId
        {
            get => _quickWalkId;
            set
            {
                _quickWalkId = value;
                OnPropertyChanged(nameof(QuickWalkId));
            }
        }

        public string StoreVisitId
        {
            get => _storeVisitId;
            set
            {
                _storeVisitId = value;
                OnPropertyChanged(nameof(StoreVisitId));
            }
        }

        public string QuickWalkName
        {
            get => _quickWalkName;
            set
            {
                _quickWalkName = value;
                OnPropertyChanged(nameof(QuickWalkName));
            }
        }

        public string StoreVisitName
        {
            get => _storeVisitName;
            set
            {
                _storeVisitName = value;
                OnPropertyChanged(nameof(StoreVisitName));
            }
        }

        public string QuestionName
        {
            get => _questionName;
            set
            {
                _questionName = value;
                OnPropertyChanged(nameof(QuestionName));
            }
        }

        public long? QuestionId
        {
            get => _questionId;
            set
            {
                _questionId = value;
                OnPropertyChanged(nameof(QuestionId));
            }
        }

        public long? SectionId
        {
            get => _sectionId;
            set
            {
                _sectionId = value;
                OnPropertyChanged(nameof(SectionId));
            }
        }

        /// <summary>
        /// The user name is used only when a user with a positive Id is set. A null user or Id 0
        /// makes the lifted comparison false, so the role name is used instead. For example, a user
        /// with Id 7 gives that user's name, and a user with Id 0 plus a role gives the role's
        /// name. With neither a user nor a role the result is null.
        /// </summary>
        public string AssignedTo => AssignedUser?.Id > 0 ? AssignedUser?.Name : AssignedRole?.Name;

        /// <summary>
        /// Each construction generates a new GUID string; a caller that needs the same value across
        /// copies must set it explicitly.
        /// </summary>
        public string UniqueGuid { get; set; } = Guid.NewGuid().ToString();

        public bool NotifyRecieverOnTaskAssigned
        {
            get => _notifyRecieverOnTaskAssigned;
            set
            {
                _notifyRecieverOnTaskAssigned = value;
                OnPropertyChanged(nameof(NotifyRecieverOnTaskAssigned));
            }
        }

        public bool NotifyCreatorOnTaskCompleted
        {
            get => _notifyCreatorOnTaskCompleted;
            set
            {
                _notifyCreatorOnTaskCompleted = value;
                OnPropertyChanged(nameof(NotifyCreatorOnTaskCompleted));
            }
        }

        /// <summary>
        /// These flags and parent fields are plain auto-properties, so changing them after a view
        /// has bound raises no notification from this class.
        /// </summary>
        public bool IsAssignedToMyself { get; set; }

        public bool IsQuickWalkTask { get; set; }

        public bool IsStoreVisitTask { get; set; }

        public CorporateTaskStatusVm ParentTaskStatus { get; set; }

        public string ParentTaskId { get; set; }

        public QuickWalkStatus QuickWalkStatus { get; set; }

        /// <summary>
        /// Recomputed on every read from Status and DueDate, the pair the constructor names for it.
        /// </summary>
        public ImageSource StatusIcon => Status.GetImageSource(DueDate);

        /// <summary>
        /// Requires Attachments to be non-null.
        /// </summary>
        public int AttachmentCount => Attachments.Count;
    }
}
