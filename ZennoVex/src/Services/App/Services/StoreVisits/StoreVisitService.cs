/*
 * Keeps a local store of store visits in step with a remote API and runs the visit actions that
 * touch both sides. SynchronizeAllAsync pulls a short list of the visits changed since the last
 * saved update date. It stores them marked unsynchronized and deletes local visits the server no
 * longer lists. It then downloads full details in the background, in prioritized batches, through
 * SynchronizeAsync(ids). That detail pass applies server default field visibility, then writes
 * custom forms, visits, attachments and comments, and afterwards synchronizes distributed tasks
 * per visit. Deletes and status changes are queued as deferred actions holding old and new state,
 * with separate local and remote methods for each half. Filter options and sync markers are kept
 * as user key-values under fixed keys, and a locale or login location change clears the update
 * date so the next sync fetches everything.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ZennoVex.Extensions;
using ZennoVex.Models.CustomForms;
using ZennoVex.Resources;
using ZennoVex.Services.Api.Models;
using ZennoVex.Services.Api.Models.CustomForm;
using ZennoVex.Services.Api.Models.StoreVisits;
using ZennoVex.Services.App.Extensions;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Services.App.Models.CustomForms;
using ZennoVex.Services.App.Models.DeferredActions;
using ZennoVex.Services.App.Models.DeferredActions.CustomStates;
using ZennoVex.Services.App.Models.StoreVisits;
using ZennoVex.Services.App.Services.CustomForms;
using ZennoVex.Services.App.Services.Settings;
using ZennoVex.Services.App.Services.Tasks;
using ZennoVex.Services.App.Subscriptions;
using ZennoVex.Services.Data.DataSet;
using ZennoVex.Services.Data.Services.StoreVisits;
using ZennoVex.Services.Mappers;
using ZennoVex.Services.Utilities.Multilingual;
using AttachmentService = ZennoVex.Services.App.Services.Common.AttachmentService;
using CommentService = ZennoVex.Services.App.Services.Common.CommentService;
using IAttachmentService = ZennoVex.Services.App.Services.Common.IAttachmentService;
using ICommentService = ZennoVex.Services.App.Services.Common.ICommentService;

using Splat;
using Xamarin.Forms.Internals;

namespace ZennoVex.Services.App.Services.StoreVisits
{
    /// <summary>
    /// Generic arguments bind the deferrable base to BaseStoreVisit items stored as StoreVisitData.
    /// RunAsync, CallApiAsync, SynchronizeAsync(fetch, store), SynchronizeLocalAsync,
    /// UpdateDataAsync and DeferredActionService are used here but not defined in this class.
    /// </summary>
    internal class StoreVisitService : DeferrableService<BaseStoreVisit, ZennoVex.Services.Data.Models.StoreVisits.StoreVisitData>, IStoreVisitService
    {
        /// <summary>
        /// Re-types the base data service so that store-visit calls such as GetAllNotIn,
        /// GetDataSetId and GetAll(options) are reachable. The cast holds because the constructor
        /// passes an IStoreVisitDataService to the base.
        /// </summary>
        protected new IStoreVisitDataService DataService => (IStoreVisitDataService)base.DataService;
        /// <summary>
        /// Same re-typing for the API service, so calls like StartConduct, GetAll(date) and
        /// ChangeStatus are reachable.
        /// </summary>
        private Api.Services.StoreVisits.IStoreVisitApiService ApiService => (Api.Services.StoreVisits.IStoreVisitApiService)base.ApiService;

        /// <summary>
        /// These collaborators are looked up in Splat's Locator on every property access rather
        /// than injected, so each use performs a fresh resolution.
        /// </summary>
        private IDataMapper DataMapper => Locator.Current.GetService<IDataMapper>();
        private IApiMapper ApiMapper => Locator.Current.GetService<IApiMapper>();
        private ICustomFormService CustomFormService => Locator.Current.GetService<ICustomFormService>();
        private IUserKeyValueService UserKeyValueService => Locator.Current.GetService<IUserKeyValueService>();
        private IDistributedTaskService DistributedTaskService => Locator.Current.GetService<IDistributedTaskService>();
        private ICommentService CommentService => Locator.Current.GetService<ICommentService>();
        private IMultilingualService MultilingualService => Locator.Current.GetService<IMultilingualService>();
        private IAttachmentService AttachmentService => Locator.Current.GetService<IAttachmentService>();

        internal StoreVisitService(IStoreVisitDataService dataService, Api.Services.StoreVisits.IStoreVisitApiService apiService) : base(dataService, apiService)
        {
        }
        /// <summary>
        /// Copies a filled form's statistics onto the stored visit and saves it through the data
        /// service's Insert. When the visit is not stored locally, nothing is written and null is
        /// returned.
        /// </summary>
        public async Task<StoreVisit> UpdateCustomFormResponse(string storeVisitId, CustomForm customForm)
        {
            return await RunAsync(async () =>
            {
                var storeVisit = await Get(storeVisitId);
                if (storeVisit != null)
                {

                    storeVisit.UpdateStoreVisitStats(customForm);
                    await UpdateDataAsync(DataService.Insert, storeVisit);
                }
                return  storeVisit;
            });
        }
        /// <summary>
        /// Reads one visit from local storage only. The as-cast yields null both for a missing
        /// record and for one that is not a full StoreVisit.
        /// </summary>
        public async Task<StoreVisit> Get(string id)
        {
            return await RunAsync(async () => await DataService.Get(id)) as StoreVisit;
        }
        /// <summary>
        /// Incremental download of the visit list. The stored date is null on first run or after
        /// InvalidateLocale or InvalidateLoginLocation cleared it, in which case the request is
        /// made with a null date.
        /// </summary>
        public async Task SynchronizeAllAsync()
        {
            var lastUpdateDate = await UserKeyValueService.Get<string>("STORE_VISIT_DATA_LAST_UPDATE_DATE");
            await SynchronizeAsync(async () =>
            {
                return await ApiService.GetAll(lastUpdateDate);
            }, async (StoreVisitSync response) =>
            {
                if (response == null) return null;
                // The new update date and the current locale suffix are saved before the visits
                // are written, so a later InvalidateLocale compares against the locale this data
                // was fetched in.
                await UserKeyValueService.Insert("STORE_VISIT_DATA_LAST_UPDATE_DATE", response.LastUpdateDate);
                await UserKeyValueService.Insert("STORE_VISIT_DATA_LAST_LOCALE", MultilingualService.CurrentLocaleSuffix);
                var storeVisitList = DataMapper.Map<IList<StoreVisitShort>, IList<StoreVisit>>(response.StoreVisits);
                // Writes the short records and returns the DataSetId of what changed, or null when
                // the delta was empty.
                var updatedStoreVisitsDataSetId = UpdateStoreVisits(storeVisitList).Result;
                // Any visit stored locally whose id is missing from the server's complete id list
                // is treated as deleted on the server.
                var deletedStoreVisits = await DataService.GetAllNotIn(response.AllStoreVisitIds);
                if (deletedStoreVisits?.Any() == true)
                {
                    var deletedStoreVisitsDataSetId = await DataService.DeleteAll(deletedStoreVisits);
                    // Merging both sets lets one notification cover updated and deleted records.
                    if (updatedStoreVisitsDataSetId != null) updatedStoreVisitsDataSetId.Merge(deletedStoreVisitsDataSetId);
                    else updatedStoreVisitsDataSetId = deletedStoreVisitsDataSetId;
                    DeleteAllRelatedMisc(deletedStoreVisits);
                }

                // With an empty delta, listeners are invalidated directly and the fetch reports
                // null instead of a data set.
                if (storeVisitList.Count == 0)
                {
                    await InvalidateListeners();
                    return null;
                }
                else
                {
                    // The detail download is started on the thread pool and not awaited.
                    // SynchronizeAllAsync can therefore finish while only the short records are
                    // stored.
                    Task.Run(() => SynchronizeAsync(storeVisitList));
                }

                return updatedStoreVisitsDataSetId;
            });
        }

        /// <summary>
        /// Single-id wrapper that returns the freshly stored local copy. It returns null if the
        /// server no longer returned that visit and it was removed locally.
        /// </summary>
        public async Task<StoreVisit> SynchronizeAsync(string id)
        {
            await SynchronizeAsync(new List<string> { id });
            return await Get(id);
        }

        /// <summary>
        /// Downloads full details for the given ids and stores them, or deletes the ids locally
        /// when the server returns no visits.
        /// </summary>
        public async Task SynchronizeAsync(IList<string> ids)
        {
            await SynchronizeAsync(async () =>
            {
                return await ApiService.Get(ids);
            }, async (StoreVisitsSynchronizationDto response) =>
            {
                if (response == null) return null;
                var customForms = response.StoreVisits?.Select(x => x.CustomForm).ToList();

                // Before mapping, server default visibility states are applied to each form's
                // fields. A state is matched by FormGuid and then by FieldId. Forms without a
                // matching state or without fields are left as they are. Example: a state for form
                // G with FieldId F and IsHidden true hides field F in form G.
                if (response.DefaultFieldsVisiblityState?.Count > 0)
                {
                    foreach (var item in customForms.Where(x => x != null))
                    {
                        var matchingDefaultState =
                            response.DefaultFieldsVisiblityState.FirstOrDefault(x => x.FormGuid == item.Guid);
                        if (matchingDefaultState == null ||
                            !matchingDefaultState.FieldsVisibilityStates.Any()) continue;

                        var allSections = item.Sections?.SelectMany(x => x.Fields).ToList();

                        if (allSections == null || !allSections.Any()) continue;
                        foreach (var field in matchingDefaultState.FieldsVisibilityStates)
                        {
                            var matchingField = allSections.FirstOrDefault(x => x.FormFieldId == field.FieldId);
                            if (matchingField != null)
                            {
                                matchingField.IsHidden = field.IsHidden;
                            }
                        }
                    }
                }

                var storeVisitsData =
                    ApiMapper.Map<StoreVisitsSynchronizationDto, StoreVisitsData>(response);

                // Returned visits are flagged as synchronized, which separates them from the short
                // records that UpdateStoreVisits(list) flags false.
                if (storeVisitsData.StoreVisits?.Count > 0)
                {
                    foreach (var item in storeVisitsData.StoreVisits) item.IsSynchronized = true;
                    return UpdateStoreVisits(storeVisitsData).Result;
                }

                // Reached only when the response holds no visits; every requested id that is still
                // stored is then deleted along with its related forms, comments and attachments.
                foreach (var item in ids)
                {
                    var storeVisit = await Get(item);
                    if (storeVisit != null) await DeleteLocal(storeVisit);
                }

                return null;
            });

            // After the store step, distributed tasks are synchronized one visit id at a time,
            // passing true each time.
            foreach (var storeVisitId in ids)
            {
                await DistributedTaskService.SynchronizeAll(new List<string>()
                {
                    storeVisitId
                }, true);
            }
        }

        /// <summary>
        /// The server call comes first; a null response returns null and leaves local data
        /// untouched. Otherwise the visit is set InProgress locally and re-downloaded, and its form
        /// is read from CustomFormService.
        /// </summary>
        public async Task<CustomForm> StartConduct(string id)
        {
            var response = await CallApiAsync(() =>
            {
                return ApiService.StartConduct(id);
            });
            if (response == null) return null;
            await ChangeStatusLocal(id, StoreVisitStatus.InProgress);
            await SynchronizeAsync(id);
            return await CustomFormService.Get(id, CustomFormType.StoreVisit);
        }
        
        /// <summary>
        /// Same sequence as StartConduct, but API progress is reported through the given delegate.
        /// </summary>
        public async Task<CustomForm> StartConductRemote(string id, OnApiStateChangedDelegate apiStateChangedDelegate)
        {
            var response = await CallApiAsync(() =>
            {
                return ApiService.StartConduct(id);
            },apiStateChangedDelegate);
            if (response == null) return null;
            await ChangeStatusLocal(id, StoreVisitStatus.InProgress);
            await SynchronizeAsync(id);
            return await CustomFormService.Get(id, CustomFormType.StoreVisit);
        }
        
        
        /// <summary>
        /// Lists visits straight from the API using the separate all-visits filter options; nothing
        /// is stored locally. It returns null rather than an empty list when there are no items.
        /// </summary>
        public async Task<IList<StoreVisit>> GetAllStoreVisit()
        {
            var options =await GetDisplayOptionsForAllSv();
            var response = await CallApiAsync(() => ApiService.GetAllStoreVisitList(options));
            if (response?.Items?.Count > 0)
            {
                return ApiMapper.Map<IList<StoreVisitDetailsDto>, IList<StoreVisit>>(response.Items);
            }

            return null;
        }

        /// <summary>
        /// Fire-and-forget removal of forms, comments and attachments owned by the given visits.
        /// Attachments are found by reading the visits' forms, so the passed objects must still
        /// carry their CustomForm.
        /// </summary>
        private void DeleteAllRelatedMisc(IList<StoreVisit> deletedStoreVisits)
        {
            Task.Run(async () =>
            {
                await CustomFormService.DeleteAllByOwningEntities(deletedStoreVisits, CustomFormType.StoreVisit);
                await CommentService.DeleteAllByOwningEntitiesAndType(deletedStoreVisits, CommentType.StoreVisit);
                await AttachmentService.DeleteAllLocal(await GetAllAttachments(deletedStoreVisits));
            });
        }
        
        /// <summary>
        /// Returns the saved list filter, or the defaults when none has been saved; the defaults
        /// are not written back.
        /// </summary>
        public Task<StoreVisitsDisplayingOptions> GetDisplayOptions()
        {
            return RunAsync(async () =>
                await UserKeyValueService.Get<StoreVisitsDisplayingOptions>("STORE_VISIT_FILTERS")
                ?? GetDefaultDisplayOptions());
        }

        public async Task SaveDisplayOptions(StoreVisitsDisplayingOptions displayingOptions)
        {
            await RunAsync(async () =>
                await UserKeyValueService.Insert("STORE_VISIT_FILTERS", displayingOptions));
        }
        /// <summary>
        /// The default filter only turns on IncludeSelfVisits.
        /// </summary>
        public StoreVisitsDisplayingOptions GetDefaultDisplayOptions()
        {
            return new StoreVisitsDisplayingOptions
            {
                IncludeSelfVisits = true,
            };
        }
        public async Task ResetDisplayOptions()
        {
            await SaveDisplayOptions(GetDefaultDisplayOptions());
        }


        /// <summary>
        /// The all-visits listing keeps its filter under its own key. Its defaults show completed
        /// visits from the last six months.
        /// </summary>
        public Task<StoreVisitsDisplayingOptions> GetDisplayOptionsForAllSv()
        {
            return RunAsync(async () =>
                await UserKeyValueService.Get<StoreVisitsDisplayingOptions>("STORE_VISIT_ALL_FILTERS")
                ?? GetDefaultDisplayOptionsForAllSv());
        }
        public async Task SaveDisplayOptionsForAllSv(StoreVisitsDisplayingOptions displayingOptions)
        {
            await RunAsync(async () =>
                await UserKeyValueService.Insert("STORE_VISIT_ALL_FILTERS", displayingOptions));
        }
        public StoreVisitsDisplayingOptions GetDefaultDisplayOptionsForAllSv()
        {
            return new StoreVisitsDisplayingOptions
            {
                OnlyCompleted = true,
                ScheduledDateFilter = ScheduledDateFilter.Last6Month
            };
        }
        public async Task ResetDisplayOptionsForAllSv()
        {
            await SaveDisplayOptionsForAllSv(GetDefaultDisplayOptionsForAllSv());
        }
        /// <summary>
        /// On a locale change the update date is cleared, so the next SynchronizeAllAsync downloads
        /// the full list in the new locale. The comparison ignores case, so "en" against "EN"
        /// causes no reset.
        /// </summary>
        public async Task InvalidateLocale(string localeSuffix)
        {
            var currentLocaleSuffix = await UserKeyValueService.Get<string>("STORE_VISIT_DATA_LAST_LOCALE");
            if (!string.Equals(localeSuffix, currentLocaleSuffix, StringComparison.InvariantCultureIgnoreCase))
            {
                await UserKeyValueService.Insert<string>("STORE_VISIT_DATA_LAST_UPDATE_DATE", null);
                await UserKeyValueService.Insert("STORE_VISIT_DATA_LAST_LOCALE", localeSuffix);
            }
        }

        /// <summary>
        /// Same reset rule as InvalidateLocale, keyed on the login location id.
        /// </summary>
        public async Task InvalidateLoginLocation(string loginLocationId)
        {
            var currentLoginLocationId = await UserKeyValueService.Get<string>("STORE_VISIT_DATA_LAST_LOGIN_LOCATION");
            if (!string.Equals(loginLocationId, currentLoginLocationId, StringComparison.InvariantCultureIgnoreCase))
            {
                await UserKeyValueService.Insert<string>("STORE_VISIT_DATA_LAST_UPDATE_DATE", null);
                await UserKeyValueService.Insert("STORE_VISIT_DATA_LAST_LOGIN_LOCATION", loginLocationId);
            }
        }

        public async Task Insert(BaseStoreVisit storeVisit)
        {
            await UpdateDataAsync(DataService.Insert, storeVisit);
        }

        /// <summary>
        /// Queues deletion as a deferred action instead of deleting at once. OldState is the stored
        /// visit and NewState a deep copy, and the action expires after the service's default
        /// seconds. The method returns null when the visit is not stored, and runs on the thread
        /// pool.
        /// </summary>
        public async Task<DeferredAction<BaseStoreVisit>> Delete(string id)
        {
            return await Task.Run(async () => await RunAsync(async () =>
            {
                var oldStoreVisit = await Get(id);
                var storeVisitCopy = oldStoreVisit.DeepCopy();
                if (oldStoreVisit != null)
                {
                    var deferredAction = new DeferredAction<BaseStoreVisit>()
                    {
                        NewState = storeVisitCopy,
                        OldState = oldStoreVisit,
                        Type = DeferredActionType.StoreVisitDeleting
                    };
                    return await DeferredActionService.EnqueueDeferredAction(deferredAction, DeferredActions.DeferredActionService.DefaultExpiresInSeconds);
                }

                return null;
            }));

        }

        /// <summary>
        /// The stored visit is read before the delete so that related cleanup still sees its form
        /// data. The passed object is what gets deleted.
        /// </summary>
        public async Task DeleteLocal(BaseStoreVisit storeVisit)
        {
            var visit = await Get(storeVisit.Id);
            await UpdateDataAsync(DataService.Delete, storeVisit);
            DeleteAllRelatedMisc(new List<StoreVisit> { visit });
        }

        /// <summary>
        /// Remote half of deletion, reporting API state through the delegate.
        /// </summary>
        public async Task<bool> DeleteRemote(BaseStoreVisit storeVisit, OnApiStateChangedDelegate apiStateChangedDelegate)
        {
            return await CallApiAsync(async () => await ApiService.Delete(storeVisit.Id),
                apiStateChangedDelegate);
        }

        /// <summary>
        /// Queues a status change whose NewState copy carries the new status and ConductedOn.
        /// Leaving date out sets ConductedOn to null. Unlike deletion, the action is marked
        /// Replaceable.
        /// </summary>
        public async Task<DeferredAction<BaseStoreVisit>> ChangeStatus(string id, StoreVisitStatus newStatus, DateTime? date = null)
        {
            return await RunAsync(async () =>
            {
                var oldStoreVisit = await Get(id);
                var storeVisitCopy = oldStoreVisit.DeepCopy();
                storeVisitCopy.ConductedOn = date;
                storeVisitCopy.Status = newStatus;
                if (oldStoreVisit != null)
                {
                    var deferredAction = new DeferredAction<BaseStoreVisit>()
                    {
                        NewState = storeVisitCopy,
                        OldState = oldStoreVisit,
                        Type = DeferredActionType.StoreVisitChangeStatus,
                        Replaceable = true
                    };
                    return await DeferredActionService.EnqueueDeferredAction(deferredAction, DeferredActions.DeferredActionService.DefaultExpiresInSeconds);
                }

                return null;
            });
        }

        /// <summary>
        /// Reads the raw stored record and rewrites it with only its status changed, using Insert
        /// as the write.
        /// </summary>
        public async Task ChangeStatusLocal(string id, StoreVisitStatus newStatus)
        {
            var storeVisitToUpdate = await RunAsync(() => DataService.Get(id));
            await UpdateDataAsync(async (storeVisit) =>
            {
                storeVisit.Status = newStatus;
                return await DataService.Insert(storeVisit);
            }, storeVisitToUpdate);
        }

        /// <summary>
        /// Remote half of a status change, sending conductedOn with it.
        /// </summary>
        public Task<bool> ChangeStatusRemote(string id, StoreVisitStatus newStatus, DateTime? conductedOn, OnApiStateChangedDelegate apiStateChangedDelegate)
        {
            return CallApiAsync(() => ApiService.ChangeStatus(id, newStatus, conductedOn),
                apiStateChangedDelegate);
        }

        public Task<IList<string>> GetAllIds()
        {
            return RunAsync(DataService.GetAllIds);
        }
        /// <summary>
        /// Filtered data set ids are served from local storage using the saved display options;
        /// every other id falls back to the base lookup.
        /// </summary>
        protected override async Task<IList<BaseStoreVisit>> GetAll(DataSetId dataSetId)
        {
            if (IsFilteredDataSetId(dataSetId))
            {
                return await DataService.GetAll(await GetDisplayOptions());
            }
            return await base.GetAll(dataSetId);
        }

        /// <summary>
        /// Downloads details in priority batches. Visits are sorted newest schedule first, with
        /// null dates treated as MinValue so they come last, and only visits the current user can
        /// conduct are kept. Batch one is the leading run scheduled today or later. Then come up to
        /// 30 of the rest that are not completed, then up to 100 others; anything beyond those
        /// limits is skipped on this pass. Example: dates tomorrow, today, yesterday, null give
        /// index 1, so the first two go in batch one.
        /// </summary>
        private async Task SynchronizeAsync(IList<StoreVisit> storeVisitList)
        {
            if (storeVisitList == null) return;
            storeVisitList = storeVisitList.OrderByDescending(x => x.ScheduleDate ?? DateTime.MinValue)
                .ToList();
            storeVisitList = storeVisitList.Where(x => x.CanBeConductedByCurrentUser()).ToList();
            var index = -1;
            foreach (var s in storeVisitList)
            {
                // Because the list is sorted descending, the first visit dated before today ends
                // the run.
                if (s.ScheduleDate.GetValueOrDefault().Date < DateTime.Today) break;
                index++;
            }
            if (index > -1)
            {
                await SynchronizeAsync(storeVisitList.Take(index + 1).Select(x => x.Id).ToList());
                storeVisitList = storeVisitList.Skip(index + 1).ToList();
            }
            var storeVisitListNotCompleted =
                storeVisitList.Where(x => x.Status != StoreVisitStatus.Completed)
                .Take(30).ToList();
            if (storeVisitListNotCompleted.Count > 0)
            {
                await SynchronizeAsync(storeVisitListNotCompleted.Select(x => x.Id).ToList());
            }

            storeVisitList = storeVisitList.Except(storeVisitListNotCompleted).Take(100).ToList();
            if (storeVisitList.Count > 0)
            {
                await SynchronizeAsync(storeVisitList.Select(x => x.Id).ToList());
            }
        }

        /// <summary>
        /// Short records are stored as unsynchronized so that the later detail pass can mark them
        /// complete. The DataSetId is taken before inserting, and an empty list returns null.
        /// </summary>
        private async Task<DataSetId> UpdateStoreVisits(IList<StoreVisit> storeVisitList)
        {
            DataSetId dataSetId = null;
            if (storeVisitList.Any())
            {
                foreach (var storeVisit in storeVisitList)
                {
                    storeVisit.IsSynchronized = false;
                }
                dataSetId = DataService.GetDataSetId(storeVisitList);
                await SynchronizeLocalAsync(() => Task.FromResult(storeVisitList),
                    storeVisits => DataService.InsertAll(storeVisitList));
            }

            return dataSetId;
        }

        /// <summary>
        /// Visits without a form and null responses or misc entries are dropped first. Forms are
        /// stored before visits and attachments after them, while comments are replaced only when
        /// misc data is present.
        /// </summary>
        private async Task<DataSetId> UpdateStoreVisits(StoreVisitsData storeVisitsData)
        {
            storeVisitsData.StoreVisits =
                storeVisitsData.StoreVisits.Where(x => x?.CustomForm != null).ToList();
            storeVisitsData.CustomFormResponses = storeVisitsData.CustomFormResponses.Where(x => x != null).ToList();
            storeVisitsData.MiscData = storeVisitsData.MiscData.Where(x => x != null).ToList();
            DataSetId dataSetId = null;
            if (storeVisitsData.StoreVisits.Any())
            {
                dataSetId = DataService.GetDataSetId(storeVisitsData.StoreVisits);
                await CustomFormService.InsertAll(storeVisitsData.StoreVisits,
                    storeVisitsData.CustomFormResponses, false);
                await SynchronizeLocalAsync(() => Task.FromResult(storeVisitsData.StoreVisits),
                    storeVisits => DataService.InsertAll(storeVisits));
                await UpdateAttachments(storeVisitsData);
            }

            if (storeVisitsData.MiscData.Any()) await UpdateComments(storeVisitsData);
            return dataSetId;
        }

        /// <summary>
        /// Gathers comments from two sources. Misc data comments are tied to their visit. Form
        /// field comments are tied to the visit, grouped by FormFieldId and annotated with the
        /// field's 1-based position in its section; for example, the third field named Shelf gives
        /// "CommentFrom: 3. Shelf". DistinctBy on Id then keeps the first comment for each id.
        /// </summary>
        private async Task UpdateComments(StoreVisitsData storeVisitsData)
        {
            var comments =
                Enumerable.DistinctBy(storeVisitsData
                                    .MiscData.SelectMany(x =>
                                    {
                                        x.Comments.ForEach(comment =>
                                        {
                                            comment.OwningEntityId = x.StoreVisitId;
                                            comment.Type = CommentType.StoreVisit;
                                        });
                                        return x.Comments;
                                    })
                .Union(storeVisitsData
                    .StoreVisits?.SelectMany(x =>
                    {
                        {
                            return x.CustomForm.Sections.SelectMany(section =>
                            {
                                foreach (var item in section.Fields)
                                {
                                    // IndexOf returns the first equal field's position, and 1 is
                                    // added so numbering starts at one.
                                    item.Index = section.Fields.IndexOf(item) + 1;
                                }
                                return section.Fields;
                            }).SelectMany(field =>
                            {
                                field.Comments.ForEach(comment =>
                                {
                                    comment.OwningEntityId = x.Id;
                                    comment.GroupId = field.FormFieldId;
                                    comment.Type = CommentType.StoreVisit;
                                    comment.Annotation = $"{AppStrings.CommentFrom}: {field.Index}. {field?.Name}";
                               });
                                return field.Comments;
                            }) ; 
                        }
                    }).ToList()),
                x => x.Id);
            // Replaces all store-visit comments owned by these visits with the gathered set.
            await CommentService.ReplaceAllByOwningEntitiesAndType(comments, storeVisitsData.StoreVisits,
                CommentType.StoreVisit);
        }

        /// <summary>
        /// Replaces the form attachments under the owning ids gathered from both the visits'
        /// questions and the form responses.
        /// </summary>
        private async Task UpdateAttachments(StoreVisitsData storeVisitsData)
        {
            await AttachmentService.ReplaceAllCustomFormAttachments(
                await GetAllAttachments(storeVisitsData.StoreVisits),
                GetAllAttachmentsOwningIds(storeVisitsData.StoreVisits, storeVisitsData.CustomFormResponses));
        }

        /// <summary>
        /// Collects attachments from attachment-type field answers and builds records for question
        /// attachments. It then drops any attachment already queued in a pending AttachmentsDelete
        /// deferred action, so a pending delete is not undone by a sync. Except relies on
        /// Attachment equality.
        /// </summary>
        private async Task<List<Attachment>> GetAllAttachments(IList<StoreVisit> storeVisits)
        {
            var allAttachments = GetAllAttachmentFields(storeVisits)
                .Where(x => x?.FieldAnswerAttachments?.Count > 0)
                .SelectMany(field => field.FieldAnswerAttachments)
                .ToList();
            var preparedQuestionAttachments = PrepareCustomFormQuestionAttachments(storeVisits);
            allAttachments.AddRange(preparedQuestionAttachments);
            var actions = await DeferredActionService
                .GetAllByStrategyId<AttachmentsActionState>(DeferredActionType.AttachmentsDelete.ToStrategyId());
            if (actions != null && actions.Count > 0)
            {
                var attachmentToDelete = actions
                    .Where(x => x?.NewState?.Attachments?.Count > 0)
                    .SelectMany(action => action.NewState.Attachments);
                return allAttachments.Except(attachmentToDelete).ToList();
            }
            return allAttachments;
        }

        /// <summary>
        /// Flattens every field whose type is Attachment across all sections. Missing forms,
        /// sections or fields contribute nothing, and a null list gives null.
        /// </summary>
        private static List<CustomFormField> GetAllAttachmentFields(IList<StoreVisit> storeVisits)
        {
            return storeVisits?.SelectMany(x => x?.CustomForm?.Sections
                    ?.SelectMany(section => section?.Fields ?? new List<CustomFormField>())
                    .Where(field => field?.FieldType == FieldType.Attachment)
                    ?? new List<CustomFormField>())
                .ToList();
        }

        /// <summary>
        /// Owning ids are the Value of attachment-type fields in the responses, plus the
        /// FormFieldId of visit questions that carry attachments. Null ids are removed at the end.
        /// </summary>
        private static List<string> GetAllAttachmentsOwningIds(IList<StoreVisit> storeVisits,
            List<CustomForm> customFormResponses)
        {
            var customFormFields = customFormResponses
                ?.SelectMany(x => x.Sections.SelectMany(section => section.Fields));
            var storeVisitFields = storeVisits?.SelectMany(x => x.CustomForm.Sections
                .SelectMany(section => section.Fields));
            var owningEntityIds = customFormFields
                ?.Where(field => field.FieldType == FieldType.Attachment)
                .Select(attachmentField => attachmentField.Value)
                .ToList();
            var questionEntityIds = storeVisitFields?.Where(field => field.Attachments?.Any() == true)
                .Select(attachmentField => attachmentField.FormFieldId);
            owningEntityIds.AddRange(questionEntityIds);
            return owningEntityIds.Where(owningEntityId => owningEntityId != null).ToList();
        }
        
        /// <summary>
        /// Builds an Attachment for each question attachment, keyed by field id and file name, with
        /// a type id derived from the visit's UniqueGuid. Fields without a FormFieldId are skipped.
        /// </summary>
        private IList<Attachment> PrepareCustomFormQuestionAttachments(
            IList<StoreVisit> storeVisits)
        {
            var preparedAttachmentList = new List<Attachment>();
            if (storeVisits == null) return preparedAttachmentList;
            foreach (var item in storeVisits)
            {
                var customFormFields = item?.CustomForm?.Sections?.SelectMany(section => section?.Fields);
                if (customFormFields != null)
                    foreach (var field in customFormFields)
                    {
                        if (field.Attachments != null)
                            foreach (var attachment in field.Attachments)
                            {
                                if (field.FormFieldId != null)
                                {
                                    var preparedAttachment =
                                        AttachmentService.PrepareAttachment(field.FormFieldId,
                                            attachment.FileName,
                                            AttachmentType.CustomFormQuestion.GetTypeId(item.UniqueGuid));
                                    if (preparedAttachment != null)
                                    {
                                        preparedAttachment.Url = attachment.Url;
                                        // Id takes the generated Key before Key is replaced by the
                                        // server's key, so the two can differ afterwards.
                                        preparedAttachment.Id = preparedAttachment.Key;
                                        if (!string.IsNullOrEmpty(attachment.Key))
                                        {
                                            preparedAttachment.Key = attachment.Key;
                                        }
                                        preparedAttachmentList.Add(preparedAttachment);
                                    }
                                }
                            }
                    }
            }

            return preparedAttachmentList;
        }
        /// <summary>
        /// Pass-through API calls from here on; their results are not stored locally.
        /// </summary>
        public async Task<IList<StoreVisitType>> GetStoreVisitTypes(bool isForFiltering = false)
        {
            return await CallApiAsync(() => ApiService.GetStoreVisitTypes(isForFiltering));
        }

        public async Task<IList<User>> GetConductors(long id,string search)
        {
            return await CallApiAsync(() => ApiService.GetConductors(id,search));
        }

        public async Task<IList<StoreVisitConductorUserRole>> GetConductorsUserRole(long id,string search)
        {
            return await CallApiAsync(() => ApiService.GetConductorsUserRole(id, search));
        }
    }
}
