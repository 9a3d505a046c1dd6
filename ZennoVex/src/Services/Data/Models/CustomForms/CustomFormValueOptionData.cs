/*
 * Realm object for one option of a custom form value, holding its display text, values and flags
 * as plain data with no logic.
 */
using Realms;

namespace ZennoVex.Services.Data.Models.CustomForms
{
    public class CustomFormValueOptionData : RealmObject, IData
    {
        public string Id { get; set; }

        public string Text { get; set; }

        public string DefaultValue { get; set; }

        public string Value { get; set; }

        public string HashKey { get; set; }

        public bool? IsDefault { get; set; }

        public bool IsDraft { get; set; }

        public int ValueType { get; set; }
    }
}
