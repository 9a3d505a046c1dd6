using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using ZennoVex.Services.Api.Models.Common;
using ZennoVex.Services.Api.Networking;

namespace ZennoVex.Services.Api.Models.Tasks.TaskLists
{
	/// <summary>
	/// One row of a task list. Date fields come from the raw strings and use the fault-tolerant
	/// converter.
	/// </summary>
	public class TaskListItemDto
	{
		/// <summary>
		/// Gets or sets the identifier of the task.
		/// </summary>
		[JsonProperty(PropertyName = "id")]
		public long? Id { get; set; }

		/// <summary>
		/// Gets or sets the title of the task.
		/// </summary>
		[JsonProperty(PropertyName = "title")]
		public string Title { get; set; }

		/// <summary>
		/// Gets or sets the priority.
		/// </summary>
		[JsonProperty(PropertyName = "priority")]
		public int Priority { get; set; }

		/// <summary>
		/// Gets or sets the status string of the task.
		/// </summary>
		[JsonProperty(PropertyName = "statusStr")]
		public string StatusStr { get; set; }

		/// <summary>
		/// Gets or sets the location identifier of the creation.
		/// </summary>
		[JsonProperty(PropertyName = "createdByLocationId")]
		public long? CreatedByLocationId { get; set; }

		/// <summary>
		/// Gets or sets the start date of the task.
		/// </summary>
		[JsonProperty(PropertyName = "startDateRaw")]
		[JsonConverter(typeof(FaultTolerantDateTimeConverter))]
		// ReSharper disable once InconsistentNaming
		public DateTime? StartDate { get; set; }

		/// <summary>
		/// Gets or sets the due date of the task.
		/// </summary>
		[JsonProperty(PropertyName = "dueDateRaw")]
		[JsonConverter(typeof(FaultTolerantDateTimeConverter))]
		// ReSharper disable once InconsistentNaming
		public DateTime? DueDate { get; set; }

		/// <summary>
		/// Gets or sets the distribution target.
		/// </summary>
		[JsonProperty(PropertyName = "distributionTarget")]
		public string DistributionTarget { get; set; }

		/// <summary>
		/// Gets or sets the distribution date.
		/// </summary>
		[JsonProperty(PropertyName = "distributionDateRaw")]
		[JsonConverter(typeof(FaultTolerantDateTimeConverter))]
		// ReSharper disable once InconsistentNaming
		public DateTime? DistributionDate { get; set; }

		/// <summary>
		/// Gets or sets the users list.
		/// </summary>
		/// <value>The users.</value>
		[JsonProperty(PropertyName = "users")]
		public IList<UserDto> Users { get; set; }

		/// <summary>
		/// Gets or sets the users count.
		/// </summary>
		/// <value>The users count.</value>
		[JsonProperty(PropertyName = "usersCount")]
		public int UsersCount { get; set; }

		/// <summary>
		/// Gets or sets the locations.
		/// </summary>
		/// <value>The locations.</value>
		[JsonProperty(PropertyName = "locations")]
		public IList<LocationDto> Locations { get; set; }

		/// <summary>
		/// Gets or sets the role.
		/// </summary>
		/// <value>The role.</value>
		[JsonProperty(PropertyName = "role")]
		public RoleDto Role { get; set; }

		/// <summary>
		/// Gets or sets the owner of the task.
		/// </summary>
		/// <value>The owner.</value>
		[JsonProperty(PropertyName = "owner")]
		public UserDto Owner { get; set; }

		/// <summary>
		/// Gets or sets the (estimated) work effort.
		/// </summary>
		/// <value>The (estimated) work effort.</value>
		[JsonProperty(PropertyName = "estWorkEffort")]
		public int? EstWorkEffort { get; set; }

		/// <summary>
		/// Gets or sets the count of subtasks.
		/// </summary>
		/// <value>The count of subtasks.</value>
		[JsonProperty(PropertyName = "subTasksCount")]
		public int SubTasksCount { get; set; }

		/// <summary>
		/// Gets or sets the UpdatedAt date.
		/// </summary>
		[JsonProperty(PropertyName = "updatedAtRaw")]
		[JsonConverter(typeof(FaultTolerantDateTimeConverter))]
		// ReSharper disable once InconsistentNaming
		public DateTime? UpdatedAt { get; set; }

		/// <summary>
		/// Gets or sets the type of distribution.
		/// </summary>
		[JsonProperty(PropertyName = "distributionType")]
		public int DistributionType { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether the task is role based.
		/// </summary>
		[JsonProperty(PropertyName = "isRoleBasedTask")]
		public bool IsRoleBasedTask { get; set; }

		/// <summary>
		/// Gets or sets user distribution scope.
		/// </summary>
		[JsonProperty(PropertyName = "distributionScope")]
		public int DistributionScope { get; set; }

		/// <summary>
		/// Gets or sets parent quick walk identifier.
		/// </summary>
		[JsonProperty(PropertyName = "parentQuickWalkId")]
		public long? ParentQuickWalkId { get; set; }

		/// <summary>
		/// Gets or sets parent store visit identifier.
		/// </summary>
		[JsonProperty(PropertyName = "parentStoreVisitId")]
		public long? ParentStoreVisitId { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether the task has any distribution that is a Store Visit
		/// </summary>
		[JsonProperty(PropertyName = "isStoreVisit")]
		public bool IsStoreVisit { get; set; }

		/// <summary>
		/// Flags a task shown as a communication rather than actionable work.
		/// </summary>
		[JsonProperty(PropertyName = "isCommunication")]
		public bool IsCommunication { get; set; }
	}
}
