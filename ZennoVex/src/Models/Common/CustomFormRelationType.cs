/*
 * What a custom form relates to; NotDefined is 0 and the default.
 */
namespace ZennoVex.Models.Common
{
    public enum CustomFormRelationType
    {
        NotDefined,
        SupportGroup,
        SupportGroupCategory
    }
}
