/*
 * Holds one MergeAll condition: an int-list property named by PropertyName, the value added to or
 * removed from it, and whether that list may end empty.
 */
namespace ZennoVex.Services.Data.Repositories
{
    public struct MergeConditionProperty
    {
        public string PropertyName { get; }
        public int PropertyValue { get; }
        public bool PropertyCanBeEmpty { get; }

        public MergeConditionProperty(string name, int value, bool propertyCanBeEmpty = false)
        {
            PropertyName = name;
            PropertyValue = value;
            PropertyCanBeEmpty = propertyCanBeEmpty;

        }
    }
}
