namespace ZennoVex.Services.App.Models.UseBy
{
    /// <summary>
    /// A product category with completion statistics: PercentCompleted alongside the total and
    /// completed counts.
    /// </summary>
    public class ProductCategory : Entity
    {
        public string Name { get; set; }
        public string Code { get; set; }
        public double PercentCompleted { get; set; }
        public int AllCount { get; set; }
        public int CompletedCount { get; set; }
    }
}
