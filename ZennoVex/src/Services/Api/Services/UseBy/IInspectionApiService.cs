/*
 * Declares the asynchronous operations for inspections: fetching and submitting an inspection,
 * searching its products, acting on an inspected category, and reading settings.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ZennoVex.Services.Api.Models;
using ZennoVex.Services.App.Models.UseBy;

namespace ZennoVex.Services.Api.Services.UseBy
{
	public interface IInspectionApiService : IApiService
	{
		Task<ResponseMetaData<Inspection>> GetInspection();

		Task<ResponseMetaData<Inspection>> SubmitInspection(string id);

		Task<ResponseMetaData<IList<Product>>> SearchProducts(string inspectionId, string value);

		/// <summary>
		/// The last modification date is sent as a string together with the category and the
		/// action.
		/// </summary>
		Task<ResponseMetaData<InspectionModification>> PerformInspectedCategoryAction(InspectedCategory inspectedCategory,
																						InspectedCategoryAction action,
																						string lastModificationDate);

		Task<ResponseMetaData<Settings>> GetSettings();
	}
}
