/*
 * Realm object that holds task metadata tied to a custom form field as plain scalar properties,
 * with no logic of its own.
 */
using Realms;

namespace ZennoVex.Services.Data.Models.CustomForms
{
    public class CustomFormFieldTaskMetaDataData : RealmObject, IData
    {
        public string Id { get; set; }

        public string CustomFieldGuid { get; set; }

        public int NumberOfDaysToDueDate { get; set; }

        public string PredistrTitle { get; set; }

        public string PredistrDescription { get; set; }
    }
}
