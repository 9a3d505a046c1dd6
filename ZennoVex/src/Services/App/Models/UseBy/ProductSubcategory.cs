namespace ZennoVex.Services.App.Models.UseBy
{
    /// <summary>
    /// A product subcategory with a name and an integer order index.
    /// </summary>
    public class ProductSubcategory : Entity
    {
        public string Name { get; set; }
        public int OrderIndex { get; set; }
    }
}
