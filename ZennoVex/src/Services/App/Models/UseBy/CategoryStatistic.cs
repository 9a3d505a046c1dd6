/*
 * Completion figures for a category: percent completed, plus the total and completed counts.
 */
namespace ZennoVex.Services.App.Models.UseBy
{
    public class CategoryStatistic
    {
        public double PercentCompleted { get; set; }
        public int AllCount { get; set; }
        public int CompletedCount { get; set; }
    }
}
