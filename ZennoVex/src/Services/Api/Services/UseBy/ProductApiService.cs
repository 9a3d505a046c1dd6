/*
 * Sends per-product actions for an inspection and adds or removes searched products through the
 * inherited RunApiCall helpers. Products are addressed by their server id held in ProductId, and a
 * product added here gets the same id rewrite as the inspection search, so products from either
 * path share one key format.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ZennoVex.Services.Api.Models;
using ZennoVex.Services.Api.Models.UseBy;
using ZennoVex.Services.Api.Networking;
using ZennoVex.Services.App.Models.UseBy;

namespace ZennoVex.Services.Api.Services.UseBy
{
    public class ProductApiService : ApiService, IProductApiService
    {
        public async Task<ResponseMetaData<ProductActionResult>> PerformAction(Product product, ProductAction action, string lastModificationDate)
        {
            // The product's current UseByDate travels as NewUseByDate, so the date to send must
            // already be set on the product before this call.
            var requestContent = new InspectionActionRequest()
            {
                Action = action.ToString(),
                NewUseByDate = product.UseByDate,
                LastModificationDate = lastModificationDate
            };
            
            return await RunApiCall<ProductActionResultDto, ProductActionResult>(() =>
                RestWebServiceExtensions.CreatePutRequest("/useby/v1/Inspections/{0}/products/{1}",
                        product.InspectionId, product.ProductId)
                    .AddBody(requestContent));
        }

        public async Task<ResponseMetaData<Product>> AddProductToInspection(string inspectionId, string productId)
        {
           var response = await RunApiCall<ProductDto, Product>(() =>
                RestWebServiceExtensions.CreatePostRequest("/useby/v1/Inspections/{0}/searchedproducts/{1}",inspectionId, productId)
                   );

           // Only a non-null product is rewritten: inspection "12" and product "345" give
           // ProductId "345" and Id "12345".
           if (response.Response != null)
           {
               response.Response.InspectionId = inspectionId;
               response.Response.ProductId = response.Response.Id;
               response.Response.Id = inspectionId+response.Response.Id;
           }
           return response;
        }

        public async Task<ResponseMetaData<bool>> RemoveProductFromInspection(string inspectionId, string productId)
        {
            // The single product id is sent as a one-element Ids list; int.Parse throws on a
            // non-numeric id before the request is built.
            var dataContent = new RemoveProductRequest()
            {
                Ids = new List<int>()
                {
                  int.Parse(productId)
                }
            };

            return await RunApiCallHasResponse(() =>
                RestWebServiceExtensions.CreateDeleteRequest("/useby/v1/Inspections/{0}/searchedproducts", inspectionId)
                    .AddBody(dataContent));          
        }
    }
}
