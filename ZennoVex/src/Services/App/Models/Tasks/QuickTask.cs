/*
 * Models a quick task in which three statuses travel twice: as an int under a plain JSON key and
 * as an enum under a key ending in _MF. Each int setter converts the number with ConvertToEnum and
 * hands it to the enum setter. That setter stores the enum and rewrites the int field with
 * Ordinal(), so the two sides agree after any set, and setting the enum directly updates the int
 * the same way. Most flags are written to JSON only when they differ from their default.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Services.App.Models.QuickWalks;
using ZennoVex.Extensions;

namespace ZennoVex.Services.App.Models.Tasks
{
	public class QuickTask : AbstractTask<QuickTaskStatus>
	{
		#region General

		/// <summary>
		/// Nullable to accept a missing or null TaskStatus. After any set, though, it holds
		/// whatever Ordinal() returns for the converted status, so a null passed in may not
		/// survive.
		/// </summary>
		private int? _parentTaskStatusInt;
		/// <summary>
		/// JSON, Web API, Parent task status Int.
		/// </summary>
		[JsonProperty(PropertyName = "TaskStatus")]
		public int? ParentTaskStatusInt
		{
			get => _parentTaskStatusInt;
			set
			{
				_parentTaskStatusInt = value;
				// Example: setting 3 stores 3 and converts it, then the ParentTaskStatus setter
				// overwrites the field with that status's Ordinal(). The stored int is therefore
				// the round-tripped value rather than the raw input.
				ParentTaskStatus = _parentTaskStatusInt.ConvertToEnum<CorporateTaskStatus>();
			}
		}

		/// <summary>
		/// Starts at the enum's default while _parentTaskStatusInt starts null, so the two agree
		/// only after one of the setters has run.
		/// </summary>
		private CorporateTaskStatus _parentTaskStatus;
		/// <summary>
		/// Database, App, Status.
		/// </summary>
		[Ignore]
		[JsonProperty(PropertyName = "TaskStatus_MF", DefaultValueHandling = DefaultValueHandling.Ignore)]
		public CorporateTaskStatus ParentTaskStatus
		{
			get => _parentTaskStatus;
			set
			{
				_parentTaskStatus = value;
				_parentTaskStatusInt = _parentTaskStatus.Ordinal();
			}
		}

		private int _quickWalkStatusInt;
		/// <summary>
		/// JSON, Web API, Status Int.
		/// </summary>
		[JsonProperty(PropertyName = "QuickWalkStatus")]
		public int QuickWalkStatusInt
		{
			get => _quickWalkStatusInt;
			set
			{
				_quickWalkStatusInt = value;
				// Same round trip as ParentTaskStatusInt: the raw number is converted, and the
				// QuickWalkStatus setter replaces it with the enum's Ordinal().
				QuickWalkStatus = _quickWalkStatusInt.ConvertToEnum<QuickWalkStatus>();
			}
		}

		private QuickWalkStatus _quickWalkStatus;
		/// <summary>
		/// Database, App, Status.
		/// </summary>
		[Ignore]
		[JsonProperty(PropertyName = "QuickWalkStatus_MF", DefaultValueHandling = DefaultValueHandling.Ignore)]
		public QuickWalkStatus QuickWalkStatus
		{
			get => _quickWalkStatus;
			set
			{
				_quickWalkStatus = value;
				// Runs when JSON supplies QuickWalkStatus_MF or code sets the enum. If both keys
				// arrive, whichever Newtonsoft reads last decides the value.
				_quickWalkStatusInt = _quickWalkStatus.Ordinal();
			}
		}

		private int _quickWalkTaskTypeInt;
		/// <summary>
		/// JSON, Web API, Quick walk task type Int.
		/// </summary>
		[JsonProperty(PropertyName = "QuickWalkTaskType")]
		public int QuickWalkTaskTypeInt
		{
			get => _quickWalkTaskTypeInt;
			set
			{
				_quickWalkTaskTypeInt = value;
				// Same int-to-enum round trip, here for the task type.
				QuickWalkTaskType = _quickWalkTaskTypeInt.ConvertToEnum<QuickWalkTaskType>();
			}
		}

		private QuickWalkTaskType _quickWalkTaskType;
		/// <summary>
		/// Database, App, Status.
		/// </summary>
		[Ignore]
		[JsonProperty(PropertyName = "QuickWalkTaskType_MF", DefaultValueHandling = DefaultValueHandling.Ignore)]
		public QuickWalkTaskType QuickWalkTaskType
		{
			get => _quickWalkTaskType;
			set
			{
				_quickWalkTaskType = value;
				_quickWalkTaskTypeInt = _quickWalkTaskType.Ordinal();
			}
		}

		/// <summary>
		/// LocationId is a string while SelectedLocationId is a long; they come from separate keys
		/// and nothing here links them.
		/// </summary>
		[JsonProperty(PropertyName = "LocationId")]
		public string LocationId { get; set; }

		/// <summary>
		/// With DefaultValueHandling.Ignore, a value of 0 is left out when serializing, as are the
		/// false flags and null references below that carry the same setting.
		/// </summary>
		[JsonProperty(PropertyName = "SelectedLocationId", DefaultValueHandling = DefaultValueHandling.Ignore)]
		public long SelectedLocationId { get; set; }

		[JsonProperty(PropertyName = "Location", DefaultValueHandling = DefaultValueHandling.Ignore)]
		public Location Location { get; set; }

		[JsonProperty(PropertyName = "Attachments", DefaultValueHandling = DefaultValueHandling.Ignore)]
		public List<Attachment> Attachments { get; set; }

		[JsonProperty(PropertyName = "IsAssignedToMyself", DefaultValueHandling = DefaultValueHandling.Ignore)]
		public bool IsAssignedToMyself { get; set; }

		[JsonProperty(PropertyName = "IsQuickWalkTask", DefaultValueHandling = DefaultValueHandling.Ignore)]
		public bool IsQuickWalkTask { get; set; }

		[JsonProperty(PropertyName = "IsStoreVisitTask", DefaultValueHandling = DefaultValueHandling.Ignore)]
		public bool IsStoreVisitTask { get; set; }

		[JsonProperty(PropertyName = "NotifyRecieverOnTaskAssigned", DefaultValueHandling = DefaultValueHandling.Ignore)]
		public bool NotifyRecieverOnTaskAssigned { get; set; }

		[JsonProperty(PropertyName = "NotifyCreatorOnTaskCompleted", DefaultValueHandling = DefaultValueHandling.Ignore)]
		public bool NotifyCreatorOnTaskCompleted { get; set; }

		[JsonProperty(PropertyName = "AutoNudge", DefaultValueHandling = DefaultValueHandling.Ignore)]
		public bool AutoNudge { get; set; }

		/// <summary>
		/// Nullable, so under Ignore a null is omitted on write while 0 is still written.
		/// </summary>
		[JsonProperty(PropertyName = "AutoNudgeDays", DefaultValueHandling = DefaultValueHandling.Ignore)]
		public long? AutoNudgeDays { get; set; }

		[JsonProperty(PropertyName = "NotifyOwnerIfOverdue", DefaultValueHandling = DefaultValueHandling.Ignore)]
		public bool NotifyOwnerIfOverdue { get; set; }

		[JsonProperty(PropertyName = "NotifyOwnerOnDistribution", DefaultValueHandling = DefaultValueHandling.Ignore)]
		public bool NotifyOwnerOnDistribution { get; set; }

		[JsonProperty(PropertyName = "NotifyReceiverOnDistribution", DefaultValueHandling = DefaultValueHandling.Ignore)]
		public bool NotifyReceiverOnDistribution { get; set; }

		/// <summary>
		/// Has no DefaultValueHandling, so it is written even when null.
		/// </summary>
		[JsonProperty(PropertyName = "SectionName")]
		public string SectionName { get; set; }

		#endregion

		#region Status

		[JsonProperty(PropertyName = "CreatedAt")]
		public DateTime? CreatedAt { get; set; }

		/// <summary>
		/// From here to the end, properties use the serializer's default handling and are written
		/// even when null or zero.
		/// </summary>
		[JsonProperty(PropertyName = "OriginalAssigned")]
		public User OriginalAssigned { get; set; }

		[JsonProperty(PropertyName = "CompletedBy")]
		public User CompletedBy { get; set; }

		[JsonProperty(PropertyName = "CompletedAt")]
		public DateTime? CompletedAt { get; set; }

		#endregion

		#region Details API

		[JsonProperty(PropertyName = "CommentsCount")]
		public int CommentsCount { get; set; }

		#endregion

		#region DTO

		[JsonProperty(PropertyName = "QuickWalkId")]
		public string QuickWalkId { get; set; }

		[JsonProperty(PropertyName = "ParentTaskId")]
		public string ParentTaskId { get; set; }

		[JsonProperty(PropertyName = "StoreVisitId")]
		public string StoreVisitId { get; set; }

		[JsonProperty(PropertyName = "QuickWalkName")]
		public string QuickWalkName { get; set; }

		[JsonProperty(PropertyName = "StoreVisitName")]
		public string StoreVisitName { get; set; }

		[JsonProperty(PropertyName = "LocationName")]
		public string LocationName { get; set; }

		[JsonProperty(PropertyName = "SectionId")]
		public string SectionId { get; set; }

		[JsonProperty(PropertyName = "QuestionId")]
		public string QuestionId { get; set; }

		[JsonProperty(PropertyName = "QuestionName")]
		public string QuestionName { get; set; }

		[JsonProperty(PropertyName = "IsJustReadComments")]
		public bool IsJustReadComments { get; set; }

		[JsonProperty(PropertyName = "ActionComment")]
		public Comment ActionComment { get; set; }

		[JsonProperty(PropertyName = "Attachment")]
		public Attachment Attachment { get; set; }

        [JsonProperty(PropertyName = "IsAutoCreated")]
        public bool IsAutoCreated { get; set; }

        #endregion
	}
}
