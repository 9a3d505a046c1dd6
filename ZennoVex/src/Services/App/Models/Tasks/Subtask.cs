/*
 * Models a subtask whose status comes from StringStatusHolder and whose priority uses the same
 * string and enum pairing, with the enum setter rewriting the string. It carries counts of nested
 * subtasks and an order index for offline sorting. It also holds ids of deferred actions that stay
 * out of JSON, plus per-language text applied by SetTranslations.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Splat;
using ZennoVex.Extensions;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Services.App.Services.UserProfiles;

namespace ZennoVex.Services.App.Models.Tasks
{
    public class Subtask : StringStatusHolder<SubtaskStatus>, IDeferrableEntity
    {
        #region Priority as strings

        private string _priorityString;
        [JsonProperty(PropertyName = "Priority_Str")]
        public string PriorityString
        {
            get => _priorityString;
            set
            {
                _priorityString = value;
                // Converted and passed through the Priority setter, which replaces _priorityString
                // with the enum's name, so the stored text matches Priority after a set.
                Priority = _priorityString.ConvertToEnum<Priority>();
            }
        }

        private Priority _priority;
        /// <summary>
        /// Written to JSON only when not the enum default, under Priority_A alongside the string
        /// form.
        /// </summary>
        [JsonProperty(PropertyName = "Priority_A", DefaultValueHandling = DefaultValueHandling.Ignore)]
        [Ignore]
        public Priority Priority
        {
            get => _priority;
            set
            {
                _priority = value;
                _priorityString = _priority.ToString();
            }
        }

        #endregion

        [JsonProperty(PropertyName = "Title")]
        public string Title { get; set; }

        [JsonProperty(PropertyName = "Description")]
        public string Description { get; set; }

        [JsonProperty(PropertyName = "AssignedTo")]
        public User AssignedTo { get; set; }

        [JsonProperty(PropertyName = "Role")]
        public Role Role { get; set; }

        [JsonProperty(PropertyName = "StartDate")]
        public DateTime? StartDate { get; set; }

        [JsonProperty(PropertyName = "DueDate")]
        public DateTime? DueDate { get; set; }

        [JsonProperty(PropertyName = "EstWorkEffort")]
        public int? EstWorkEffort { get; set; }

        [JsonProperty(PropertyName = "IsCanBeModified")]
        public bool IsCanBeModified { get; set; }
        
        [JsonProperty(PropertyName = "PercentComplete")]
        public double PercentComplete { get; set; }
        
        [JsonProperty(PropertyName = "SubtaskCount")]
        public int SubtaskCount { get; set; }

        [JsonProperty(PropertyName = "ActiveSubtaskCount")]
        public int ActiveSubtaskCount { get; set; }

        [JsonProperty(PropertyName = "CompleteSubtaskCount")]
        public int CompleteSubtaskCount { get; set; }

        [JsonProperty(PropertyName = "NaSubtaskCount")]
        public int NaSubtaskCount { get; set; }

        [IgnoreSync]
        [JsonProperty(PropertyName = "TaskId")]
        public string TaskId { get; set; }

        // Custom offline sorting case
        [JsonProperty(PropertyName = "OrderIndex")]
        public int OrderIndex { get; set; }

        /// <summary>
        /// Is created locally (offline only).
        /// </summary>
        [JsonProperty(PropertyName = "IsLocal")]
        public bool IsLocal { get; set; }

        /// <summary>
        /// Flag which determines whether even though the recurring are complete
        /// their distributions needs to be validated.
        /// </summary>
        [JsonProperty(PropertyName = "IsValidationNeeded")]
        public bool IsValidationNeeded { get; set; }

        /// <summary>
        /// Kept out of JSON and initialized empty, so each new or deserialized subtask starts with
        /// no deferred actions.
        /// </summary>
        [IgnoreSync]
        [JsonIgnore]
        public IList<string> DeferredActionIds { get; set; } = new List<string>();

        /// <summary>
        /// Counts DeferredActionIds and gives 0 if the list has been set to null.
        /// </summary>
        [IgnoreSync]
        [JsonIgnore]
        public int DeferredActionsCount => DeferredActionIds?.Count ?? 0;

        /// <summary>
        /// Keyed by the ISO code that SetTranslations looks up.
        /// </summary>
        [JsonProperty(PropertyName = "Translations")]
        public Dictionary<string, SubtaskTranslation> Translations { get; set; }

        #region Translations

        /// <summary>
        /// Set task translations to default I18N.
        /// </summary>
        public void SetTranslations()
        {
            // Resolved through Splat's Locator on each call, so an IUserProfileService must be
            // registered first.
            var isoCode = Locator.Current
                .GetService<IUserProfileService>()
                .GetUserIsoCode();

            // Unlike DistributedTask.SetTranslations there is no fallback to another language.
            // With no entry for the user's code, Title and Description stay as they are.
            if (Translations is null || !Translations.ContainsKey(isoCode))
            {
                return;
            }

            var self = Translations[isoCode];

            // Empty or null translated text leaves the current value in place.
            if (!string.IsNullOrEmpty(self.Title))
            {
                Title = self.Title;
            }

            if (!string.IsNullOrEmpty(self.Description))
            {
                Description = self.Description;
            }
        }

        #endregion
    }
}
