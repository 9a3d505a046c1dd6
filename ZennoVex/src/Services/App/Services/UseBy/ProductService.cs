/*
 * Manages inspection products by pairing a local data store with a remote API, on top of a base
 * class that supplies run, API-call and deferred-action helpers. Reads go through RunAsync to the
 * data service, API calls go through CallApiAsync, and local writes go through UpdateDataAsync.
 * Product changes either go straight to the server via PerformActionRemote or are queued as
 * deferred actions via PerformAction for later processing. Inserting a product and every add,
 * remove or remote action also updates or notifies the inspection service, so inspection data
 * follows product changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Splat;
using ZennoVex.Extensions;
using ZennoVex.Services.Api.Models;
using ZennoVex.Services.Api.Services.UseBy;
using ZennoVex.Services.App.Models.DeferredActions;
using ZennoVex.Services.App.Models.UseBy;
using ZennoVex.Services.App.Subscriptions;
using ZennoVex.Services.Data.Models.UseBy;
using ZennoVex.Services.Data.Services.UseBy;
using ApiErrorInfo = ZennoVex.Services.Api.Core.ApiErrorInfo;
using ApiState = ZennoVex.Services.Api.Core.ApiState;
using DataSetId = ZennoVex.Services.Data.DataSet.DataSetId;
using DataSetTemplate = ZennoVex.Services.Data.DataSet.DataSetTemplate;
using Inspection = ZennoVex.Services.App.Models.UseBy.Inspection;

namespace ZennoVex.Services.App.Services.UseBy
{
    internal class ProductService
        : DeferrableService<Product, ProductData>, IProductService
    {
        /// <summary>
        /// Passes the data service's template straight through, so callers can build data sets
        /// keyed by inspection and category without reaching the data service.
        /// </summary>
        public DataSetTemplate ProductsByInspectionIdAndCategoryId => DataService.ProductsByInspectionIdAndCategoryId;
        /// <summary>
        /// Resolved from the Splat locator on each access rather than held in a field, so whatever
        /// instance is registered at call time is used.
        /// </summary>
        private IInspectionService InspectionService => Locator.Current.GetService<IInspectionService>();
        private IProductApiService ApiService => (IProductApiService) base.ApiService;
        /// <summary>
        /// Hides the base DataService with the product-specific interface; base.DataService must
        /// have been built from an IProductDataService or this cast throws.
        /// </summary>
        protected new IProductDataService DataService => (IProductDataService) base.DataService;

        internal ProductService(IProductDataService dataService, IProductApiService apiService)
            : base(dataService, apiService)
        {
        }

        public async Task SynchronizeAll(IEnumerable<Product> products, string inspectionId)
        {
            // The replace step writes the captured products list for the given inspection; the
            // null argument and the method name are passed on to the base synchronization helper.
            await SynchronizeLocalAsync(() => Task.FromResult(products), async newProducts =>
            {
                return await DataService.ReplaceAll(products, inspectionId);
            }, null, nameof(SynchronizeAll));
        }

        public async Task<IList<Product>> GetAllByCategory(string id)
        {
            return await RunAsync(async () => await DataService.GetAllByCategory(id));
        }

        public async Task<IList<Product>> GetAllByName(string value)
        {
            return await RunAsync(async () => await DataService.GetAllByName(value));
        }

        public async Task DeleteAll()
        {
            await RunAsync(async () => await DataService.DeleteAll());
        }

        public async Task<CategoryStatistic> GetStatisticByCategory(string id)
        {
            // Goes through this class's own GetAllByCategory, so the read is wrapped by RunAsync
            // as well.
            var getAllByCategory = await GetAllByCategory(id);
            if (getAllByCategory == null || getAllByCategory.Count == 0)
            {
                // A null or empty category yields a default statistic instead of dividing by zero
                // below.
                return new CategoryStatistic();
            }

            // Any state other than NotDone counts as completed, so partly handled products are
            // included too.
            var statistic = new CategoryStatistic
            {
                AllCount = getAllByCategory.Count,
                CompletedCount = getAllByCategory.Count(x => x.State != ProductState.NotDone)
            };

            // Example: 8 products of which 6 are not NotDone gives 6 / 8 * 100 = 75.
            statistic.PercentCompleted = statistic.AllCount != 0
                ? (double) statistic.CompletedCount / (double) statistic.AllCount * 100
                : 0;

            return statistic;
        }

        public async Task<Product> Get(string id)
        {
            return await RunAsync(async () => await DataService.Get(id));
        }

        /// <summary>
        /// After the local write, inspection listeners are told to refresh, so any view derived
        /// from products sees the new data.
        /// </summary>
        public async Task Insert(Product product)
        {
            await UpdateDataAsync(async x => await DataService.Insert(product), product);

            await InspectionService.InvalidateListeners();
        }

        /// <summary>
        /// Unlike Insert, deleting does not notify inspection listeners.
        /// </summary>
        public async Task Delete(Product product)
        {
            await UpdateDataAsync(async x => await DataService.Delete(product), product);
        }

        /// <summary>
        /// Re-inserts the product unchanged, which rewrites it and triggers the inspection listener
        /// refresh from Insert.
        /// </summary>
        public async Task Invalidate(Product product)
        {
            await RunAsync(async () => { await Insert(product); });
        }

        public async Task<bool> AddProductToInspection(string inspectionId, Product product)
        {
            // preventRetry stops the base helper from repeating the add; a null result means the
            // server did not add the product, and nothing local changes.
            var addedProduct = await CallApiAsync(async () => await ApiService.AddProductToInspection(inspectionId, product.ProductId), preventRetry: true);
            if (addedProduct != null)
            {
                var inspection = await InspectionService.Get(inspectionId);
                if (inspection.AddedProductIds == null)
                inspection.AddedProductIds = new List<string>();
                
                // Stores the id of the product returned by the server, not the product passed in,
                // and takes the server's action date as the inspection's modification date.
                inspection.AddedProductIds.Add(addedProduct.Id);
                inspection.LastModificationDate = addedProduct.LastActionDate;

                // The product is stored before the inspection is updated, so the inspection never
                // lists an id whose product is missing locally.
                await Insert(addedProduct);
                await InspectionService.Update(inspection, true);

                return true;
            }

            return false;
        }

        public async Task<bool> RemoveProductFromInspection(string inspectionId, Product product)
        {
            // Only a true result from the server leads to local changes; on false the product and
            // inspection stay untouched.
            var result = await CallApiAsync(async () => await ApiService.RemoveProductFromInspection(inspectionId, product.ProductId), preventRetry: true);
            if (result)
            {
                var inspection = await InspectionService.Get(inspectionId);
                // Removes the local Id, while the API call above used ProductId; a null id list is
                // left as it is.
                inspection.AddedProductIds?.Remove(product.Id);
                
                await Delete(product);
                await InspectionService.Update(inspection, true);

                return true;
            }

            return false;
        }

        public async Task PerformActionRemote(Product product, ProductAction action, OnApiStateChangedDelegate apiStateChangedDelegate)
        {
            // Without a locally stored inspection there is no modification date to send, so no API
            // call is made.
            Inspection sourceInspection = await InspectionService.Get(product.InspectionId);
            if (sourceInspection == null)
                return;

            // The inspection's last modification date goes with the action, which lets the server
            // report via InspectionModification whether the client's copy is out of date.
            var result = await CallApiAsync(async () => await ApiService.PerformAction(product, action, sourceInspection.LastModificationDate),
                apiStateChangedDelegate, true);
            
            if (result != null)
            {
                if (result.InspectionModification.IsSuccess)
                {
                    // The server's date and percentage replace the local ones before the product
                    // is updated, keeping the next call's date in step with the server.
                    sourceInspection.LastModificationDate = result.InspectionModification.LastModificationDate;
                    sourceInspection.ServerPercentComplete = result.InspectionModification.PercentCompleted;
                
                    await InspectionService.Update(sourceInspection, false);

                    // Only server-decided fields are copied onto the product; Insert then stores
                    // it and notifies inspection listeners.
                    product.PrimaryAction = result.ProductInformation.PrimaryAction;
                    product.SecondaryActions = result.ProductInformation.SecondaryActions;
                    product.InspectedById = result.ProductInformation.InspectedById;
                    product.InspectedByName = result.ProductInformation.InspectedByName;
                    product.State = result.ProductInformation.State;
            
                    await Insert(product);
                
                    // When the server did not change the inspection, only its last action date is
                    // moved forward instead of resynchronizing.
                    if (result.InspectionModification.IsModified == false)
                    {
                        await InspectionService.UpdateLastActionDate(sourceInspection.Id, result.InspectionModification.LastModificationDate);
                    }
                }
                else
                {
                    #region NewLog

                    // Codes not listed below leave the message as just this prefix.
                    string message = "UBD Error ";
                    switch (result.InspectionModification.UseByErrorCode)
                    {
                        case ZennoVex.Services.Api.Models.UseBy.UseByErrorCode.Unspecified:
                            message += "Unspecified";
                            break;
                        case ZennoVex.Services.Api.Models.UseBy.UseByErrorCode.InspectionMustBeFullyCompletedBeforeSubmission:
                            message += "Inspection must be fully completed before submission";
                            break;
                        case ZennoVex.Services.Api.Models.UseBy.UseByErrorCode.NeedToRefreshInspectionBecauseYouAreTryingToPerformActionForPastInspection:
                            message += "Need To Refresh Inspection Because You Are Trying To Perform Action For Past Inspection";
                            break;
                        case ZennoVex.Services.Api.Models.UseBy.UseByErrorCode.ActionOverProductIsNotPossibleAccordingToBusinessRules:
                            message += "Action Over Product Is Not Possible According To Business Rules";
                            break;
                        case ZennoVex.Services.Api.Models.UseBy.UseByErrorCode.InspectionIdDoesNotExistsAtDb:
                            message += "Inspection Id Does Not Exists At Db";
                            break;
                        case ZennoVex.Services.Api.Models.UseBy.UseByErrorCode.InspectionStatusDoesNotAllowToPerformActions:
                            message += "Inspection Status Does Not Allow To Perform Actions";
                            break;
                        case ZennoVex.Services.Api.Models.UseBy.UseByErrorCode.CategoryIdDoesNotExistsAtDb:
                            message += "Category Id Does Not Exists At Db";
                            break;
                        case ZennoVex.Services.Api.Models.UseBy.UseByErrorCode.CategoryIdDoesNotAllowDirectIndividialInspection:
                            message += "Category Id Does Not Allow Direct Individual Inspection";
                            break;
                    }
                    
                    // The log is written in a fire-and-forget task, so a slow or failing log call
                    // does not hold up or break this method; the attached exception carries the
                    // product, action, sent date and server result as text.
                    _ = Task.Run(async () => await Locator.Current.GetService<ZennoVex.Services.Api.Services.App.IAppApiService>()?.WriteLog(ZennoVex.Services.App.Services.App.LogLevel.Error, message,
                                                                                                                                               new Exception(Newtonsoft.Json.JsonConvert.SerializeObject(product) + " \n " + action.ToString() + " \n " + sourceInspection.LastModificationDate + " \n " + Newtonsoft.Json.JsonConvert.SerializeObject(result))));
                    #endregion
                
                
                    // The server's error message reaches listeners through a UbdSpecific error
                    // raised by OnApiStateChanged.
                    ApiErrorInfo error = new ApiErrorInfo(){ ApiError = ZennoVex.Services.Api.Core.ApiError.UbdSpecific, Message = result.InspectionModification.ErrorMessage };
                    ApiState apiState = new ApiState()
                    {
                        ApiErrorInfo = error
                    };
                    
                    OnApiStateChanged(apiState);
                }
                
                // Checked on both the success and the error path: a server-side change to the
                // inspection triggers a full inspection synchronization.
                if (result.InspectionModification.IsModified)
                {
                    await InspectionService.SynchronizeAsync();
                }
            }
        }

        /// <summary>
        /// Nothing is sent to the server here; the change is recorded as a deferred action holding
        /// both old and new product states so it can be applied or undone later.
        /// </summary>
        public async Task<DeferredAction<Product>> PerformAction(string id, ProductAction action, DateTime? newUseByDate = null)
        {
            return await Task.Run(async () => await RunAsync(async () =>
            {
                var productToBeChanged = await DataService.Get(id);
                // The stored product is left unchanged and kept as OldState; only the copy
                // receives the new values.
                var productsCopy = productToBeChanged.Copy();
                productsCopy.LastAction = action;
                productsCopy.LastActionDate = DateTime.Now.ToIsoFormat();
                productsCopy.PrimaryAction= ProductAction.Done;
                
                // Set even when no date is given, so calling without newUseByDate clears the
                // copy's use-by date.
                productsCopy.UseByDate = newUseByDate;
                
                DeferredAction<Product> deferredAction = new DeferredAction<Product>
                {
                    NewState = productsCopy,
                    OldState = productToBeChanged,
                    Type = DeferredActionType.ProductAction,
                    Replaceable = true
                };

                await DeferredActionService.EnqueueDeferredAction(deferredAction);

                return deferredAction;
            }));
        }

        public async Task UndoLocalAction(string id)
        {
            await RunAsync(async () =>
            {
                var product = await DataService.Get(id);
                // Removes the queued actions whose ids are recorded on the stored product,
                // discarding its pending local changes.
                await DeferredActionService.CleanQueue(product.DeferredActionIds);
            });
        }
    }
}
