/*
 * A sort key of type T paired with an Order.
 */
namespace ZennoVex.Services.App.Models.Common
{
    public class Sorting<T>
    {
        public Sorting()
        {
        }
        
        /// <summary>
        /// SortType is set to default(T), e.g. TaskSortingType.DueDate when T is that enum.
        /// </summary>
        public Sorting(Order order)
        {
            Order = order;
            SortType = default;
        }

        public T SortType { get; set; }
        public Order Order { get; set; }
    }
}
