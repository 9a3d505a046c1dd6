/*
 * Compares, merges, scores and validates custom forms made of sections and fields. MinimizeForm
 * and AnyFieldsChanged match a new form against an older copy by section id and field hash code to
 * find unchanged answers. The stats methods turn choice-field selections and completion counts
 * into section and store-visit numbers. The section-count stats must run before the form-level
 * percentage, because that percentage reads the stored counts. MergeServerState reconciles local
 * edits with a server copy through the MergeSections and MergeFields chain, and ValidateCustomForm
 * reports unanswered questions.
 */
namespace ZennoVex.Services.App.Extensions
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Splat;
    using ZennoVex.Extensions;
    using ZennoVex.Services.App.Models.CustomForms;
    using ZennoVex.Services.App.Models.StoreVisits;
    using ZennoVex.Services.App.Services.Common;
    using ZennoVex.Services.App.Validators;
    using ZennoVex.Services.Api.Models;
    using Xamarin.Forms.Internals;

    public static class CustomFormExtension
    {
        /// <summary>
        /// Strips from newState every field that has the same UpdatedAt and the same value as its
        /// match in oldState, so only changed answers stay; a null newState or null Sections leaves
        /// it untouched.
        /// </summary>
        public static void MinimizeForm(this CustomForm newState, CustomForm oldState)
        {
            if (newState?.Sections == null)
            {
                return;
            }

            // Lookup of old fields as section id, then field hash code; duplicate section ids or
            // field hash codes make ToDictionary throw, and nothing here catches it.
            var oldStateSectionsFieldsDictionary = oldState?.Sections
                ?.Where(x => x != null)
                .ToDictionary(
                    section => section.Id,
                    section => section.Fields?.Where(x => x != null)
                        .ToDictionary(field => field.GetHashCode(), field => field));

            foreach (var section in newState.Sections)
            {
                // A null section or null Fields makes the comparison with a null count false, so
                // that section is skipped.
                for (int j = 0; j < section?.Fields?.Count; j++)
                {
                    var newField = section.Fields[j];
                    if (newField == null)
                    {
                        continue;
                    }

                    var oldField = oldStateSectionsFieldsDictionary?.GetValueOrDefault(section.Id)
                        ?.GetValueOrDefault(newField.GetHashCode());
                    if (oldField == null)
                    {
                        continue;
                    }

                    if (newField.UpdatedAt != oldField.UpdatedAt)
                    {
                        continue;
                    }

                    // Only the old value loses trailing commas, so old "4,5," matches new "4,5";
                    // null and empty also count as equal.
                    if (object.Equals(newField.Value, oldField.Value?.TrimEnd(@",".ToCharArray())) ||
                        string.IsNullOrEmpty(newField.Value) && string.IsNullOrEmpty(oldField.Value))
                    {
                        section.Fields.Remove(newField);
                        // Stepping back one keeps the field that slid into slot j after the
                        // removal from being skipped.
                        j--;
                    }
                }
            }
        }

        /// <summary>
        /// Reports whether any non-null field in newState has no match in oldState or holds a
        /// different value, using the same value test as MinimizeForm but ignoring UpdatedAt; it
        /// stops at the first difference found.
        /// </summary>
        public static bool AnyFieldsChanged(this CustomForm newState, CustomForm oldState)
        {
            if (newState?.Sections == null)
            {
                return false;
            }

            var oldStateSectionsFieldsDictionary = oldState?.Sections?.Where(x => x != null)
                .ToDictionary(
                    section => section.Id,
                    section => section.Fields?.Where(x => x != null)
                        .ToDictionary(field => field.GetHashCode(), field => field));

            foreach (var section in newState.Sections)
            {
                for (int j = 0; j < section?.Fields?.Count; j++)
                {
                    var newField = section.Fields[j];
                    if (newField == null)
                    {
                        continue;
                    }

                    var oldField = oldStateSectionsFieldsDictionary?.GetValueOrDefault(section.Id)
                        ?.GetValueOrDefault(newField.GetHashCode());
                    if (oldField == null ||
                        (!object.Equals(newField.Value, oldField.Value?.TrimEnd(@",".ToCharArray())) &&
                         (!string.IsNullOrEmpty(newField.Value) || !string.IsNullOrEmpty(oldField.Value))))
                        return true;
                }
            }

            return false;
        }

        /// <summary>
        /// A field counts as completed only when it has a value, is submitted and is not hidden;
        /// any exception, such as null Fields, is logged and leaves the stats already assigned in
        /// place.
        /// </summary>
        public static void UpdateSectionStats(this CustomFormSection section)
        {
            try
            {
                section.NumberOfCompletedFields = section.Fields.Count(f =>
                    !string.IsNullOrEmpty(f.Value) && (f.IsSubmitted.GetValueOrDefault() && !f.IsHidden));
                // Must follow the completed-field count, because CalculatePercentComplete reads
                // NumberOfCompletedFields from the section.
                section.PercentComplete = CalculatePercentComplete(section);
                section.Score = CalculateAverageScore(section.Fields);
                section.HasAverageScore = CheckAverageScore(section.Fields);
            }
            catch (Exception exc)
            {
                Console.WriteLine("UpdateStoreVisitStats ------>>> Score calculation exception " + exc.Message);
                Console.WriteLine(exc.StackTrace);
            }
        }

        /// <summary>
        /// Recomputes stats for every section; a failure inside one section is caught there, so the
        /// loop goes on, while a null Sections list is caught here.
        /// </summary>
        public static void UpdateCustomFormStats(this CustomForm response)
        {
            try
            {
                foreach (var section in response.Sections)
                {
                    UpdateSectionStats(section);
                }
            }
            catch (Exception exc)
            {
                Console.WriteLine("UpdateStoreVisitStats ------>>> Score calculation exception " + exc.Message);
                Console.WriteLine(exc.StackTrace);
            }
        }

        /// <summary>
        /// Copies form-level percent complete and average score onto the visit and moves a
        /// Scheduled visit to InProgress; returns true when any of these changed. The percentage
        /// comes from the sections' stored counts, so UpdateCustomFormStats should have run first.
        /// </summary>
        public static bool UpdateStoreVisitStats(
            this BaseStoreVisit storeVisit,
            CustomForm response)
        {
            var updated = false;

            try
            {
                // Distinct keeps a field listed in more than one section from being scored twice.
                var fields = response.Sections
                    .SelectMany(x => x.Fields)
                    .Distinct()
                    .ToList();

                var percentComplete = CalculatePercentComplete(response);
                var averageScore = CalculateAverageScore(fields);

                // Exact double comparison: any difference, even in the last rounded decimal, marks
                // the visit updated.
                if (!Equals(storeVisit.PercentComplete.GetValueOrDefault(), percentComplete))
                {
                    storeVisit.PercentComplete = percentComplete;
                    updated = true;
                }

                if (!Equals(storeVisit.AverageScore.GetValueOrDefault(), averageScore))
                {
                    storeVisit.AverageScore = averageScore;
                    updated = true;
                }

                var anyFieldSubmitted = response.Sections.Any(section => section.Fields.Any(x =>
                    x.IsSubmitted.GetValueOrDefault()));

                // PercentComplete is read after the assignment above, so the new value decides
                // this; an exception midway still returns true for changes already written.
                if (storeVisit.Status == StoreVisitStatus.Scheduled && (storeVisit.PercentComplete > 0 ||
                                                                        anyFieldSubmitted))
                {
                    storeVisit.Status = StoreVisitStatus.InProgress;
                    updated = true;
                }
            }
            catch (Exception exc)
            {
                Console.WriteLine("UpdateStoreVisitStats ------>>> Score calculation exception " + exc.Message);
                Console.WriteLine(exc.StackTrace);
            }

            return updated;
        }

        /// <summary>
        /// Score as a percentage of the reachable maximum, rounded to two decimals: score 7 of max
        /// 9 gives 77.78. With no choice fields or a zero maximum it returns 0.
        /// </summary>
        private static double CalculateAverageScore(IEnumerable<CustomFormField> fields)
        {
            var ddFields = GetMultipleChoiceFields(fields);

            if (!ddFields.Any())
            {
                return 0;
            }

            var maxScore = GetCustomFormMaxScore(ddFields);
            var score = GetCustomFormResponseScore(ddFields);

            if (maxScore == 0)
            {
                return 0;
            }

            return Math.Round((double)score / maxScore * 100, 2);
        }

        /// <summary>
        /// True only when the maximum is positive, which is the case where CalculateAverageScore
        /// divides instead of returning its 0 fallback.
        /// </summary>
        private static bool CheckAverageScore(IEnumerable<CustomFormField> fields)
        {
            var ddFields = GetMultipleChoiceFields(fields);

            if (!ddFields.Any())
            {
                return false;
            }

            var maxScore = GetCustomFormMaxScore(ddFields);
            return maxScore > 0;
        }

        /// <summary>
        /// Only these four field types take part in scoring; all others are ignored.
        /// </summary>
        private static List<CustomFormField> GetMultipleChoiceFields(
            IEnumerable<CustomFormField> fields)
        {
            return fields.Where(f =>
                f.FieldTypeCode == CustomFieldType.DropDownList
                || f.FieldTypeCode == CustomFieldType.MultipleChoice
                || f.FieldTypeCode == CustomFieldType.CheckBoxes
                || f.FieldTypeCode == CustomFieldType.YesNo)
                .ToList();
        }

        /// <summary>
        /// Adds each field's maximum only when the field is not disabled and at least one selected
        /// id matches an option, so unanswered questions do not raise the maximum. A submitted
        /// YesNo field answered NotRelevant is left out entirely.
        /// </summary>
        private static long GetCustomFormMaxScore(IEnumerable<CustomFormField> ddFields)
        {
            long maxCurrent = 0;
            ddFields.ForEach(customFormField =>
            {
                // Value holds the selected option ids separated by commas.
                var ids = string.IsNullOrWhiteSpace(customFormField.Value)
                    ? new string[] { }
                    : customFormField.Value.Split(',');
                var containsPositive = 0;
                var containsNotRelevant = false;
                foreach (var id in ids)
                {
                    if (string.IsNullOrEmpty(id))
                    {
                        continue;
                    }

                    var option = customFormField.ValueItems.FirstOrDefault(fv =>
                        long.TryParse(id, out _) && fv.Id == Convert.ToInt32(id));
                    // Once set, the NotRelevant flag stays set for the rest of this field's ids.
                    if (!containsNotRelevant)
                    {
                        containsNotRelevant = customFormField.FieldType == FieldType.YesNo &&
                                              option?.ValueType.ConvertToEnum<YesNoValueType>() ==
                                              YesNoValueType.NotRelevant && customFormField.IsSubmitted.GetValueOrDefault();
                    }

                    if (option != null && !containsNotRelevant)
                    {
                        containsPositive++;
                    }
                }

                if (customFormField.IsDisabled != true && customFormField.Value != null && containsPositive > 0 &&
                    !containsNotRelevant)
                {
                    maxCurrent += GetFieldMaxScore(customFormField);
                }
            });
            return maxCurrent;
        }

        /// <summary>
        /// For single-answer types the best option's value is the maximum; checkboxes can select
        /// several, so all option values are summed. With options "0", "5" and "10" that gives 10,
        /// or 15 for checkboxes; values that are not whole numbers count as 0.
        /// </summary>
        private static long GetFieldMaxScore(CustomFormField formField)
        {
            if (formField.IsHidden)
            {
                return 0;
            }

            if (!formField.ValueItems.Any())
            {
                return 0;
            }

            if (formField.FieldTypeCode != CustomFieldType.CheckBoxes)
            {
                return formField.ValueItems.Max(v => long.TryParse(v.Value, out _) ? Convert.ToInt64(v.Value) : 0l);
            }

            return formField.ValueItems.Sum(v => long.TryParse(v.Value, out _) ? Convert.ToInt64(v.Value) : 0l);
        }

        /// <summary>
        /// Sums the parsed values of every selected option across visible fields with a value:
        /// checkboxes "2,3" whose options hold "5" and "10" score 15.
        /// </summary>
        private static long GetCustomFormResponseScore(IReadOnlyCollection<CustomFormField> ddFields)
        {
            long sum = 0;
            foreach (var field in ddFields)
            {
                if (field.Value == null || field.IsHidden)
                {
                    continue;
                }

                int fieldMaxScore = 0;

                var ids = field.Value.Split(',');
                foreach (var id in ids)
                {
                    if (string.IsNullOrEmpty(id))
                    {
                        continue;
                    }

                    var option = int.TryParse(id, out int fieldId) ?
                        field.ValueItems.FirstOrDefault(fv => fv.Id == fieldId) : null;
                    // A NotRelevant YesNo answer adds nothing, here whether or not the field is
                    // submitted.
                    if (field.FieldType == FieldType.YesNo && option != null &&
                        option.ValueType.ConvertToEnum<YesNoValueType>() == YesNoValueType.NotRelevant)
                    {
                        continue;
                    }

                    // A selected option with an empty value on a submitted field scores 0;
                    // otherwise the option value is parsed, so an unmatched id or a value that
                    // is not a whole number adds 0.
                    int value = !string.IsNullOrEmpty(option?.Value) || !field.IsSubmitted.GetValueOrDefault()
                        ? (int.TryParse(option?.Value, out int parsedValue) ? parsedValue : 0)
                        : 0;

                    fieldMaxScore += value;
                }

                sum += fieldMaxScore;
            }

            return sum;
        }

        /// <summary>
        /// Reconciles local edits with serverState: for each server field the lambda either lets
        /// the new field's properties be copied onto it or makes both local copies take the server
        /// value. Returns true when a server value replaced a local edit that differed from
        /// oldState.
        /// </summary>
        public static bool MergeServerState(this CustomForm newState, CustomForm oldState, CustomForm serverState)
        {
            // Old fields are looked up by Guid here, unlike the hash-code keys used elsewhere;
            // Distinct drops repeated entries but different items sharing an id or Guid still make
            // ToDictionary throw.
            var oldStateSectionsFieldsDictionary = oldState?.Sections
                ?.Where(x => x != null)
                .Distinct()
                .ToDictionary(
                    section => section.Id,
                    section => section.Fields?.Where(x => x != null)
                        .Distinct()
                        .ToDictionary(
                            field => field.Guid,
                            field => field));

            var anyServerValueIsMoreRecent = false;
            if (serverState?.Sections != null)
            {
                // The server sections are the merge target and newState's sections the source, so
                // accepted local values are copied onto the server fields.
                serverState.Sections.MergeSections(
                    newState?.Sections,
                    false,
                    (serverField, newField, sectionId) =>
                    {
                        var oldField = oldStateSectionsFieldsDictionary?.GetValueOrDefault(sectionId)
                            ?.GetValueOrDefault(serverField?.Guid);
                        if (oldField == null)
                        {
                            // With no old copy the merge is refused and neither side is
                            // overwritten.
                            return false;
                        }

                        // Local wins when the server has no value, the server still equals the old
                        // copy, or local and server already agree as comma-separated sets.
                        var allowMerge = string.IsNullOrEmpty(serverField?.Value)
                            || СompareValues(oldField.Value, serverField.Value)
                            || СompareValues(newField.Value, serverField.Value);

                        if (serverField?.UpdatedAt != null && newField?.UpdatedAt != null)
                        {
                            // Five seconds of tolerance: local updated at t+3 and server at t+7
                            // gives t+8 > t+7, so local still wins.
                            allowMerge = allowMerge || newField.UpdatedAt + TimeSpan.FromSeconds(5) >
                                serverField.UpdatedAt;
                        }

                        if (!allowMerge)
                        {
                            // Null and empty are treated as the same, so clearing an empty field
                            // does not count as a lost local edit.
                            anyServerValueIsMoreRecent |= oldField.Value != newField.Value &&
                                                         !(string.IsNullOrEmpty(oldField.Value) && string.IsNullOrEmpty(newField?.Value));
                            if (newField.FieldType == FieldType.Attachment)
                            {
                                // Runs before newField.Value is overwritten, since it needs the
                                // local value.
                                Locator.Current.GetService<IAttachmentService>().MoveAttachments(
                                    newField.Value, serverField.Value);
                            }

                            oldField.Value = serverField.Value;
                            oldField.UpdatedAt = serverField.UpdatedAt;

                            newField.Value = serverField.Value;
                            newField.UpdatedAt = serverField.UpdatedAt;
                        }

                        return allowMerge;
                    });
            }

            return anyServerValueIsMoreRecent;
        }

        /// <summary>
        /// Equal when both hold the same comma-separated items in any order: "3,1," and "1,3" both
        /// become "1,3". Null counts as empty.
        /// </summary>
        private static bool СompareValues(string value1, string value2)
        {
            value1 = (value1 ?? string.Empty).Trim(',');
            value2 = (value2 ?? string.Empty).Trim(',');

            value1 = string.Join(",", value1.Split(',').OrderBy(x => x));
            value2 = string.Join(",", value2.Split(',').OrderBy(x => x));

            return string.Equals(value1, value2);
        }
        /// <summary>
        /// Merging Custom form section
        /// </summary>
        /// <param name="toSections">destination CustomFormSection</param>
        /// <param name="fromSections">source CustomFormSection</param>
        /// <param name="ignoreNotSubmitted">field fields which are not submitted will be ignored during merge operation default is : False</param>
        /// <param name="fieldsToMerge">specific properties to be merged in Custom Form field object</param>
        public static void MergeSections(
            this IList<CustomFormSection> toSections,
            IList<CustomFormSection> fromSections,
            bool ignoreNotSubmitted = false,
            params string[] fieldsToMerge)
        {
            // A null visitor means every field pair may be merged.
            MergeSections(toSections, fromSections, ignoreNotSubmitted, (MergeVisitor<CustomFormField>)null, fieldsToMerge);
        }

        /// <summary>
        /// Merging Custom form section with merge allow logic delegate 
        /// </summary>
        /// <param name="toSections">destination CustomFormSection</param>
        /// <param name="fromSections">source CustomFormSection</param>
        /// <param name="ignoreNotSubmitted">field fields which are not submitted will be ignored during merge operation</param>
        /// <param name="allowMergeDelegate">Delegate method to check field can be merged or not</param>
        /// <param name="fieldsToMerge">specific properties to be merged in Custom Form field object</param>
        public static void MergeSections(
            this IList<CustomFormSection> toSections,
            IList<CustomFormSection> fromSections,
            bool ignoreNotSubmitted,
            Func<CustomFormField, CustomFormField, string, bool> allowMergeDelegate,
            params string[] fieldsToMerge)
        {
            // Wraps the delegate in a visitor; MergeSections sets the visitor's SectionId before
            // each section's fields are merged.
            MergeSections(
                toSections,
                fromSections,
                ignoreNotSubmitted,
                new MergeVisitor<CustomFormField>
                {
                    IsMergeAllowedDelegate = allowMergeDelegate
                },
                fieldsToMerge);
        }

        /// <summary>
        /// Merging Custom form section with merge allow logic MergeVisitor 
        /// </summary>
        /// <param name="toSections">destination section</param>
        /// <param name="fromSections">source section</param>
        /// <param name="ignoreNotSubmitted">field fields which are not submitted will be ignored during merge operation</param>
        /// <param name="allowMergeVisitor">Visitor to check field can be merged or not</param>
        /// <param name="fieldsToMerge">specific properties to be merged in Custom Form field object</param>
        public static void MergeSections(
            this IList<CustomFormSection> toSections,
            IList<CustomFormSection> fromSections,
            bool ignoreNotSubmitted,
            MergeVisitor<CustomFormField> allowMergeVisitor, params string[] fieldsToMerge)
        {
            // Duplicate section ids in toSections make ToDictionary throw.
            var dictionary = toSections.ToDictionary(key => key.Id, value => value);
            foreach (var fromSection in fromSections)
            {
                var section = dictionary.GetValueOrDefault(fromSection.Id);
                if (section != null)
                {
                    if (fieldsToMerge == null || fieldsToMerge.Length == 0)
                    {
                        // Section-level properties are copied only when no field list narrows the
                        // merge.
                        section.CopyPropertiesFrom(fromSection, true, false);
                    }

                    if (allowMergeVisitor != null)
                    {
                        allowMergeVisitor.SectionId = fromSection.Id;
                    }

                    section.Fields.MergeFields(
                        fromSection.Fields,
                        ignoreNotSubmitted,
                        allowMergeVisitor,
                        fieldsToMerge);
                }
                else
                {
                    // Source sections with no match are deep-copied and appended, so the target
                    // never shares objects with the source.
                    var newItem = fromSection.DeepCopy();
                    if (newItem != null)
                    {
                        toSections.Add(newItem);
                    }
                }
            }
        }

        /// <summary>
        /// Merges with no visitor, so every matched field is copied.
        /// </summary>
        public static void MergeFields<T>(
            this IList<T> toFields,
            IList<T> fromFields,
            bool ignoreNotSubmitted = false,
            params string[] fieldsToMerge) where T : BaseCustomFormField
        {
            MergeFields(toFields, fromFields, ignoreNotSubmitted, (MergeVisitor<T>)null, fieldsToMerge);
        }

        /// <summary>
        /// Copies properties from each source field onto the target field with the same hash code.
        /// Source fields with no match are not added, and the visitor, when present, decides each
        /// pair.
        /// </summary>
        public static void MergeFields<T>(
            this IList<T> toFields,
            IList<T> fromFields,
            bool ignoreNotSubmitted = false,
            MergeVisitor<T> allowMergeVisitor = null,
            params string[] fieldsToMerge) where T : BaseCustomFormField
        {
            if (fromFields == null || toFields == null)
            {
                return;
            }

            fromFields = fromFields.Distinct().ToList();
            // The deduplicated lists serve only for lookup; copies land on the field objects the
            // caller's list still holds.
            toFields = toFields.Distinct().ToList();

            try
            {
                // Two distinct target fields with the same hash code make ToDictionary throw; the
                // catch below records the error and rethrows it.
                var dictionary = toFields.ToDictionary(f => f.GetHashCode(), f => f);
                foreach (var field in fromFields)
                {
                    if (ignoreNotSubmitted)
                    {
                        if (field.IsSubmitted != true)
                        {
                            continue;
                        }
                    }

                    var existingField = dictionary.GetValueOrDefault(field.GetHashCode());
                    if (allowMergeVisitor == null || allowMergeVisitor.IsMergeAllowed(existingField, field))
                    {
                        // With no matching target field the visitor is still asked, but nothing is
                        // copied.
                        existingField?.CopyPropertiesFrom(field, false, true, fieldsToMerge);
                    }
                }
            }
            catch (Exception ex)
            {
                ex.TrackError();
                throw;
            }
        }

        /// <summary>
        /// One-decimal percentage; when NumberOfFields is null the divisor is 1, so 3 completed
        /// fields give 300.
        /// </summary>
        private static double CalculatePercentComplete(CustomFormSection section)
        {
            return Math.Round((double)(section.NumberOfCompletedFields ?? 0) /
                (double)(section.NumberOfFields ?? 1) * 100, 1);
        }

        /// <summary>
        /// Totals counts over all sections: 2 of 4 and 1 of 6 give 3 of 10, or 30.0. Math.Max keeps
        /// a zero total from dividing by zero, giving 0.
        /// </summary>
        private static double CalculatePercentComplete(CustomForm form)
        {
            return !form.Sections.Any()
                ? 0
                : Math.Round(form.Sections.Sum(i => i.NumberOfCompletedFields ?? 0d) /
                (Math.Max(form.Sections.Sum(i => i.NumberOfFields ?? 0d), 1d)) * 100, 1);
        }

        /// <summary>
        /// Adds errors for every visible field that is empty or not submitted, one entry per field
        /// and rule, so two unanswered required fields on a forced form give four entries. A null
        /// form or null Sections gives an empty result.
        /// </summary>
        public static ValidationResult<CustomFormCompletionError> ValidateCustomForm(this CustomForm customForm)
        {
            var validationResult = new ValidationResult<CustomFormCompletionError>();

            if (customForm?.Sections != null)
            {
                foreach (var section in customForm.Sections)
                {
                    if (section.Fields != null)
                    {
                        foreach (var field in section.Fields)
                        {
                            if (field.IsHidden)
                            {
                                continue;
                            }

                            if (string.IsNullOrEmpty(field.Value) || field.IsSubmitted != true)
                            {
                                if (customForm.ForceCompletion == true)
                                {
                                    validationResult.ValidationErrors.Add(
                                        CustomFormCompletionError.AllQuestionsShouldBeAnswered);
                                }

                                if (field.IsRequired == true)
                                {
                                    validationResult.ValidationErrors.Add(
                                        CustomFormCompletionError.AllRequiredQuestionsShouldBeAnswered);
                                }
                            }
                        }
                    }
                }
            }

            return validationResult;
        }
    }
}
