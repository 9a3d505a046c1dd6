/*
 * Subcategory name with the order index that products copy into their group key.
 */
using ZennoVex.Models.Common;

namespace ZennoVex.Models.UseBy
{
    public class ProductSubcategoryVm : IdVm
    {
        public string Name { get; set; }

        public int OrderIndex { get; set; }
    }
}
