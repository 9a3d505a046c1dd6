/*
 * Presents a queued comment action in the deferred action list, picking its label, color and icon
 * from the action type and from whether the comment belongs to a store visit. Opening it navigates
 * to the store visit summary and then to a read-only comment screen, but only for store-visit
 * comments that were not deleted.
 */
using System;
using ZennoVex.Resources;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.ViewModels.Comments;
using ZennoVex.ViewModels.StoreVisits.Summary;
using Xamarin.Forms;

namespace ZennoVex.Models.DeferredActions.Comment
{
    public class CommentDeferredActionVm : DeferredActionVm<Services.App.Models.Common.Comment>
    {
        public override string ActionDataTitle => NewState?.ActionDataTitle;

        public override string ActionDataInfo => NewState.ActionDataInfo;

        public override string ActionDataAdditionalInfo => NewState.ActionDataAdditionalInfo;

        /// <summary>
        /// Only store-visit comments get a specific label; for example, CommentEdit on a
        /// store-visit comment gives StoreVisitCommentEdit, while any action on another comment
        /// type gives the generic Comment label.
        /// </summary>
        public override string TypeLabel =>
            Type == DeferredActionTypeVm.CommentDelete && NewState.Type == CommentType.StoreVisit
                ? AppStrings.StoreVisitCommentDeleted
                : Type == DeferredActionTypeVm.CommentCreation && NewState.Type == CommentType.StoreVisit
                    ? AppStrings.StoreVisitCommentAdded
                    : Type == DeferredActionTypeVm.CommentEdit && NewState.Type == CommentType.StoreVisit
                        ? AppStrings.StoreVisitCommentEdit
                        : AppStrings.Comment;

        /// <summary>
        /// Store-visit comments use a fixed color and the queue store-visit icon; other types fall
        /// back to the base class.
        /// </summary>
        public override Color TypeColor => NewState.Type == CommentType.StoreVisit
            ? Color.FromHex("#9013fe")
            : base.TypeColor;

        public override ImageSource TypeImageSource => NewState.Type == CommentType.StoreVisit
            ? ImageSource.FromFile(QueueStoreVisitsIconId)
            : base.TypeImageSource;

        public override async void OpenRelatedScreen()
        {
            // For deletes, and for comments not on a store visit, the method does nothing.
            if (Type != DeferredActionTypeVm.CommentDelete && NewState.Type == CommentType.StoreVisit)
            {
               
                await NavigationService.OpenAsync<StoreVisitSummaryViewModel>(NewState.OwningEntityId, (targetVm) =>
                {
                    targetVm.ShouldReload = false;
                    targetVm.BackPageTitle = AppStrings.QueuedJobs;
                });

                // Awaited after the summary opens; the comment view gets the owner id, the unique
                // guid and a back title built from the action's title and additional info.
                await NavigationService.OpenAsync<CommentViewModel>(null, (initVm) =>
                {
                    initVm.CommentType = NewState.Type;
                    initVm.OwningEntityGuid = NewState.UniqueGuid;
                    initVm.IsReadOnly = true;
                    initVm.Id = NewState.OwningEntityId;
                    initVm.BackPageTitle = NewState.ActionDataTitle + " " + NewState.ActionDataAdditionalInfo;
                }, false);
            }
        }
    }
}
