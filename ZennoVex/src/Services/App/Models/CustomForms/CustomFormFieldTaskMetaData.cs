/*
 * Task settings for one custom field, linked by CustomFieldGuid, with the due date given as a
 * number of days.
 */
namespace ZennoVex.Services.App.Models.CustomForms
{
    public class CustomFormFieldTaskMetaData
    {
        public string Id { get; set; }
        public string CustomFieldGuid { get; set; }
        public int NumberOfDaysToDueDate { get ; set; }
        public string PredistrTitle { get; set; }
        public string PredistrDescription { get; set; }
    }
}
