/*
 * A named filter condition with an optional count.
 */
namespace ZennoVex.Services.App.Models.News
{
    public class NewsFilterConditionItem : Entity
    {
        public string Name { get; set; }
        public int? Count { get; set; }
    }
}
