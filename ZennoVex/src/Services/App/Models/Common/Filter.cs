/*
 * Pairs a value of type TStatus with an integer count.
 */
namespace ZennoVex.Services.App.Models.Common
{
    public class Filter<TStatus>
    {
        public TStatus Value { get; set; }
        public int Count { get; set; }
    }
}
