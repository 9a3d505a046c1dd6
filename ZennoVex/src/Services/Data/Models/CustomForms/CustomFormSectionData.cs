/*
 * Realm object for a form section that groups its fields with optional progress and score values,
 * computing nothing itself.
 */
using System.Collections.Generic;
using Realms;

namespace ZennoVex.Services.Data.Models.CustomForms
{
    public class CustomFormSectionData : RealmObject, IData
    {
        public string Id { get; set; }

        public string Name { get; set; }

        public int? NumberOfFields { get; set; }

        public double? PercentComplete { get; set; }

        /// <summary>
        /// Getter-only, as Realm requires for list relationships; change its items rather than
        /// assigning a new list.
        /// </summary>
        public IList<CustomFormFieldData> Fields { get; }

        public int? NumberOfCompletedFields { get; set; }

        public bool? HasAverageScore { get; set; }

        public double? Score { get; set; }

        public int SortOrder { get; set; }
    }
}
