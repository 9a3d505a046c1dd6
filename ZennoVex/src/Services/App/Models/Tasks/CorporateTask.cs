/*
 * Holds a corporate task's distribution settings, its flags, and its per-language text, and moves
 * that text between the task and its Translations. Each int/enum pair of distribution fields is
 * kept in step by its two setters, which write each other's backing field. SetTranslations copies
 * the entry for the current user's ISO code onto the task, its requirements and its subtasks.
 * UpdateTranslation copies the task's edited title, description and requirement titles back into
 * the same entry. Both methods ask the Splat locator for the profile service on every call and use
 * the code it returns at that moment.
 */
using System;
using System.Collections.Generic;
using Splat;
using ZennoVex.Extensions;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Services.App.Models.Tasks.Requirements;
using ZennoVex.Services.App.Services.UserProfiles;
using ZennoVex.Services.Api.Models.Tasks;

namespace ZennoVex.Services.App.Models.Tasks
{
    /// <summary>
    /// A corporate task spread to locations, with requirements, subtasks and per-language
    /// translations.
    /// </summary>
    public class CorporateTask : AbstractTask<CorporateTaskStatus>
    {
        /// <summary>
        /// String names for distribution kinds, apart from the DistributionType enum.
        /// </summary>
        public const string RolesEnumName = "roles";
        /// <summary>
        /// These are plain string constants. Nothing in this class reads them, and "user" and
        /// "users" are separate values.
        /// </summary>
        public const string UsersEnumName = "users";
        public const string LocationEnumName = "location";
        public const string IndividualEnumName = "individual";
        public const string CommunicationEnumName = "communication";
        public const string UserEnumName = "user";

        /// <summary>
        /// Both ints and both enums start at their zero default. Unlike Priority in the base class,
        /// each pair therefore agrees before any setter runs.
        /// </summary>
        private int _distributionScopeInt;
        private DistributionType _distributionScope;
        private int _distributionStatusInt;
        private DistributionStatus _distributionStatus;

        /// <summary>
        /// Paired with DistributionScope; setting either one updates both.
        /// </summary>
        public int DistributionScopeInt
        {
            get
            {
                return _distributionScopeInt;
            }

            set
            {
                // The raw value is stored first, but the DistributionScope setter then overwrites
                // it with the cast of the converted enum. If ConvertToEnum returns a member whose
                // value differs from the input, reading DistributionScopeInt later returns that
                // member's value, not the number that was set.
                _distributionScopeInt = value;
                DistributionScope = _distributionScopeInt.ConvertToEnum<DistributionType>();
            }
        }

        public DistributionType DistributionScope
        {
            get
            {
                return _distributionScope;
            }

            set
            {
                _distributionScope = value;
                // This setter writes the backing int field directly, not the DistributionScopeInt
                // property, so the two setters never call each other in a loop.
                _distributionScopeInt = (int)_distributionScope;
            }
        }

        /// <summary>
        /// Paired with DistributionStatus the same way.
        /// </summary>
        public int DistributionStatusInt
        {
            get
            {
                return _distributionStatusInt;
            }

            set
            {
                _distributionStatusInt = value;
                // This follows the same order as DistributionScopeInt. For example, setting 3
                // stores 3, then DistributionStatus receives ConvertToEnum(3), and its setter
                // rewrites the int as the cast of that result.
                DistributionStatus = _distributionStatusInt.ConvertToEnum<DistributionStatus>();
            }
        }

        public DistributionStatus DistributionStatus
        {
            get
            {
                return _distributionStatus;
            }

            set
            {
                _distributionStatus = value;
                _distributionStatusInt = (int)_distributionStatus;
            }
        }

        public DistributionTarget DistributionTarget { get; set; }

        public string InternalComment { get; set; }

        public DateTime? CreatedAt { get; set; }

        public DateTime? DistributionDate { get; set; }

        public TaskCategory Type { get; set; }

        public CorporateDepartment CorporateDepartment { get; set; }

        public List<DistributionDepartment> DistributionDepartments { get; set; }

        public int? EstWorkEffort { get; set; }

        public List<Requirement> Requirements { get; set; }

        public Level Level { get; set; }

        public User Owner { get; set; }

        public Location Location { get; set; }

        public List<Location> DistributionLocations { get; set; }

        public CorporateTaskStatistic TaskStatistic { get; set; }

        public List<Subtask> SubTasks { get; set; }

        public bool? NotifyOwnerOnDistribution { get; set; }

        public bool? RequireSequentialCompletionOfSubtasks { get; set; }

        public bool? AllowCompleteBeforeStartDate { get; set; }

        public bool? NotifyReceiverOnDistribution { get; set; }

        public bool? NotifyOwnerIfOverdue { get; set; }

        public bool? AutoNudge { get; set; }

        public long? AutoNudgeDays { get; set; }

        public double? PercentComplete { get; set; }

        public string ParentQuickWalkId { get; set; }

        public string ParentStoreVisitId { get; set; }

        public string PrimaryLanguageIsoCode { get; set; }

        public long? PrimaryLanguageId { get; set; }

        public IList<long?> Languages { get; set; }

        public long? RecurringTaskId { get; set; }

        public bool IsStoreVisit { get; set; }

        public AveragePreDistributedTaskData AverageData { get; set; }

        public SupportGroup SupportGroup { get; set; }

        public List<long> InternalCommentRoles { get; set; }

        public string SectionId { get; set; }

        public string QuestionId { get; set; }

        public List<User> Users { get; set; }

        public bool? FileUploadIsOptionalRequirement { get; set; }

        public bool? NotifyReceiversOfAssignment { get; set; }

        public bool? NotifyCreatorOfCompletion { get; set; }

        public bool IsQuickTask { get; set; }

        public bool IsRecurringTask { get; set; }

        public string ParentStoreVisitTitle { get; set; }

        public string SectionName { get; set; }

        public string ParentQuickWalkName { get; set; }

        public string QuestionName { get; set; }

        public DateTime? CompletionDate { get; set; }

        public long? SupportGroupId { get; set; }

        /// <summary>
        /// A public field rather than a property, initialised empty.
        /// </summary>
        public Dictionary<string, DistributedLocation> DistributedLocations = new Dictionary<string, DistributedLocation>();

        public string LocalId { get; set; }

        public DateTime? UpdatedAt { get; set; }

        public bool IsWorkflowProcessFailed { get; set; }

        public string DistributionListName { get; set; }

        public LocationDistribution DistributeToSomeLocations { get; set; }

        public RecurringSettings RecurringSettings { get; set; }

        /// <summary>
        /// Translations keyed by the user's ISO language code, as compared in SetTranslations and
        /// UpdateTranslation.
        /// </summary>
        public Dictionary<string, AdvancedTaskTranslation> Translations { get; set; }

        public bool IsRead { get; set; }

        public TaskValidation TaskValidation { get; set; }

        /// <summary>
        /// Copies the translation for the user's language onto this task, its requirements and its
        /// subtasks.
        /// </summary>
        public override void SetTranslations()
        {
            // The profile service comes from the Splat locator; a call here before it is
            // registered does not get a service.
            var userService = Locator.Current.GetService<IUserProfileService>();
            // The returned code is used as a dictionary key. When Translations is non-null it must
            // not be null, because Dictionary.ContainsKey throws on a null key.
            var isoUser = userService.GetUserIsoCode();

            // Without a translation for this language nothing changes, and subtasks are left
            // untranslated too.
            if (Translations == null || !Translations.ContainsKey(isoUser))
            {
                return;
            }

            // The stored value must be non-null, since its Title is read at once with no check.
            var translation = Translations[isoUser];

            // Empty translated title or description keeps the current text.
            if (!string.IsNullOrEmpty(translation.Title))
                this.Title = translation.Title;
            // Title and description are checked separately. For example, an empty translated title
            // with a description "X" keeps the current title but sets Description to "X".
            if (!string.IsNullOrEmpty(translation.Description))
                this.Description = translation.Description;

            // Each requirement is matched to the single translation of its type, so two
            // requirements of one type get the same title.
            if (this.Requirements?.Count > 0)
            {
                // The loop runs only when Requirements is non-null and non-empty, because a null
                // list makes the `?.Count > 0` comparison false.
                for (var i = 0; i < this.Requirements.Count; i++)
                {
                    var requirement = this.Requirements[i];
                    // Requirement types other than the four handled below fall through the switch
                    // and keep their current title and IsOptional.
                    switch (requirement.Type)
                    {
                        case RequirementType.CustomForm:
                            // When the translation lacks a sub-entry for this type, the
                            // requirement keeps both its title and its IsOptional.
                            if (translation.CustomFormRequirement != null)
                            {
                                // Title and IsOptional are both copied, even when the translated
                                // title is empty.
                                requirement.Title = translation.CustomFormRequirement.Title;
                                // IsOptional comes from the translation, so it can change the
                                // requirement's optional state, and not only its text.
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

            // Subtasks use their own translation logic.
            if (this.SubTasks?.Count > 0)
            {
                // The `?.Count > 0` guard skips both a null and an empty SubTasks list.
                foreach (var subtask in this.SubTasks)
                {
                    subtask.SetTranslations();
                }
            }
        }

        /// <summary>
        /// The reverse of SetTranslations: writes the edited title, description and requirement
        /// titles back into this language's translation.
        /// </summary>
        public void UpdateTranslation()
        {
            // The ISO code is fetched again here rather than remembered from SetTranslations. If
            // the user's language changed between the two calls, the edits go into the entry for
            // the new code.
            var userService = Locator.Current.GetService<IUserProfileService>();
            var isoUser = userService.GetUserIsoCode();

            // If this language has no translation, edits are not saved into Translations.
            if (Translations == null || !Translations.ContainsKey(isoUser))
            {
                return;
            }

            // Edits go into whatever this entry holds. No new AdvancedTaskTranslation is created,
            // and Translations itself is not reassigned.
            var translation = Translations[isoUser];

            // Empty text never clears a stored translation.
            if (!string.IsNullOrEmpty(this.Title))
                translation.Title = this.Title;
            // Title and description are written back independently. For example, a task with an
            // empty Title and a Description "Y" leaves translation.Title unchanged and sets
            // translation.Description to "Y".
            if (!string.IsNullOrEmpty(this.Description))
                translation.Description = this.Description;

            // This uses the same null-or-empty guard as in SetTranslations, so a task without
            // requirements only writes back its title and description.
            if (this.Requirements?.Count > 0)
            {
                for (var i = 0; i < this.Requirements.Count; i++)
                {
                    var requirement = this.Requirements[i];
                    // As in SetTranslations, each requirement writes into the single sub-entry for
                    // its type. With two CustomForm requirements, the later one in the list wins,
                    // because both write translation.CustomFormRequirement.Title.
                    switch (requirement.Type)
                    {
                        case RequirementType.CustomForm:
                            // Only the title is written back; IsOptional in the translation stays
                            // as it was.
                            if (!string.IsNullOrEmpty(requirement.Title) && translation.CustomFormRequirement != null)
                                translation.CustomFormRequirement.Title = requirement.Title;
                            break;

                        case RequirementType.FileUpload:
                            // A missing FileUploadRequirement sub-entry is not created, so the
                            // edited title for that type is dropped.
                            if (!string.IsNullOrEmpty(requirement.Title) && translation.FileUploadRequirement != null)
                                translation.FileUploadRequirement.Title = requirement.Title;
                            break;

                        case RequirementType.QualityRating:
                            if (!string.IsNullOrEmpty(requirement.Title) && translation.QualityRatingRequirement != null)
                                translation.QualityRatingRequirement.Title = requirement.Title;
                            break;

                        // Requirement types other than these four have no case here, so their
                        // edited titles are never stored in any translation.
                        case RequirementType.ActualWorkEffort:
                            if (!string.IsNullOrEmpty(requirement.Title) && translation.WorkEffortRequirement != null)
                                translation.WorkEffortRequirement.Title = requirement.Title;
                            break;
                    }
                }
            }
        }


    }
}
