/*
 * Option for a form value: an optional id, text, default and current values, a hash key, draft and
 * default flags, and an integer value type.
 */
namespace ZennoVex.Services.App.Models.CustomForms
{
    public class CustomFormValueOption
    {
        public long? Id { get; set; }
        public string Text { get; set; }
        public string DefaultValue { get; set; }
        public string Value { get; set; }
        public string HashKey { get; set; }
        public bool? IsDefault { get; set; }
        public bool IsDraft { get; set; }
        public int ValueType { get; set; }
    }
}
