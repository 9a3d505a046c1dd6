/*
 * Follow-up task raised from a store visit. It adds edit and mark flags to the distributed task,
 * plus display text for the assignee and the parent section.
 */
using ZennoVex.Extensions;
using ZennoVex.Models.Common;
using ZennoVex.Models.Tasks;
using ZennoVex.Models.Tasks.DistributedTasks;
using ZennoVex.Resources;
using ZennoVex.Services.App.Services.UserProfiles;

namespace ZennoVex.Models.StoreVisits.Tasks
{
    public class FollowUpTaskVm : DistributedTaskVm
    {
        private bool _isEditMode;

        public bool IsEditMode
        {
            get => _isEditMode;
            set { _isEditMode = value; OnPropertyChanged(); }
        }


        private bool _isMarked;
        public bool IsMarked
        {
            get { return _isMarked; }
            set { _isMarked = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// A role assignment wins over a user: when both are set the role name is shown, and when
        /// neither is set the result is null.
        /// </summary>
        public string AssignedTo => AssignedRole?.Name ?? AssignedUser?.Name;


        /// <summary>
        /// Falls back to the None string when there is no Parent or its section name is blank.
        /// </summary>
        public string GetSectionName => string.IsNullOrWhiteSpace(Parent?.SectionName) ? AppStrings.None : Parent?.SectionName;

        public FollowUpTaskVm()
        {
            // AssignedTo is computed, so it is passed to RedeliverPropertyChanges together with
            // AssignedRole and AssignedUser, the two values it reads.
            this.RedeliverPropertyChanges(nameof(AssignedTo), nameof(AssignedRole), nameof(AssignedUser));
        }
    }
}
