/*
 * Chooses which Xamarin.Forms view renders each custom form field view model, based on its
 * FieldType. The constructor builds one DataTemplate per view type, and OnSelectTemplate maps each
 * field type to one of them, with several field types sharing a template.
 */
using Xamarin.Forms;
using ZennoVex.Models.CustomForms.Fields;

namespace ZennoVex.Views.CustomForms.Viewer.Fields
{
    public class CustomFormFieldTemplateSelector : DataTemplateSelector
    {
        DataTemplate headerField { get; set; }
        DataTemplate singleLineField { get; set; }
        DataTemplate multiLineField { get; set; }
        DataTemplate selectorField { get; set; }
        DataTemplate sectionBrakeField { get; set; }
        DataTemplate numberLineField { get; set; }
        DataTemplate dateLineField { get; set; }
        DataTemplate attachmentField { get; set; }
        DataTemplate separator { get; set; }
        /// <summary>
        /// Templates are built once here and reused, so every item of a given field type gets the
        /// same DataTemplate instance rather than a new one per call.
        /// </summary>
        public CustomFormFieldTemplateSelector()
        {
            headerField = new DataTemplate(typeof(HeaderField));
            singleLineField = new DataTemplate(typeof(SingleLineField));
            multiLineField = new DataTemplate(typeof(MultiLineField));
            selectorField = new DataTemplate(typeof(SelectorField));
            sectionBrakeField = new DataTemplate(typeof(SectionBrakeField));
            numberLineField = new DataTemplate(typeof(NumberLineField));
            dateLineField = new DataTemplate(typeof(DateLineField));
            attachmentField = new DataTemplate(typeof(AttachmentField));
            separator = new DataTemplate(typeof(Separator));
        }
        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            // Any item that is not a BaseFieldVm, including null, gets a null template.
            if (!(item is BaseFieldVm cfVm))
            {
                return null;
            }
            switch (cfVm.FieldType)
            {
                case FieldTypeVm.Header:
                    return headerField;
                // FieldTypeVm.None falls through and renders as a single-line text box.
                case FieldTypeVm.None:
                case FieldTypeVm.SingleLineTextBox:
                    return singleLineField;
                case FieldTypeVm.MultiLineTextBox:
                    return multiLineField;
                // All four choice-style types share one selector view.
                case FieldTypeVm.DropDownList:
                case FieldTypeVm.MultipleChoice:
                case FieldTypeVm.CheckBoxes:
                case FieldTypeVm.YesNo:
                    return selectorField;
                case FieldTypeVm.SectionBrake:
                    return sectionBrakeField;
                // A page break is drawn with the plain separator view.
                case FieldTypeVm.PageBreak:
                    return separator;
                case FieldTypeVm.Number:
                    return numberLineField;
                case FieldTypeVm.DateEntry:
                    return dateLineField;
                case FieldTypeVm.Attachment:
                    return attachmentField;

            }

            // Reached by any FieldType value not listed above, which also yields a null template.
            return null;
        }
    }
}
