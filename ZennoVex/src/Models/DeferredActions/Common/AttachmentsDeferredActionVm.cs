/*
 * Presents a queued attachment upload in the deferred action list, titled by its owner, described
 * by attachment type and previewed through its first attachment.
 */
using System;
using System.Linq;
using ZennoVex.Helpers;
using ZennoVex.Resources;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Services.App.Models.DeferredActions.CustomStates;
using Xamarin.Forms;

namespace ZennoVex.Models.DeferredActions.Common
{
    public class AttachmentsDeferredActionVm : DeferredActionVm<AttachmentsActionState>
    {
        public override string ActionDataTitle => NewState.Owner.Title;

        /// <summary>
        /// Distributed task uploads pick their label from the Replace flag, and any type not listed
        /// gives an empty string.
        /// </summary>
        public override string ActionDataAdditionalInfo =>
            NewState.AttachmentType switch
            {
                AttachmentType.CustomFormQuestion => AppStrings.CustomFormAnswer,
                AttachmentType.CustomFormResponse => AppStrings.CustomFormQuestion,
                AttachmentType.CorporateTask => AppStrings.TaskCreation,
                AttachmentType.StoreVisitComment => AppStrings.StoreVisitComment,
                AttachmentType.DistributedTask =>
                    NewState.Replace ? AppStrings.FileUploadRequirementUpdated : AppStrings.FileUploadRequirement,
                _ =>
                    string.Empty
            };

        /// <summary>
        /// Null when the state or its attachment list is null, or when the list is empty.
        /// </summary>
        public override ImageSource Thumbnail => NewState?.Attachments?.FirstOrDefault()?.Source;

        public override async void OpenRelatedScreen()
        {
            var attachment = NewState.Attachments.FirstOrDefault();

            if (attachment == null)
            {
                return;
            }

            // CachedSource is set from Source before the preview opens with it; an empty
            // attachment list returns earlier without opening anything.
            attachment.CachedSource = attachment.Source;
            await AttachmentHelper.OpenPreview(attachment, true);
        }
    }
}
