/*
 * Wraps the use-by inspection endpoints by passing request-building lambdas to the inherited
 * RunApiCall helpers, which return a ResponseMetaData carrying the API state and the typed result.
 * Where the result needs more than that, it is post-processed here: searched products get their
 * ids rewritten, and nested DTOs are mapped through Mapper with ApiStateData copied across.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ZennoVex.Services.Api.Models;
using ZennoVex.Services.Api.Models.UseBy;
using ZennoVex.Services.Api.Networking;
using ZennoVex.Services.App.Models.UseBy;

namespace ZennoVex.Services.Api.Services.UseBy
{
    public class InspectionApiService : ApiService, IInspectionApiService
    {
        public async Task<ResponseMetaData<Inspection>> GetInspection()
        {
            return await RunApiCall<InspectionDto, Inspection>(() =>
                RestWebServiceExtensions.CreatePutRequest("/useby/v1/Inspections"));
        }

        public async Task<ResponseMetaData<Inspection>> SubmitInspection(string id)
        {
            return await RunApiCall<InspectionDto, Inspection>(()=>
                RestWebServiceExtensions.CreatePostRequest("/useby/v1/Inspections/{0}/submit", id));
        }

        public async Task<ResponseMetaData<IList<Product>>> SearchProducts(string inspectionId, string value)
        {
            var requestContent = new SearchRequest()
            {
                InspectionId = int.Parse(inspectionId),
                SearchText = value
            };

            var response = await RunApiCall<IList<ProductDto>, IList<Product>>(() =>
                RestWebServiceExtensions.CreatePostRequest("/useby/v1/Products/productssearch")
                    .AddBody(requestContent));

            // A null response and an empty list both fall through to the empty result below, so
            // callers of this method always receive a non-null list.
            if (response.Response?.Count>0)
            {
                foreach (var product in response.Response)
                {
                    product.InspectionId = inspectionId;
                    // The server id is kept in ProductId, which the product action URL in
                    // ProductApiService uses, while Id becomes a per-inspection key: inspection
                    // "12" and product "345" give Id "12345".
                    product.ProductId = product.Id;
                    product.Id = inspectionId + product.Id;
                }

                return response;
            }

            // Keeps the call's ApiStateData so a failed call still reports its state alongside the
            // empty list.
            return new ResponseMetaData<IList<Product>>()
            {
                ApiStateData = response.ApiStateData,
                Response = new List<Product>()
            };
        }

        public async Task<ResponseMetaData<InspectionModification>> PerformInspectedCategoryAction(InspectedCategory inspectedCategory, InspectedCategoryAction action,
            string lastModificationDate)
        {
            // Category actions carry no use-by date, so NewUseByDate is left at its default;
            // LastModificationDate is passed through as given.
            var requestContent = new InspectionActionRequest()
            {
                Action = action.ToString(),
                NewUseByDate = default,
                LastModificationDate = lastModificationDate
            };
            var response = await RunApiCall<InspectedCategoryActionResultDto>(() =>
                RestWebServiceExtensions.CreatePutRequest("/useby/v1/Inspections/{0}/inspectedcategories/{1}",
                        inspectedCategory.InspectionId, inspectedCategory.Id)
                    .AddBody(requestContent));

            // Only the nested InspectionModification is mapped; if the call yields no body, the
            // mapper is handed null.
            return new ResponseMetaData<InspectionModification>()
            {
                ApiStateData = response.ApiStateData,
                Response = Mapper.Map<InspectionModificationDto, InspectionModification>(response.Response
                    ?.InspectionModification)
            };
        }

        public async Task<ResponseMetaData<Settings>> GetSettings()
        {
            var response = await RunApiCallCustom<SettingsDto>(() =>
                RestWebServiceExtensions.CreateGetRequest("/useby/v1/Settings"));

            return new ResponseMetaData<Settings>()
            {
                ApiStateData = response.ApiStateData,
                Response = Mapper.Map<SettingsDto, Settings>(response.Response)
            };
        }
    }
}
