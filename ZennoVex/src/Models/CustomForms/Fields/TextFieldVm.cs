
/*
 * Text field that uses the base field behavior unchanged and adds no members of its own.
 */
namespace ZennoVex.Models.CustomForms.Fields
{
    public class TextFieldVm : BaseFieldVm
    {
    }
}
