/*
 * Wraps a ValidationTask as a bindable corporate task, copying and reshaping its fields into
 * properties that raise change notices. The parameterless constructor creates an empty task marked
 * Closed. The other constructor keeps the source as Data and fills each display property from it.
 */
using System;
using ZennoVex.Resources;
using ZennoVex.Services.App.Models.Tasks;

namespace ZennoVex.Models.Tasks.CorporateTasks
{
    public sealed class CorporateTaskData : TaskApiVm<ValidationTask,CorporateTaskStatusVm>
    {
        private double _percentComplete;
        private string _distributedScopeLabel = string.Empty;
        private int _distributionScope;
        private string _roleName = string.Empty;
        /// <summary>
        /// Defaults to the moment the object is built. The copying constructor overwrites it from
        /// DueDate.
        /// </summary>
        private DateTime _endDate = DateTime.Now;

        public double PercentComplete
        {
            get => _percentComplete;
            set
            {
                _percentComplete = value;
                OnPropertyChanged(nameof(PercentComplete));
            }
        }

        public string DistributedScopeLabel
        {
            get => _distributedScopeLabel;
            set
            {
                _distributedScopeLabel = value;
                OnPropertyChanged(nameof(DistributedScopeLabel));
            }
        }

        public int DistributionScope
        {
            get => _distributionScope;
            set
            {
                _distributionScope = value;
                OnPropertyChanged(nameof(DistributionScope));
            }
        }

        public string RoleName
        {
            get => _roleName;
            set
            {
                _roleName = value;
                OnPropertyChanged(nameof(RoleName));
            }
        }

        public DateTime EndDate
        {
            get => _endDate;
            set
            {
                _endDate = value;
                OnPropertyChanged(nameof(EndDate));
            }
        }

        public long? RecurringTaskId { get; set; }

        public CorporateTaskData()
        {
            Data = new ValidationTask();
            Status = CorporateTaskStatusVm.Closed;
        }

        public CorporateTaskData(ValidationTask source)
        {
            Data = source;

            // Any exception raised while reading the status is swallowed, so Status keeps its
            // default. Casting an int to an enum does not check the value, so an unknown number
            // becomes an unnamed enum value.
            try
            {
                Status = (CorporateTaskStatusVm) Data.StatusInt;
            }
            catch
            {
            }

            Id = Data.Id;
            Title = Data.Title;
            Priority = (PriorityVm) Data.Priority;
            // A null PercentComplete becomes 0. Math.Round with one digit uses banker's rounding:
            // 66.666 gives 66.7, and 12.25 gives 12.2.
            PercentComplete = Math.Round(Data.PercentComplete ?? 0.0, 1);
            // Only the Location distribution type is labeled Location. Every other value,
            // including unknown ones, is labeled Individual.
            DistributedScopeLabel = Data.DistributionScope == (int)DistributionType.Location
                ? AppStrings.Location
                : AppStrings.Individual;
            // A null Role makes RoleName null, which replaces its empty-string default.
            RoleName = Data.Role?.Name;
            StartDate = Data.StartDate;
            DueDate = Data.DueDate;
            // A null DueDate gives DateTime.MinValue here, while DueDate itself stays null.
            EndDate = Data.DueDate.GetValueOrDefault();
            // A null description is stored as an empty string.
            Description = !string.IsNullOrEmpty(Data.Description) ? Data.Description : "";
        }
    }
}
