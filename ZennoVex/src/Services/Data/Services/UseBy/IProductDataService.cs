/*
 * Declares product storage on the deferrable data service. It adds lookups by category id and by
 * name, a ReplaceAll tied to an inspection id, and a DataSetTemplate keyed by inspection and
 * category.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ZennoVex.Services.Data.Models.UseBy;
using ZennoVex.Services.Data.DataSet;

namespace ZennoVex.Services.Data.Services.UseBy
{
    using ZennoVex.Services.App.Models.UseBy;

    public interface IProductDataService : IDeferrableDataService<Product, ProductData>
    {
        Task<IList<Product>> GetAllByCategory(string id);

        Task<IList<Product>> GetAllByName(string value);

        Task<DataSetId> ReplaceAll(IEnumerable<Product> products, string inspectionId);

        DataSetTemplate ProductsByInspectionIdAndCategoryId { get; }
    }
}
