/*
 * Form section whose field count covers only fields not marked hidden. The completed count is
 * clamped to that field count, and two sections are equal by Id when both sides have one.
 */
using System.Collections.Generic;
using System.Linq;

namespace ZennoVex.Services.App.Models.CustomForms
{
    public class CustomFormSection : Entity
    {
        private int? _numberOfCompletedFields;

        public string Name { get; set; }
        /// <summary>
        /// Recomputed on each read; null when Fields is null.
        /// </summary>
        public int? NumberOfFields => GetNumberOfVisibleFields();
        public double? PercentComplete { get; set; }
        public IList<CustomFormField> Fields { get; set; }

        public int? NumberOfCompletedFields
        {
            get => _numberOfCompletedFields;
            // Clamps at set time: with 5 visible fields, setting 7 stores 5. When Fields is null
            // the limit is null, so any positive value stores null. Later changes to Fields do not
            // re-clamp the stored count.
            set
            {
                if (value.GetValueOrDefault() > NumberOfFields.GetValueOrDefault())
                {
                    _numberOfCompletedFields = NumberOfFields;
                }
                else
                {
                    _numberOfCompletedFields = value;
                }
            }
        }

        public bool? HasAverageScore { get; set; }
        public double? Score { get; set; }
        public string Description { get; set; }
        public int SortOrder { get; set; }

        private int? GetNumberOfVisibleFields()
        {
            var fields = Fields;
            return fields?.Count(x => !x.IsHidden);
        }

        public override bool Equals(object obj)
        {
            if (obj is CustomFormSection other)
            {
                // Ids decide only when both are set; otherwise the base equality applies.
                if (other.Id != null && Id != null)
                {
                    return other.Id == Id;
                }
            }

            return base.Equals(obj);
        }

        public override int GetHashCode()
        {
            return Id == null
                ? base.GetHashCode()
                : Id.GetHashCode();
        }
    }
}
