/*
 * Joins the deferrable and plain repository contracts for ProductData, adding list queries by
 * category id, by inspection id and by a name value passed as a string.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ZennoVex.Services.Data.Models.UseBy;

namespace ZennoVex.Services.Data.Repositories.UseBy
{
    public interface IProductRepository : IDeferrableRepository<ProductData>, IRepository<ProductData>
    {
        Task<IList<ProductData>> GetAllByCategoryId(string categoryId);
        Task<IList<ProductData>> GetAllByName(string value);
        Task<IList<ProductData>> GetAllByInspectionId(string inspectionId);

    }
}
