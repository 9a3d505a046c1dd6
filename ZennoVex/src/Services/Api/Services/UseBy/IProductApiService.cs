/*
 * Declares the asynchronous product operations within an inspection: performing an action, and
 * adding or removing a product.
 */
using System.Threading.Tasks;
using ZennoVex.Services.Api.Models;
using ZennoVex.Services.App.Models.UseBy;

namespace ZennoVex.Services.Api.Services.UseBy
{
	public interface IProductApiService : IApiService
	{
		/// <summary>
		/// Like the category action, this takes the last modification date as a string.
		/// </summary>
		Task<ResponseMetaData<ProductActionResult>> PerformAction(Product product,
																	ProductAction action,
																	string lastModificationDate);

		Task<ResponseMetaData<Product>> AddProductToInspection(string inspectionId, string productId);

		Task<ResponseMetaData<bool>> RemoveProductFromInspection(string inspectionId, string productId);
	}
}
