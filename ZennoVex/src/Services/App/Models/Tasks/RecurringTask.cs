/*
 * Maps a recurring task template to and from JSON, and localizes it for the current user. The
 * template holds the schedule (RecurringSettings), the distribution target, validation and
 * requirement flags, and per-language translations. Each int property is the JSON field; its
 * setter converts the value to the enum through ConvertToEnum, and the enum setter casts back, so
 * setting either side keeps the pair in step. SetTranslations reads the user's ISO code through
 * Splat's Locator and copies the non-empty title and description. It then hands off to each
 * subtask and rebuilds the translation's requirement list from Requirements, so call it only after
 * Translations, SubTasks and Requirements are filled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Splat;
using ZennoVex.Extensions;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Services.App.Models.Tasks.Requirements;
using ZennoVex.Services.App.Services.UserProfiles;


namespace ZennoVex.Services.App.Models.Tasks
{
	/// <summary>
	/// Template for a recurring series of tasks; its int/enum pairs mirror one another the same way
	/// as in QuickTask.
	/// </summary>
	public class RecurringTask : AbstractTask<RecurringTaskStatus>
	{
		#region General

		[JsonProperty(PropertyName = "CreatedAt")]
		public DateTime? CreatedAt { get; set; }

        /// <summary>
        /// Starts at 0, and _distributionListType starts at the enum's zero value, so the pair
        /// agrees before either is set.
        /// </summary>
        private int _distributionListTypeInt;
		[JsonProperty(PropertyName = "DistributionListType")]
		public int DistributionListTypeInt
		{
			get => _distributionListTypeInt;
			set
			{
				// The raw value is stored first, but the enum setter below overwrites it with the
				// cast of whatever ConvertToEnum returned. The final int can therefore differ from
				// the value read from JSON.
				_distributionListTypeInt = value;
				DistributionListType = _distributionListTypeInt.ConvertToEnum<DistributionLocations>();
			}
		}

        /// <summary>
        /// Holds no JSON attribute of its own; callers should set the distribution choice through
        /// this property or the int, never the backing fields, or the two drift apart.
        /// </summary>
        private DistributionLocations _distributionListType;
        public DistributionLocations DistributionListType
        {
            get => _distributionListType;
			set
			{
				_distributionListType = value;
				_distributionListTypeInt = (int)_distributionListType;
			}
		}

        private int _distributionScopeInt;
        [JsonProperty(PropertyName = "DistributionScope")]
		public int DistributionScopeInt
		{
			get => _distributionScopeInt;
			set
			{
				_distributionScopeInt = value;
				// Same round trip as DistributionListTypeInt: after this call
				// _distributionScopeInt equals (int)DistributionScope, not necessarily the
				// incoming value.
				DistributionScope = _distributionScopeInt.ConvertToEnum<DistributionType>();
			}
		}

        private DistributionType _distributionScope;
        public DistributionType DistributionScope
        {
            get => _distributionScope;
			set
			{
				_distributionScope = value;
				_distributionScopeInt = (int)_distributionScope;
			}
		}

		[JsonProperty(PropertyName = "EstWorkEffort")]
		public long? EstWorkEffort { get; set; }

		[JsonProperty(PropertyName = "NotifyOwnerOnDistribution")]
		public bool NotifyOwnerOnDistribution { get; set; }

		[JsonProperty(PropertyName = "NotifyReceiverOnDistribution")]
		public bool NotifyReceiverOnDistribution { get; set; }

		[JsonProperty(PropertyName = "UpdatedAt")]
		public DateTime? UpdatedAt { get; set; }

		[JsonProperty(PropertyName = "Type")]
		public TaskCategory Type { get; set; }

		[JsonProperty(PropertyName = "Role")]
		public Role Role { get; set; }

		[JsonProperty(PropertyName = "Level")]
		public Level Level { get; set; }

		[JsonProperty(PropertyName = "Department")]
		public CorporateDepartment Department { get; set; }

		#endregion

		#region DTO 

		[JsonProperty(PropertyName = "Name")]
		public string Name { get; set; }

		[JsonProperty(PropertyName = "Owner")]
		public User Owner { get; set; }

		/// <summary>
		/// Exclusion and inclusion lists adjust the chosen DistributionListType; either may be
		/// null.
		/// </summary>
		[JsonProperty(PropertyName = "ExclDistrLocations")]
		public IEnumerable<Location> ExclDistrLocations { get; set; }

		[JsonProperty(PropertyName = "InclDistrLocations")]
		public IEnumerable<Location> InclDistrLocations { get; set; }

		[JsonProperty(PropertyName = "SavedDistrList")]
		public SavedDistribution SavedDistrList { get; set; }

		/// <summary>
		/// SetTranslations calls SetTranslations on every subtask here, so each subtask is
		/// localized only when its parent task is.
		/// </summary>
		[JsonProperty(PropertyName = "SubTasks")]
		public List<Subtask> SubTasks { get; set; }

		/// <summary>
		/// Reported apart from SubTasks, so it may not match SubTasks.Count.
		/// </summary>
		[JsonProperty(PropertyName = "SubTasksCount")]
		public long? SubTasksCount { get; set; }

		/// <summary>
		/// SetTranslations enumerates this sequence twice, once for Count() and once to copy
		/// titles, so a lazily produced sequence would be evaluated twice.
		/// </summary>
		[JsonProperty(PropertyName = "Requirements")]
		public IEnumerable<Requirement> Requirements { get; set; }
        #endregion

        #region (v4.0) implement missing members from API

        [JsonProperty(PropertyName = "SupportGroupId")]
        public long? SupportGroupId { get; set; }
        
        /// <summary>
        /// Has no initializer, unlike StartStopSettings inside it, so it stays null unless JSON or
        /// a caller supplies it.
        /// </summary>
        [JsonProperty(PropertyName = "RecurringSettings")]
        public RecurringSettings RecurringSettings { get; set; }
        
        [JsonProperty(PropertyName = "Location")]
        public Location Location { get; set; }
        
        [JsonProperty(PropertyName = "InternalComment")]
        public string InternalComment { get; set; }
        
        [JsonProperty(PropertyName = "PrimaryLanguageIsoCode")]
        public string PrimaryLanguageIsoCode { get; set; }
        
        [JsonProperty(PropertyName = "ActualWorkEffortRequired")]
        public bool ActualWorkEffortRequired { get; set; }
        
        [JsonProperty(PropertyName = "CommentRequired")]
        public bool CommentRequired { get; set; }
        
        [JsonProperty(PropertyName = "FilesRequired")]
        public bool FilesRequired { get; set; }
        
        [JsonProperty(PropertyName = "FilesText")]
        public string FilesText { get; set; }
        
        [JsonProperty(PropertyName = "FormRequired")]
        public bool FormRequired { get; set; }
        
        [JsonProperty(PropertyName = "IsDeleted")]
        public bool IsDeleted { get; set; }
        
        [JsonProperty(PropertyName = "Notes")]
        public string Notes { get; set; }
        
        [JsonProperty(PropertyName = "QualityRatingRequired")]
        public bool QualityRatingRequired { get; set; }
        
        [JsonProperty(PropertyName = "HelpTicketIntegrationEnabled")]
        public bool HelpTicketIntegrationEnabled { get; set; }
        
        [JsonProperty(PropertyName = "MultilingualStatusStr")]
        public string MultilingualStatusStr { get; set; }
        
        [JsonProperty(PropertyName = "TaskValidationEnabled")]
        public bool TaskValidationEnabled { get; set; }
        
        [JsonProperty(PropertyName = "ValidatorRole")]
        public Role ValidatorRole { get; set; }
        
        [JsonProperty(PropertyName = "ValidatorLevel")]
        public Level ValidatorLevel { get; set; }
        
        [JsonProperty(PropertyName = "ValidationText")]
        public string ValidationText { get; set; }
        
        [JsonProperty(PropertyName = "ValidationDueDateOffset")]
        public int? ValidationDueDateOffset { get; set; }
        
        [JsonProperty(PropertyName = "DistributionDepartments")]
        public List<DistributionDepartment> DistributionDepartments { get; set; }
        
        #endregion

        #region Translations

        /// <summary>
        /// Keys are compared with the user's ISO code under the dictionary's default string
        /// comparer, so a key must match exactly, including case, to be used.
        /// </summary>
        [JsonProperty(PropertyName = "Translations")]
		public Dictionary<string, RecurringTranslation> Translations { get; set; }

		/// <summary>
		/// Set task translations to default I18N.
		/// </summary>
		public override void SetTranslations()
		{
			// Like the other SetTranslations methods, a null Translations leaves the task
			// untranslated.
			var isoCode = Locator.Current
				.GetService<IUserProfileService>()
				.GetUserIsoCode();

			// With no entry for the user's language, nothing changes, and subtasks and
			// requirements are skipped as well.
			if (Translations == null || !Translations.ContainsKey(isoCode))
			{
				// Unlike DistributedTask, there is no fallback to the first available language;
				// the task keeps the text it was loaded with.
				return;
			}

			var taskTranslation = Translations[isoCode];

			// The null-conditional Task guards a translation with no Task block; an empty string
			// keeps the current Title rather than blanking it.
			if (!string.IsNullOrEmpty(taskTranslation.Task?.Title))
			{
				Title = taskTranslation.Task.Title;
			}

			if (!string.IsNullOrEmpty(taskTranslation.Task?.Description))
			{
				Description = taskTranslation.Task.Description;
			}

			// Translate recurring subtasks
			if (SubTasks?.Count > 0)
			{
				foreach (var subtask in SubTasks)
				{
					// Each subtask looks up its own Translations by the same user language.
					subtask.SetTranslations();
				}
			}

			// Translate requirements, if any.
			if (Requirements?.Count() > 0)
			{
				// Runs the opposite way to the text copy above: the requirements' current titles
				// are written into the translation, replacing any list it had.
				taskTranslation.Requirements = new List<RecurringTaskRequirementTranslation>();

				// The requirements are copied in the order of Requirements, one entry each, with
				// no merging of duplicate types or ids.
				foreach (var requirement in Requirements)
				{
					// The Id is converted with the ToLong extension, and the requirement's current
					// Title is copied, whatever language it is in at this point.
					taskTranslation.Requirements.Add(new RecurringTaskRequirementTranslation
					{
						Title = requirement.Title,
						Type = requirement.Type,
						Id = requirement.Id.ToLong()
					});
				}
			}

		}

		#endregion
	}
}
