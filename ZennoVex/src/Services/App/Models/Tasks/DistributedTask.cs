/*
 * Models a distributed task whose shared details live on a CorporateTask held in Parent, which is
 * excluded from JSON and has to be set in code after loading. Title, Description, Priority,
 * Creator, role, GUID and question id read straight from Parent and yield null or zero without
 * one. Their setters write only into Parent, so a value set while Parent is null is dropped.
 * StartDate, DueDate and DueTime also keep a local copy that answers when Parent is missing or
 * holds null. SetTranslations picks the Parent translation for the user's language and pushes its
 * text into the task and its requirements, and MinifiedDistributedTask inherits all of this
 * unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Services.App.Models.StoreVisits;
using ZennoVex.Services.App.Models.Tasks.Requirements;
using ZennoVex.Services.App.Services.UserProfiles;
using Splat;

namespace ZennoVex.Services.App.Models.Tasks
{
	/// <summary>
	///     Distributed task.
	/// </summary>
	public class MinifiedDistributedTask : DistributedTask { }

	
	/// <summary>
	///     Distributed task.
	/// </summary>
	public class DistributedTask : AbstractTask<DistributedTaskStatus>
    {
        #region Advanced Task details

        /// <summary>
        /// Reads 0 when Parent is null; assigning then has no effect, so a later read still gives
        /// 0.
        /// </summary>
        public override int PriorityInt
        {
            get => Parent?.PriorityInt ?? 0;
            set
            {
                if (Parent != null)
                {
                    Parent.PriorityInt = value;
                }
            }
        }

        public override Priority Priority
        {
            // The literal 0 converts to the Priority enum, so a task without Parent reports the
            // member whose value is 0.
            get => Parent?.Priority ?? 0;
            set
            {
                if (Parent != null)
                {
                    Parent.Priority = value;
                }
            }
        }
        /// <summary>
        /// Local fallbacks for the three date fields. Each setter writes both Parent and its field,
        /// so the field still answers if Parent is later cleared or holds a null date.
        /// </summary>
        private DateTime? _startDate;
        private DateTime? _dueDate;
        private TimeSpan? _dueTime;
        /// <summary>
        /// No local field backs Title, so SetTranslations writing Title lands in Parent.Title and
        /// changes what any reader of that Parent sees.
        /// </summary>
        public override string Title
        {
            get => Parent?.Title;
            set
            {
                if (Parent != null)
                {
                    Parent.Title = value;
                }
            }
        }

        /// <summary>
        /// Ignored by JSON and not forwarded to Parent, so it lives only on this instance.
        /// </summary>
        [JsonIgnore]
        public string ScreenTitle { get; set; }

        public override DateTime? StartDate
        {
            // Example: with Parent null, setting StartDate to a date stores it in _startDate and
            // reads return it. With a Parent whose StartDate is null, the read also falls back to
            // _startDate.
            get => Parent?.StartDate ?? _startDate;
            set
            {
                if (Parent != null)
                {
                    Parent.StartDate = value;
                }
                _startDate = value;
            }
        }

        public override DateTime? DueDate
        {
            get => Parent?.DueDate ?? _dueDate;
            set
            {
                if (Parent != null)
                {
                    Parent.DueDate = value;
                }
                _dueDate = value;

            }
        }

        /// <summary>
        /// Follows the same pattern as StartDate, falling back to _dueTime.
        /// </summary>
        public override TimeSpan? DueTime
        {
            get => Parent?.DueTime ?? _dueTime;
            set
            {
                if (Parent != null)
                {
                    Parent.DueTime = value;
                }
                _dueTime = value;
            }
        }

        public override string Description
        {
            get => Parent?.Description;
            set
            {
                if (Parent != null)
                {
                    Parent.Description = value;
                }
            }
        }

        public override User Creator
        {
            get => Parent?.Creator;
            set
            {
                if (Parent != null)
                {
                    Parent.Creator = value;
                }
            }
        }

        public override Role AssignedRole
        {
            get => Parent?.AssignedRole;
            set
            {
                if (Parent != null)
                {
                    Parent.AssignedRole = value;
                }
            }
        }

        public override string UniqueGuid
        {
            get => Parent?.UniqueGuid;
            set
            {
                if (Parent != null)
                {
                    Parent.UniqueGuid = value;
                }
            }
        }

        /// <summary>
        /// Not an override, unlike the properties around it, but forwarded to Parent in the same
        /// way.
        /// </summary>
        public string QuestionId
        {
            get => Parent?.QuestionId;
            set
            {
                if (Parent != null)
                {
                    Parent.QuestionId = value;
                }
            }
        }
        #endregion

        #region Task Details API

        [JsonProperty(PropertyName = "UpdatedAt")]
        public DateTime? UpdatedAt { get; set; }

        [JsonProperty(PropertyName = "IsValidated")]
        public bool? IsValidated { get; set; }

        [JsonProperty(PropertyName = "Viewers")]
        public IList<User> Viewers { get; set; }

        [JsonProperty(PropertyName = "StoreVisit")]
        public StoreVisit StoreVisit { get; set; }

		[JsonProperty(PropertyName = "StoreVisitReceiverLevelId")]
		public string StoreVisitReceiverLevelId { get; set; }

        [JsonProperty(PropertyName = "StoreVisitConductorLevelId")]
        public string StoreVisitConductorLevelId { get; set; }

        [JsonProperty(PropertyName = "IsPrivateVisit")]
        public bool IsPrivateVisit { get; set; }

        [JsonProperty(PropertyName = "IsSelfVisit")]
        public bool IsSelfVisit { get; set; }

        [JsonProperty(PropertyName = "StoreVisitLocation")]
        public Location StoreVisitLocation { get; set; }

        /// <summary>
        /// Separate from StoreVisitLocation; each is read from its own JSON key.
        /// </summary>
        [JsonProperty(PropertyName = "Location")]
        public Location Location { get; set; }

        [JsonProperty(PropertyName = "StoreVisitType")]
        public StoreVisitType StoreVisitType { get; set; }

        [JsonProperty(PropertyName = "OriginalUser")]
        public User OriginalUser { get; set; }

        #endregion

        #region Custom properties and flags

        /// <summary>
        /// Parent corporate task containing non-unique details of this task.
        /// Is not transfered via serialization.
        /// Is used for translation substitution.
        /// </summary>
        [JsonIgnore]
        public CorporateTask Parent { get; set; }

        #endregion

        #region DTO

        [JsonProperty(PropertyName = "CommentsCount")]
        public int CommentsCount { get; set; }

        [JsonProperty(PropertyName = "Requirements")]
		public IList<Requirement> Requirements { get; set; }

		[JsonProperty(PropertyName = "IsJustReadComments")]
		public bool IsJustReadComments { get; set; }

		[JsonProperty(PropertyName = "NeedToNotifyUser")]
		public bool NeedToNotifyUser { get; set; }

		[JsonProperty(PropertyName = "CompletedAt")]
		public DateTime? CompletedAt { get; set; }

		[JsonProperty(PropertyName = "CompletedBy")]
		public User CompletedBy { get; set; }

        [JsonProperty(PropertyName = "CustomFormResponseGuid")]
        public string CustomFormResponseGuid { get; set; }

		[JsonProperty(PropertyName = "ChangeStatusComment")]
		public Comment ChangeStatusComment { get; set; }

        [JsonProperty(PropertyName = "TicketId")]
        public string TicketId { get; set; }

        [JsonProperty(PropertyName = "IsAutoCreated")]
        public bool IsAutoCreated { get; set; }

        [JsonProperty(PropertyName = "DistrDepartmentId")]
        public string DistrDepartmentId { get; set; }

        #endregion

        #region Translations

        /// <summary>
        /// Needs Parent set first; without it the method returns at once and changes nothing. It
        /// finds the translation entry, then overwrites Title and Description, then updates each
        /// requirement whose type has a matching block.
        /// </summary>
        public override void SetTranslations()
        {
            if (Parent == null)
            {
                return;
            }

            // Resolved through Splat's Locator at call time, so an IUserProfileService must be
            // registered before this runs.
            var isoCode = Locator.Current
                .GetService<IUserProfileService>()
                .GetUserIsoCode();

            AdvancedTaskTranslation translation;
            // Comparing with true treats a null Translations the same as a missing key and moves
            // on to the fallback.
            if (Parent.Translations?.ContainsKey(isoCode) == true)
            {
                translation = Parent.Translations[isoCode];
            }
            else
            {
                // Falls back to the entry of the first key in the dictionary's enumeration order.
                // Example: language de with only en and fr entries uses whichever of the two comes
                // first. A null Translations throws on Keys here, and the catch returns with
                // nothing changed.
                try
                {
                    translation = Parent.Translations[Parent.Translations.Keys.FirstOrDefault()];
                }
                catch
                {
                    return;
                }
            }

            // The dictionary may hold a null value for a language, which also ends the method.
            if (translation == null)
            {
                return;
            }

            // An empty or null translated title leaves the current Title in place.
            if (!string.IsNullOrEmpty(translation.Title))
            {
                Title = translation.Title;
            }

            if (!string.IsNullOrEmpty(translation.Description))
            {
                Description = translation.Description;
            }

            // Requirements, if any.
            if (Requirements?.Count > 0)
            {
                // Walked by index, with each requirement changed in place, so the objects already
                // in Requirements are updated rather than replaced.
                for (var i = 0; i < Requirements.Count; i++)
                {
                    var requirement = Requirements[i];

                    // Keep in mind that translation here can be also null, in case 
                    // when there were no translations created for the task and the
                    // creator just added a requirement to it. Therefore, we have to
                    // use the default name from the parent CorporateTask in this case.

                    switch (requirement.Type)
                    {
                        // Each requirement type reads its own block of the translation; when that
                        // block is null the requirement keeps its Title and IsOptional. Unlike
                        // Title above, a present block copies its Title even when empty. Types
                        // other than these four are left alone.
                        case RequirementType.CustomForm:
                            if (translation.CustomFormRequirement != null)
                            {
                                requirement.Title = translation.CustomFormRequirement.Title;
                                requirement.IsOptional = translation.CustomFormRequirement.IsOptional;
                            }
                            break;
                        case RequirementType.FileUpload:
                            if (translation.FileUploadRequirement != null)
                            {
                                requirement.Title = translation.FileUploadRequirement.Title;
                                requirement.IsOptional = translation.FileUploadRequirement.IsOptional;
                            }
                            break;
                        case RequirementType.QualityRating:
                            if (translation.QualityRatingRequirement != null)
                            {
                                requirement.Title = translation.QualityRatingRequirement.Title;
                                requirement.IsOptional = translation.QualityRatingRequirement.IsOptional;
                            }
                            break;
                        case RequirementType.ActualWorkEffort:
                            if (translation.WorkEffortRequirement != null)
                            {
                                requirement.Title = translation.WorkEffortRequirement.Title;
                                requirement.IsOptional = translation.WorkEffortRequirement.IsOptional;
                            }
                            break;
                    }
                }
            }

		}

        #endregion
    }
}
