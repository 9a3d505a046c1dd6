/*
 * Looks up products by category, by inspection, or by a search value. The search loads every
 * product and matches in memory.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ZennoVex.Services.Data.Core;
using ZennoVex.Services.Data.Models.UseBy;

namespace ZennoVex.Services.Data.Repositories.UseBy
{
	internal class ProductRepository : DeferrableRepository<ProductData>, IProductRepository
	{
		public async Task<IList<ProductData>> GetAllByCategoryId(string categoryId) =>
			await GetAll(data => data.CategoryId == categoryId);

		public async Task<IList<ProductData>> GetAllByName(string value) =>
			(await GetAll()).Where(x => x.Name.Contains(value) || x.Code == value).ToList();

		public async Task<IList<ProductData>> GetAllByInspectionId(string inspectionId) =>
			await GetAll(data => data.InspectionId == inspectionId);
	}
}
