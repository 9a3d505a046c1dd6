/*
 * Lists the three kinds of search filter option: a single choice, several choices, or a range of
 * dates.
 */
namespace ZennoVex.Models.ElasticSearch
{
    public enum ElasticSearchOptionTypesVm
    {
        SingleSelect,
        MultiSelect,
        DatesRange
    }
}
