/*
 * Presents one validation task as bindable display text and images. Initialize takes the task from
 * the navigation data and, when it is a ValidationTask, InitData turns dates, people, departments,
 * work effort, priority and type into formatted strings. Missing values mostly become "-".
 * SetOwnedBy and SetCreatedBy set the names at once but load the profile pictures asynchronously,
 * so the images can change after Initialize has returned. Each property setter raises a change
 * notification. The two computed flags are read from the stored task and the user settings.
 */
using System.Linq;
using ZennoVex.Extensions;
using ZennoVex.Models.Tasks;
using ZennoVex.Providers.Picture;
using ZennoVex.Services.App.Models.Tasks;
using ZennoVex.ViewModels.BaseViewModels;
using Xamarin.Forms;

namespace ZennoVex.ViewModels.Tasks.ValidationTask.ValidationTaskFullDetails
{
    public class ValidationTaskFullDetailsViewModel: BaseViewModel
    {
        /// <summary>
        /// The backing fields start as empty strings, so bound views show nothing until InitData
        /// runs. Every setter raises PropertyChanged, even when the value has not changed.
        /// </summary>
        private string _validateByDate = string.Empty;

        public string ValidateByDate
        {
            get => _validateByDate;

            set
            {
                _validateByDate = value;
                OnPropertyChanged(nameof(ValidateByDate));
            }
        }

        private string _startDate = string.Empty;

        public string StartDate
        {
            get => _startDate;

            set
            {
                _startDate = value;
                OnPropertyChanged(nameof(StartDate));
            }
        }

        private string _distributedDate = string.Empty;

        public string DistributedDate
        {
            get => _distributedDate;

            set
            {
                _distributedDate = value;
                OnPropertyChanged(nameof(DistributedDate));
            }
        }

        private string _createdDate = string.Empty;

        public string CreatedDate
        {
            get => _createdDate;

            set
            {
                _createdDate = value;
                OnPropertyChanged(nameof(CreatedDate));
            }
        }

        private string _responsibility = string.Empty;

        public string Responsibility
        {
            get => _responsibility;

            set
            {
                _responsibility = value;
                OnPropertyChanged(nameof(Responsibility));
            }
        }

        /// <summary>
        /// A placeholder image is shown until the owner picture loads, and it stays when the task
        /// has no owner.
        /// </summary>
        private ImageSource _ownedByImage = ImageSource.FromFile("no_account_photo.png");

        public ImageSource OwnedByImage
        {
            get => _ownedByImage;
            set
            {
                _ownedByImage = value;
                OnPropertyChanged(nameof(OwnedByImage));
            }
        }

        private string _ownedBy = string.Empty;

        public string OwnedBy
        {
            get => _ownedBy;

            set
            {
                _ownedBy = value;
                OnPropertyChanged(nameof(OwnedBy));
            }
        }

        private ImageSource _createdByImage = ImageSource.FromFile("no_account_photo.png");

        public ImageSource CreatedByImage
        {
            get => _createdByImage;
            set
            {
                _createdByImage = value;
                OnPropertyChanged(nameof(CreatedByImage));
            }
        }

        private string _createdBy = string.Empty;

        public string CreatedBy
        {
            get => _createdBy;

            set
            {
                _createdBy = value;
                OnPropertyChanged(nameof(CreatedBy));
            }
        }

        private string _createdLocation = string.Empty;

        public string CreatedLocation
        {
            get => _createdLocation;

            set
            {
                _createdLocation = value;
                OnPropertyChanged(nameof(CreatedLocation));
            }
        }

        private string _distributedTo = string.Empty;

        public string DistributedTo
        {
            get => _distributedTo;

            set
            {
                _distributedTo = value;
                OnPropertyChanged(nameof(DistributedTo));
            }
        }

        private string _department = string.Empty;

        public string Department
        {
            get => _department;

            set
            {
                _department = value;
                OnPropertyChanged(nameof(Department));
            }
        }

        private string _distributionDepartment = string.Empty;

        public string DistributionDepartment
        {
            get => _distributionDepartment;

            set
            {
                _distributionDepartment = value;
                OnPropertyChanged(nameof(DistributionDepartment));
            }
        }

        private string _estimatedWorkEffort = string.Empty;

        public string EstimatedWorkEffort
        {
            get => _estimatedWorkEffort;

            set
            {
                _estimatedWorkEffort = value;
                OnPropertyChanged(nameof(EstimatedWorkEffort));
            }
        }

        private bool _isActualWorkEffortStackVisible = false;

        public bool IsActualWorkEffortStackVisible
        {
            get => _isActualWorkEffortStackVisible;

            set
            {
                _isActualWorkEffortStackVisible = value;
                OnPropertyChanged(nameof(IsActualWorkEffortStackVisible));
            }
        }

        private string _actualWorkEffort = string.Empty;

        public string ActualWorkEffort
        {
            get => _actualWorkEffort;

            set
            {
                _actualWorkEffort = value;
                OnPropertyChanged(nameof(ActualWorkEffort));
            }
        }

        private string _priority = string.Empty;

        public string Priority
        {
            get => _priority;

            set
            {
                _priority = value;
                OnPropertyChanged(nameof(Priority));
            }
        }

        private string _type = string.Empty;

        public string Type
        {
            get => _type;

            set
            {
                _type = value;
                OnPropertyChanged(nameof(Type));
            }
        }

        /// <summary>
        /// Null propagation makes this false when TaskModel or its department list is null, because
        /// a lifted comparison with null is false. One department gives false and two give true. It
        /// has no setter, so InitData raises its change notification by hand.
        /// </summary>
        public bool IsDistributionDepartmentExpandable => TaskModel?.DistributionDepartments?.Count > 1;

        /// <summary>
        /// This is read from the user settings on every get and is not stored. No change
        /// notification is raised for it here.
        /// </summary>
        public bool IsDistributionDepartmentVisible => UserProfileService.Settings.UserSettings.DistributionDepartmentsEnabled;
        /// <summary>
        /// Initialize sets this from the navigation data. InitData and both Set methods dereference
        /// it without checks, so they must run only after the null check in Initialize.
        /// </summary>
        public Services.App.Models.Tasks.ValidationTask TaskModel { get; set; }

        public ValidationTaskFullDetailsViewModel() { }

        /// <summary>
        /// IsBusy is reset in finally, so it drops back to false even on the early return. That
        /// return happens when the navigation data is not a ValidationTask, and it leaves every
        /// field at its default. Picture loads started by InitData are not awaited and may finish
        /// after IsBusy is false.
        /// </summary>
        public override void Initialize(object navigationData)
        {
            base.Initialize();

            try
            {
                IsBusy = true;

                // The `as` cast gives null for any other type and for null navigation data.
                TaskModel = navigationData as Services.App.Models.Tasks.ValidationTask;

                if (null == TaskModel)
                    return;

                InitData();
            }
            finally
            {
                IsBusy = false;
            }
        }

        void InitData()
        {
            // The due date uses the "or no date" formatter. The start date goes through
            // GetValueOrDefault, so a missing start date is formatted as the default DateTime
            // rather than as no-date text.
            ValidateByDate = TaskModel.ValidationDueDate.ToDateTimeFormatOrNoDate();
            StartDate = TaskModel.StartDate.GetValueOrDefault().ToDateTimeFormat();
            DistributedDate = TaskModel.DistributionDate.ToDateTimeFormat();
            CreatedDate = TaskModel.CreatedAt.ToDateTimeFormat();
            // Responsibility falls back to an empty string, unlike most other text fields, which
            // fall back to "-".
            Responsibility = TaskModel.Role?.Name ?? string.Empty;

            // Both calls are async void. Each name is assigned before the first await, but its
            // picture is set only when GetUserProfilePicture completes, and InitData never
            // observes an exception from that call.
            SetOwnedBy();
            SetCreatedBy();

            CreatedLocation = TaskModel.Location?.Name ?? "-";
            DistributedTo = TaskModel.DistributionScopeStr ?? "-";
            Department = TaskModel.Department?.Name ?? "-";

            // The names are joined only when every department is non-null, so one null entry turns
            // the whole field into "-". For example, departments named A and B give "A, B". An
            // empty list passes All and gives an empty string.
            if (TaskModel.DistributionDepartments != null && TaskModel.DistributionDepartments.All(x => x != null))
                DistributionDepartment = string.Join(", ", TaskModel.DistributionDepartments.Select(x => x.Name));
            else
                DistributionDepartment = "-";

            if (TaskModel.EstWorkEffort.HasValue)
            {
                EstimatedWorkEffort = TaskModel.EstWorkEffort.GetValueOrDefault().ToWorkEffort();
            }
            else
            {
                EstimatedWorkEffort = "-";
            }

            // This is reset first, so a value of zero or less leaves the stack hidden.
            IsActualWorkEffortStackVisible = false;

            if (TaskModel.AverageData?.AverageActualWorkEffort != null)
            {
                // FromMinutes(n).TotalSeconds equals n * 60, so this is true only for a positive
                // value. A value of 3 gives 180 seconds and shows the stack. A value of 0 keeps it
                // hidden, though ActualWorkEffort is still formatted.
                if (System.TimeSpan.FromMinutes((int)TaskModel.AverageData.AverageActualWorkEffort).TotalSeconds > 0)
                {
                    IsActualWorkEffortStackVisible = true;
                }

                ActualWorkEffort = ((int)TaskModel?.AverageData?.AverageActualWorkEffort).ToWorkEffort();
            }
            else
            {
                ActualWorkEffort = "-";
            }

            // Priority is converted to int and mapped onto PriorityVm, and the enum member's name
            // becomes the shown text.
            Priority = System.Convert.ToInt32(TaskModel.Priority).ConvertToEnum<PriorityVm>().ToString();
            Type = TaskModel.Type?.Name ?? "-";

            OnPropertyChanged(nameof(IsDistributionDepartmentExpandable));
        }

        /// <summary>
        /// The creator photo is fetched through Picture using the creator Id after ToNullableLong.
        /// Without a creator, the placeholder image and "-" are shown.
        /// </summary>
        private async void SetCreatedBy()
        {
            if (TaskModel.Creator != null)
            {
                CreatedBy = TaskModel.Creator.Name ?? "-";
                CreatedByImage = await new Picture().GetUserProfilePicture(TaskModel.Creator.Id.ToNullableLong(), TaskModel.Creator.Photo);
            }
            else
            {
                CreatedByImage = ImageSource.FromFile("no_account_photo.png");
                CreatedBy = "-";
            }
        }

        /// <summary>
        /// This follows the same flow as SetCreatedBy, but for the task owner and the owner fields.
        /// </summary>
        private async void SetOwnedBy()
        {
            if (TaskModel.Owner != null)
            {
                OwnedBy = TaskModel.Owner.Name ?? "-";
                OwnedByImage = await new Picture().GetUserProfilePicture(TaskModel.Owner.Id.ToNullableLong(), TaskModel.Owner.Photo);
            }
            else
            {
                OwnedByImage = ImageSource.FromFile("no_account_photo.png");
                OwnedBy = "-";
            }
        }
    }
}
