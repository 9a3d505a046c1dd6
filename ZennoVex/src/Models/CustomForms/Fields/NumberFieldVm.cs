/*
 * Integer view over the base field's string Value.
 */
namespace ZennoVex.Models.CustomForms.Fields
{
    public class NumberFieldVm : BaseFieldVm
    {
        public int? IntValue
        {
            get
            {
                // Empty or non-integer text gives null.
                if (int.TryParse(Value, out int result))
                {
                    return result;
                }

                return null;
            }
            set
            {
                CheckForSubmission();

                // A null value becomes the empty string, since a null nullable formats as "".
                Value = value.ToString();
                OnPropertyChanged(nameof(IntValue));
            }
        }
    }
}
