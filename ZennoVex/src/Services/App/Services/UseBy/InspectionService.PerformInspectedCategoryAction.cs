/*
 * Applies a status action to an inspected category in two ways. The local path records the change
 * as a replaceable deferred action holding the old and new category. The remote path sends the
 * action to the API with the inspection's last modification date. If the server accepts it
 * unmodified, the category and that date are saved locally; if it reports the inspection as
 * modified, the whole inspection is synchronized again instead.
 */
using System;
using System.Threading.Tasks;
using ZennoVex.Extensions;
using ZennoVex.Services.App.Models.DeferredActions;
using ZennoVex.Services.App.Models.UseBy;

namespace ZennoVex.Services.App.Services.UseBy
{
    internal partial class InspectionService
    {
        public async Task PerformInspectedCategoryActionRemote(InspectedCategory inspectedCategory, InspectedCategoryAction action, OnApiStateChangedDelegate apiStateChangedDelegate)
        {
            var inspection = await Get(inspectedCategory.InspectionId);

            var modification = await CallApiAsync(async () =>
                await ApiService.PerformInspectedCategoryAction(inspectedCategory, action, inspection.LastModificationDate), apiStateChangedDelegate);

            // A null result from the wrapper leaves all local state as it was.
            if (modification == null)
            {
                return;
            }

            if (modification.IsSuccess && !modification.IsModified)
            {
                // The server's date string is parsed and shown in local time, and the current
                // user's profile is recorded as the inspector.
                inspectedCategory.InspectedDateTime = DateTime.Parse(modification.LastModificationDate).ToLocalTime();
                inspectedCategory.InspectedById = UserProfileService.Profile.Id;
                inspectedCategory.InspectedByName = UserProfileService.Profile.Name;

                // The silent update writes straight through DataService.Insert, skipping
                // UpdateDataAsync.
                await UpdateInspectedCategory(inspectedCategory, true);
                // Storing the server's date means the next remote action sends this date.
                await UpdateLastActionDate(inspectedCategory.InspectionId, modification.LastModificationDate);
            }

            // This block and the one above never both run, since the first requires IsModified to
            // be false.
            if (modification.IsModified)
            {
                await SynchronizeAsync();
            }
        }

        public async Task<DeferredAction<InspectedCategory>> PerformInspectedCategoryAction(string inspectionId, string categoryId, InspectedCategoryAction action)
        {
            return await Task.Run(async () =>
            {
                return await RunAsync(async () =>
                {
                    var categoryToUpdate = await GetInspectedCategory(inspectionId, categoryId);

                    // A missing inspection or an unknown category id gives null, and nothing is
                    // enqueued.
                    if (categoryToUpdate == null)
                    {
                        return null;
                    }

                    // The status goes on the result of Copy(), so categoryToUpdate can stand
                    // unchanged as OldState.
                    var newCategory = categoryToUpdate.Copy();
                    newCategory.Status = action;

                    var deferredAction = new DeferredAction<InspectedCategory>
                    {
                        NewState = newCategory,
                        OldState = categoryToUpdate,
                        Type = DeferredActionType.InspectedCategoryAction,
                        Replaceable = true
                    };

                    await DeferredActionService.EnqueueDeferredAction(deferredAction, DeferredActions.DeferredActionService.DefaultExpiresInSeconds);

                    return deferredAction;
                });
            });
        }
    }
}
