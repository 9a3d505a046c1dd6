/*
 * Product data on top of the deferrable base, with lookups by category and by name, and a
 * ReplaceAll that swaps an inspection's stored products for a new list. It also exposes a data set
 * template keyed first by inspection id, then by category id.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ZennoVex.Services.App.Models.UseBy;
using ZennoVex.Services.Data.DataSet;
using ZennoVex.Services.Data.Models.UseBy;
using ZennoVex.Services.Data.Repositories.UseBy;

namespace ZennoVex.Services.Data.Services.UseBy
{
    internal class ProductDataService : DeferrableDataService<Product, ProductData>, IProductDataService
    {
        public DataSetTemplate ProductsByInspectionIdAndCategoryId => DefaultDataSetTemplate.CreateTemplateByAppendingLevels(nameof(ProductData.InspectionId), nameof(ProductData.CategoryId));

        private new IProductRepository Repository => (IProductRepository)base.Repository;

        public ProductDataService(IProductRepository inspectionRepository) : base(inspectionRepository) { }

        public async Task<IList<Product>> GetAllByCategory(string id)
        {
            var dataList = await Repository.GetAllByCategoryId(id);

            return MapToEntitiesList(dataList);
        }
        public async Task<IList<Product>> GetAllByName(string value)
        {
            var dataList = await Repository.GetAllByName(value);

            return MapToEntitiesList(dataList);
        }
        /// <summary>
        /// The DataSetId of the stored records is taken before they are replaced and then merged
        /// with that of the new list, so the result covers removed products as well as added ones.
        /// </summary>
        public async Task<DataSetId> ReplaceAll(IEnumerable<Product> products, string inspectionId)
        {
            IList<ProductData> data = MapToDataList(products);
            IList<ProductData> dbData = await Repository.GetAllByInspectionId(inspectionId);

            DataSetId dataSetId = GetDataSetId(dbData);

            await Repository.ReplaceAll(dbData, data);

            return dataSetId.Merge(GetDataSetId(data));
        }
    }
}
