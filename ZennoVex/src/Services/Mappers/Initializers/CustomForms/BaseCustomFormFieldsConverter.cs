/*
 * Builds the view model for one custom form field from its data model, for AutoMapper to call as a
 * type converter. Convert asks GetCfFieldFromCustomFormField for an empty view model chosen by
 * FieldType, then copies the values shared by every kind onto it. Selector, date and section-break
 * fields come from protected virtual methods, so subclasses can change how those kinds are built.
 * Errors are tracked and rethrown.
 */
using AutoMapper;
using Splat;
using ZennoVex.Extensions;
using ZennoVex.Models.CustomForms.Fields;
using ZennoVex.Services.App.Models.CustomForms;

namespace ZennoVex.Services.Mappers.Initializers.CustomForms
{
    public class BaseCustomFormFieldsConverter<T> : ITypeConverter<T, BaseFieldVm> where T : BaseCustomFormField
    {
        #region Properties
        
        private IViewModelMapper Mapper => Splat.Locator.Current.GetService<IViewModelMapper>();

        #endregion

        #region Public Methods
        
        /// <summary>
        /// Returns null for a FieldType the switch does not handle, and then no shared values are
        /// copied. The enum cast goes by underlying number, so FieldTypeVm must keep FieldType's
        /// numeric values.
        /// </summary>
        public virtual BaseFieldVm Convert(T source, BaseFieldVm destination, ResolutionContext context)
        {
            try
            {
                var field = GetCfFieldFromCustomFormField(source);

                if (field != null)
                {
                    field.FieldId = source.FormFieldId;
                    field.Guid = source.Guid;
                    field.Title = source.Name;
                    field.FieldType = (FieldTypeVm) source.FieldType;
                    // A null IsSubmitted becomes false.
                    field.IsSubmitted = source.IsSubmitted.GetValueOrDefault();
                    field.UpdatedAt = source.UpdatedAt;
                    field.RawValue = source.ValueText;
                    // RawValue keeps the source's text, while Value goes through the field's own
                    // SetValueInternal, called after every other property is set.
                    field.SetValueInternal(source.Value);
                }

                return field;
            }
            catch(System.Exception e)
            {
                // The failure is reported through TrackError, and the bare throw rethrows it with
                // its stack trace intact.
                e.TrackError();
                throw;
            }
        }
        
        #endregion

        #region Methods

        private BaseFieldVm GetCfFieldFromCustomFormField(T item)
        {
            // None is treated as plain text. MultipleChoice, YesNo and DropDownList share the
            // single-select path, CheckBoxes alone passes true for multi-select, and PageBreak
            // shares the SectionBrake field.
            switch(item.FieldType)
            {   
                case FieldType.None:
                case FieldType.SingleLineTextBox:
                case FieldType.MultiLineTextBox:
                    return new TextFieldVm();

                case FieldType.Number:
                    return new NumberFieldVm();

                case FieldType.MultipleChoice:
                case FieldType.YesNo:
                    return GetSelectorField(item);

                case FieldType.DropDownList:
                    return GetSelectorField(item);

                case FieldType.CheckBoxes:
                    return GetSelectorField(item, true);

                case FieldType.DateSelector:
                    return GetFieldForDateEntry(item);

                case FieldType.SectionBrake:
                case FieldType.PageBreak:
                    return GetFieldForSectionBrake(item);

                case FieldType.Attachment:
                    return new AttachmentFieldVm();
            }

            return null;
        }

        protected virtual SectionBrakeFieldVm GetFieldForSectionBrake(T data) =>
            new SectionBrakeFieldVm() { Description = data.Description };

        protected virtual SelectorFieldVm GetSelectorField(T data, bool isMultiSelect = false)
        {
            var field = new SelectorFieldVm
            {
                IsMultiSelect = isMultiSelect,
            };

            // A preselected item is added only when both Value and ValueText are non-empty; for
            // example, Value set but ValueText empty gives a selector with no items. The item's Id
            // comes from ToLong on Value and its Name from ValueText.
            if (!string.IsNullOrEmpty(data.Value) && !string.IsNullOrEmpty(data.ValueText))
            {
                var selected = new FieldSelectorVm
                {
                    Id = data.Value.ToLong(),
                    Name = data.ValueText,
                    IsChecked = true,
                    IsDefault = true
                };

                field.SelectorItems.Add(selected);
            }

            return field;
        }

        protected virtual DateTimeFieldVm GetFieldForDateEntry(T data) =>
            new DateTimeFieldVm();

        #endregion
    }
}
