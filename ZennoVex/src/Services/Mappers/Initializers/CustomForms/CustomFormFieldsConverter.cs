/*
 * Maps an app-model custom form field onto a field view model. It first lets the base converter
 * produce the typed view model, then copies the shared settings onto it: instructions, required
 * flags, counts, advanced validation, SOP link and visibility. The overrides adjust specific field
 * kinds before or after the base runs. Section breaks take the raw Values, selectors rebuild their
 * items from ValueItems, and date entries fall back to the preselected text.
 */
using System;
using System.Collections.Generic;
using System.Text;
using AutoMapper;
using Newtonsoft.Json;
using Splat;
using ZennoVex.Extensions;
using ZennoVex.Models.CustomForms.Fields;
using Xamarin.Essentials;

namespace ZennoVex.Services.Mappers.Initializers.CustomForms
{
    public class CustomFormFieldsConverter : BaseCustomFormFieldsConverter<Services.App.Models.CustomForms.CustomFormField>
    {
        private IViewModelMapper Mapper => Splat.Locator.Current.GetService<IViewModelMapper>();

        public override BaseFieldVm Convert(Services.App.Models.CustomForms.CustomFormField source, BaseFieldVm destination, ResolutionContext context)
        {
            try
            {
                // A null result from the base skips all copying, and the method returns null.
                var data = base.Convert(source, destination, context);                

                if (data != null)
                {
                    #region Common Properties
                    // InstructionText wins whenever it is non-null, even if empty; Description is
                    // used only when InstructionText is null.
                    data.Description = source.InstructionText ?? source.Description;
                    data.IsRequired = source.IsRequired.GetValueOrDefault();
                    data.IsRequireQuickTask = source.RequireQuickTask.GetValueOrDefault();
                    // PreselectedText feeds both the placeholder and the default value.
                    data.Placeholder = source.PreselectedText;
                    data.DefaultValue = source.PreselectedText;
                    data.SpecifyTaskDetails = source.SpecifyTaskDetails;
                    data.TaskMetadata = source.TaskMetadata;
                    data.CommentsCount = source.CommentsCount;
                    data.TaskCount = source.QuickTasksCount;
                    data.AttachmentCount = source.AttachmentsCount;
                    // Advanced Validation
                    data.UseAdvancedValidation = source.UseAdvancedValidation;
                    data.AdvancedValidationType = source.AdvancedValidationType;
                    data.AdvancedValidationExpression = source.AdvancedValidationExpression;
                    data.AdvancedValidationErrorText = source.AdvancedValidationErrorText;
                    data.AllowFailedValidation = source.AllowFailedValidation;
                    // SOP Link
                    data.SopLink = source.SopLink;
                    // Is Hidden
                    data.IsHidden = source.IsHidden;
                    // Has Previous Answers
                    data.HasPreviousAnswers = source.HasPreviousAnswers;
                    #endregion

                    return data;
                }
            }
            catch (Exception ex)
            {
                // The error is reported and then rethrown, so callers still see the failure.
                ex.TrackError();
                throw;
            }

            return null;
        }

        protected override SectionBrakeFieldVm GetFieldForSectionBrake(Services.App.Models.CustomForms.CustomFormField data)
        {
            var sectionBrakeFieldData = base.GetFieldForSectionBrake(data);

            sectionBrakeFieldData.Value = data.Values;

            return sectionBrakeFieldData;
        }

        protected override SelectorFieldVm GetSelectorField(Services.App.Models.CustomForms.CustomFormField data, bool isMultiSelect = false)
        {
            var selectorFieldData = base.GetSelectorField(data, isMultiSelect);

            try
            {
                // When ValueItems is null or empty, the items built by the base are kept as they
                // are; otherwise they are cleared and replaced.
                if (data.ValueItems?.Count > 0)
                {
                    selectorFieldData.SelectorItems.Clear();
                }
                else
                    return selectorFieldData;

                foreach (var valueItem in data.ValueItems)
                {
                    // A null Id or IsDefault becomes 0 or false. Example: a default item on a
                    // submitted multi-select is not marked default. On a single-select, or on an
                    // unsubmitted form, it stays default.
                    var fieldSelectorData = new FieldSelectorVm
                    {
                        Id = valueItem.Id.GetValueOrDefault(),
                        Name = valueItem.Text,
                        IsDefault = valueItem.IsDefault.GetValueOrDefault()
                                    && (data.IsSubmitted.GetValueOrDefault() is false
                                        || !isMultiSelect)
                    };
                    selectorFieldData.SelectorItems.Add(fieldSelectorData);
                }
            }
            catch (Exception ex)
            {
                // Unlike Convert, this catch does not rethrow, so a partly rebuilt item list can
                // be returned.
                ex.TrackError();
            }

            return selectorFieldData;
        }

        protected override DateTimeFieldVm GetFieldForDateEntry(Services.App.Models.CustomForms.CustomFormField data)
        {
            // This writes to the source object itself, so the fallback stays on data after the
            // call.
            if (string.IsNullOrEmpty(data.Value))
            {
                data.Value = data.PreselectedText;
            }

            return base.GetFieldForDateEntry(data);
        }
    }

}
