/*
 * Marks a field as a section break by setting IsBreak when it is constructed.
 */
namespace ZennoVex.Models.CustomForms.Fields
{
    public class SectionBrakeFieldVm : BaseFieldVm
    {
        public SectionBrakeFieldVm()
        {
            IsBreak = true;
        }
    }
}
