using Newtonsoft.Json;
using System.Collections.Generic;
using ZennoVex.Services.Api.Models.Common;
using System.ComponentModel;

namespace ZennoVex.Services.Api.Models
{
    /// <summary>
    /// Task item as the service sends it, with change notification for the fields a list view binds
    /// to. Only Status, IsSelected and AssignedToUser raise PropertyChanged; the other properties
    /// are plain auto-properties, so a binding to them won't refresh when they are set after the
    /// item is shown.
    /// </summary>
    public class MyWorkTaskItemModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Parameterless constructor used by Newtonsoft.Json to create the object before it fills
        /// the properties from JSON.
        /// </summary>
        public MyWorkTaskItemModel()
        {
        }


        /// <summary>
        /// Every argument is optional, so callers can set only the fields they need. AssigneesCount
        /// and IsOwnedByMe have no parameter here and stay null until set directly.
        /// </summary>
        public MyWorkTaskItemModel(long? distributedTaskId = null, long? predistributedTaskId = null, string itemType = null, string itemSubType = null, string title = null, string description = null, long? estWorkEffort = null, string priority = null, SharedDateDto endDate = null, string status = null, int? statusInt = null, ZennoVexApiModelsCommonUserModel assignedToUser = null, ZennoVexApiModelsCommonUserModel owner = null, ZennoVexApiModelsCommonRoleModel assignedToRole = null, bool? assignedToLoggedInUser = null, IList<MyWorkTaskItemModel> subTasks = null, int? individualsCount = null, int? individualTaskPercentComplete = null, string displayDueDate = null, string statusDB = null, IList<ZennoVexApiModelsCommonUserModel> reviewers = null, SharedDateDto updatedAt = null, string updatedByUser = null, double? percentCompleted = null, SharedDateDto completionDate = null, string completedByUser = null, long? validatorRole = null, long? validatorLevel = null)
        {
            DistributedTaskId = distributedTaskId;
            PredistributedTaskId = predistributedTaskId;
            ItemType = itemType;
            ItemSubType = itemSubType;
            Title = title;
            Description = description;
            EstWorkEffort = estWorkEffort;
            Priority = priority;
            EndDate = endDate;
            Status = status;
            StatusInt = statusInt;
            AssignedToUser = assignedToUser;
            Owner = owner;
            AssignedToRole = assignedToRole;
            AssignedToLoggedInUser = assignedToLoggedInUser;
            SubTasks = subTasks;
            IndividualsCount = individualsCount;
            IndividualTaskPercentComplete = individualTaskPercentComplete;
            DisplayDueDate = displayDueDate;
            StatusDB = statusDB;
            Reviewers = reviewers;
            UpdatedAt = updatedAt;
            UpdatedByUser = updatedByUser;
            PercentCompleted = percentCompleted;
            CompletionDate = completionDate;
            CompletedByUser = completedByUser;
            ValidatorRole = validatorRole;
            ValidatorLevel = validatorLevel;
            // Selection is UI state only and always starts cleared for an item built through this
            // constructor.
            isSelected = false;
        }

        /// <summary>
        /// Gets or Sets DistributedTaskId
        /// </summary>
        [JsonProperty(PropertyName = "distributedTaskId")]
        public long? DistributedTaskId { get; set; }

        /// <summary>
        /// Gets or Sets PredistributedTaskId
        /// </summary>
        [JsonProperty(PropertyName = "predistributedTaskId")]
        public long? PredistributedTaskId { get; set; }

        /// <summary>
        /// Gets or Sets ItemType
        /// </summary>
        [JsonProperty(PropertyName = "itemType")]
        public string ItemType { get; set; }

        /// <summary>
        /// Gets or Sets ItemSubType
        /// </summary>
        [JsonProperty(PropertyName = "itemSubType")]
        public string ItemSubType { get; set; }

        /// <summary>
        /// Gets or Sets Title
        /// </summary>
        [JsonProperty(PropertyName = "title")]
        public string Title { get; set; }

        /// <summary>
        /// Gets or Sets Description
        /// </summary>
        [JsonProperty(PropertyName = "description")]
        public string Description { get; set; }

        /// <summary>
        /// Gets or Sets EstWorkEffort
        /// </summary>
        [JsonProperty(PropertyName = "estWorkEffort")]
        public long? EstWorkEffort { get; set; }

        /// <summary>
        /// Gets or Sets Priority
        /// </summary>
        [JsonProperty(PropertyName = "priority")]
        public string Priority { get; set; }

        /// <summary>
        /// Gets or Sets EndDate
        /// </summary>
        [JsonProperty(PropertyName = "endDate")]
        public SharedDateDto EndDate { get; set; }

        /// <summary>
        /// Backing field for Status. Setting Status goes through the property so that bound views
        /// get notified.
        /// </summary>
        private string status;
        /// <summary>
        /// Gets or Sets Status
        /// </summary>
        [JsonProperty(PropertyName = "status")]
        public string Status
        {
            get
            {
                return status;
            }
            set
            {
                // Raises the event only on a real change, so setting the same text twice notifies
                // nothing. String != compares values, not references.
                if (status != value)
                {
                    status = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Status)));
                }
            }
        }

        private bool isSelected;
        /// <summary>
        /// Kept out of JSON, so a selection made in the list is never sent to the service or read
        /// back from it.
        /// </summary>
        [JsonIgnore]
        public bool IsSelected
        {
            get
            {
                return isSelected;
            }
            set
            {
                // Raises the event only when the selection flips, which keeps a two-way binding
                // from looping.
                if (isSelected != value)
                {
                    isSelected = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsSelected)));
                }
            }
        }

        /// <summary>
        /// Gets or Sets StatusInt
        /// </summary>
        [JsonProperty(PropertyName = "statusInt")]
        public int? StatusInt { get; set; }

        /// <summary>
        /// Backing field for AssignedToUser, so a reassignment can be notified.
        /// </summary>
        private ZennoVexApiModelsCommonUserModel assignedToUser;
        /// <summary>
        /// Gets or Sets AssignedToUser
        /// </summary>
        [JsonProperty(PropertyName = "assignedToUser")]
        public ZennoVexApiModelsCommonUserModel AssignedToUser
        {
            get
            {
                return assignedToUser;
            }
            set
            {
                // Compares with the user model's != operator. Unless that type overloads it, this
                // is a reference check, so a new object with the same data still counts as a
                // change.
                if (assignedToUser!=value)
                {
                    assignedToUser = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(AssignedToUser)));
                }
            }

        }

        /// <summary>
        /// Gets or Sets Owner
        /// </summary>
        [JsonProperty(PropertyName = "owner")]
        public ZennoVexApiModelsCommonUserModel Owner { get; set; }

        /// <summary>
        /// Gets or Sets AssignedToRole
        /// </summary>
        [JsonProperty(PropertyName = "assignedToRole")]
        public ZennoVexApiModelsCommonRoleModel AssignedToRole { get; set; }

        /// <summary>
        /// Gets or Sets AssignedToLoggedInUser
        /// </summary>
        [JsonProperty(PropertyName = "assignedToLoggedInUser")]
        public bool? AssignedToLoggedInUser { get; set; }

        /// <summary>
        /// Gets or Sets SubTasks
        /// </summary>
        [JsonProperty(PropertyName = "subTasks")]
        public IList<MyWorkTaskItemModel> SubTasks { get; set; }

        /// <summary>
        /// Gets or Sets IndividualsCount
        /// </summary>
        [JsonProperty(PropertyName = "individualsCount")]
        public int? IndividualsCount { get; set; }

        /// <summary>
        /// Gets or Sets IndividualTaskPercentComplete
        /// </summary>
        [JsonProperty(PropertyName = "individualTaskPercentComplete")]
        public int? IndividualTaskPercentComplete { get; set; }

        /// <summary>
        /// Gets or Sets DisplayDueDate
        /// </summary>
        [JsonProperty(PropertyName = "displayDueDate")]
        public string DisplayDueDate { get; set; }

        /// <summary>
        /// Gets or Sets StatusDB
        /// </summary>
        [JsonProperty(PropertyName = "statusDB")]
        public string StatusDB { get; set; }

        /// <summary>
        /// Gets or Sets Reviewers
        /// </summary>
        [JsonProperty(PropertyName = "reviewers")]
        public IList<ZennoVexApiModelsCommonUserModel> Reviewers { get; set; }

        /// <summary>
        /// Gets or Sets UpdatedAt
        /// </summary>
        [JsonProperty(PropertyName = "updatedAt")]
        public SharedDateDto UpdatedAt { get; set; }

        /// <summary>
        /// Gets or Sets UpdatedByUser
        /// </summary>
        [JsonProperty(PropertyName = "updatedByUser")]
        public string UpdatedByUser { get; set; }

        /// <summary>
        /// Gets or Sets PercentCompleted
        /// </summary>
        [JsonProperty(PropertyName = "percentCompleted")]
        public double? PercentCompleted { get; set; }

        /// <summary>
        /// Gets or Sets CompletionDate
        /// </summary>
        [JsonProperty(PropertyName = "completionDate")]
        public SharedDateDto CompletionDate { get; set; }

        /// <summary>
        /// Gets or Sets CompletedByUser
        /// </summary>
        [JsonProperty(PropertyName = "completedByUser")]
        public string CompletedByUser { get; set; }

        /// <summary>
        /// Gets or Sets ValidatorRole
        /// </summary>
        [JsonProperty(PropertyName = "validatorRole")]
        public long? ValidatorRole { get; set; }

        /// <summary>
        /// Gets or Sets ValidatorLevel
        /// </summary>
        [JsonProperty(PropertyName = "validatorLevel")]
        public long? ValidatorLevel { get; set; }

        /// <summary>
        /// Gets or Sets AssigneesCount
        /// </summary>
        [JsonProperty(PropertyName = "assigneesCount")]
        public int? AssigneesCount { get; set; }

        /// <summary>
        /// Not part of the JSON. Null means it has not been worked out for this item.
        /// </summary>
        [JsonIgnore]
        public bool? IsOwnedByMe { get; set; }

        /// <summary>
        /// Null while nothing is subscribed; every raise above uses ?. for that case.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
    }
}
