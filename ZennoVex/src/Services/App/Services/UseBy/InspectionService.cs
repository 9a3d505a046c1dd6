/*
 * Keeps a locally stored inspection in step with the inspection API and offers reads and edits of
 * it. Each fetched inspection is stored together with its products, which are gathered from both
 * the regular and added product lists and passed to the product service with the inspection id.
 * When several inspections are stored, the one with the latest due date is treated as current, and
 * its added products are looked up again by id. Category edits replace the matching entry and save
 * the whole inspection, either directly or through UpdateDataAsync.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Splat;
using ZennoVex.Extensions;
using ZennoVex.Services.Api.Models;
using ZennoVex.Services.Api.Services.UseBy;
using ZennoVex.Services.App.Models.UseBy;
using ZennoVex.Services.App.Services.DeferredActions;
using ZennoVex.Services.App.Services.UserProfiles;
using ZennoVex.Services.Data.DataSet;
using ZennoVex.Services.Data.Models.UseBy;
using ZennoVex.Services.Data.Services.UseBy;

namespace ZennoVex.Services.App.Services.UseBy
{
    internal partial class InspectionService : SynchronizationService<Inspection, InspectionData>, IInspectionService
    {
        /// <summary>
        /// The constructor takes an IInspectionApiService, so the base ApiService is cast back to
        /// that interface here.
        /// </summary>
        protected new IInspectionApiService ApiService => (IInspectionApiService)base.ApiService;

        /// <summary>
        /// Resolved from Splat's Locator on every access rather than held in a field.
        /// </summary>
        protected IProductService ProductService => Locator.Current.GetService<IProductService>();

        protected IUserProfileService UserProfileService => Locator.Current.GetService<IUserProfileService>();

        protected new IInspectionDataService DataService => (IInspectionDataService)base.DataService;
        private IDeferredActionService DeferredActionService => Locator.Current.GetService<IDeferredActionService>();

        internal InspectionService(IInspectionDataService dataService, IInspectionApiService apiService) : base(dataService, apiService)
        {
        }


        /// <summary>
        /// Returns true only when the server reports exactly 100 percent. Any exception is tracked
        /// and yields false.
        /// </summary>
        public async Task<bool> CheckInspectionCompleted()
        {
            try
            {
                var responseMetaData = await ApiService.GetInspection();

                var inspection = responseMetaData?.Response;
                if (inspection == null)
                {
                    return false;
                }

                // Only an incomplete inspection refreshes the local products and inspection
                // record.
                if (inspection.ServerPercentComplete < 100)
                {
                    var inspectionId = inspection.Id;
                    var products = new List<Product>();

                    if (inspection.Products?.Count > 0)
                    {
                        products.AddNewRange(inspection.Products);
                    }

                    if (inspection.AddedProducts?.Count > 0)
                    {
                        products.AddNewRange(inspection.AddedProducts);
                    }

                    await ProductService.SynchronizeAll(products, inspectionId);
                    await DataService.Insert(inspection);
                }

                return inspection.ServerPercentComplete == 100;
            }
            catch(Exception ex)
            {
                ex.TrackError();
            }

            return false;
        }

        /// <summary>
        /// Returns the freshly fetched inspection if there is one; otherwise it falls back to the
        /// stored inspection with the latest DueDateTime.
        /// </summary>
        public async Task<Inspection> SynchronizeAsync()
        {
            Inspection result = null;

            await SynchronizeAsync(async () =>
            {
                return await ApiService.GetInspection();

            }, async model =>
            {
                // A null model stores nothing and hands null back to the base synchronization.
                if (model == null)
                {
                    return null;
                }

                // The model is captured before storing, so the caller receives the API model.
                result = model;

                var productNew = new List<Product>();

                if (model.Products?.Count > 0)
                {
                    productNew.AddNewRange(model.Products);
                }

                if (model.AddedProducts?.Count > 0)
                {
                    productNew.AddNewRange(model.AddedProducts);
                }

                // Products are synchronized before the inspection itself is inserted.
                await ProductService.SynchronizeAll(productNew, model.Id);

                return await DataService.Insert(model);
            });

            // result stays null when the callback never received a model.
            if (result != null)
            {
                return result;
            }

            var inspections = await DataService.GetAll();

            return inspections?.OrderByDescending(x => x.DueDateTime).FirstOrDefault();
        }

        public async Task DeleteAll()
        {
            await RunAsync(async () =>
            {
                // Products are removed before the inspections they belong to.
                await ProductService.DeleteAll();
                return await DataService.DeleteAll();
            });
        }

        public async Task<bool> IsExist(DateTime dataTime)
        {
            return await RunAsync(async () => await DataService.IsExist(dataTime));
        }

        public async Task<Inspection> Get(string id)
        {
            return await RunAsync(async () =>
            {
                return await DataService.Get(id);
            });
        }

        /// <summary>
        /// Picks the stored inspection with the latest due date. Each id in AddedProductIds is then
        /// resolved through the product service to rebuild AddedProducts, and ids with no product
        /// are skipped.
        /// </summary>
        protected override async Task<Inspection> Get(DataSetId dataSetId)
        {
            var inspections = await GetAll(dataSetId);
            var inspection = inspections.OrderByDescending(x => x.DueDateTime).FirstOrDefault();

            if (inspection == null)
            {
                return null;
            }

            if (inspection.AddedProductIds?.Count() > 0)
            {
                inspection.AddedProducts = new List<Product>();

                foreach (var id in inspection.AddedProductIds)
                {
                    var addedProduct = await ProductService.Get(id);
                    if (addedProduct != null)
                    {
                        inspection.AddedProducts.Add(addedProduct);
                    }
                }
            }

            return inspection;
        }

        /// <summary>
        /// A null API result returns null and leaves local data unchanged; otherwise the submitted
        /// inspection replaces the stored one through a non-silent Update.
        /// </summary>
        public async Task<Inspection> Submit(string id)
        {
            var result = await CallApiAsync(async () =>
                await ApiService.SubmitInspection(id));

            if (result == null)
            {
                return null;
            }

            await Update(result);
            return result;
        }

        /// <summary>
        /// Returns null when no inspection has that id or no category matches.
        /// </summary>
        public async Task<InspectedCategory> GetInspectedCategory(string inspectionId, string categoryId)
        {
            var inspection = await DataService.Get(inspectionId);

            return inspection?.InspectedCategories.FirstOrDefault(x => x.Id == categoryId);
        }

        /// <summary>
        /// Replaces the stored category at the same position. For example, a match at index 2 is
        /// removed and the new object inserted at index 2, so the order is kept. With no match,
        /// nothing is saved.
        /// </summary>
        public async Task UpdateInspectedCategory(InspectedCategory inspectedCategory, bool isSilent = false)
        {
            await RunAsync(async () =>
            {
                var inspection = await Get(inspectedCategory.InspectionId);
                var category = inspection.InspectedCategories.FirstOrDefault(x => x.Id == inspectedCategory.Id);

                if (category != null)
                {
                    var currentIndex = inspection.InspectedCategories.IndexOf(category);
                    inspection.InspectedCategories.Remove(category);
                    inspection.InspectedCategories.Insert(currentIndex, inspectedCategory);
                    await Update(inspection, isSilent);
                }
            });
        }

        /// <summary>
        /// Blank ids or search text give an empty list without calling the API.
        /// </summary>
        public async Task<IList<Product>> SearchProducts(string inspectionId, string value)
        {
            if (string.IsNullOrWhiteSpace(inspectionId) || string.IsNullOrWhiteSpace(value))
            {
                return new List<Product>();
            }

            return await CallApiAsync(async () =>
                await ApiService.SearchProducts(inspectionId, value), null, true);
        }

        /// <summary>
        /// The silent path writes directly; the other path goes through UpdateDataAsync with the
        /// inspection passed along.
        /// </summary>
        public async Task Update(Inspection inspection, bool isSilent = false)
        {
            if (isSilent)
            {
                await DataService.Insert(inspection);
            }
            else
            {
                await UpdateDataAsync(async x => await DataService.Insert(inspection), inspection);
            }
        }

        /// <summary>
        /// Reloads the inspection, sets its LastModificationDate and writes it directly, without
        /// UpdateDataAsync.
        /// </summary>
        public async Task UpdateLastActionDate(string id, string dateTime)
        {
            await Task.Run(async () =>
            {
                var inspection = await Get(id);
                inspection.LastModificationDate = dateTime;
                await DataService.Insert(inspection);
            });
        }
    }
}
