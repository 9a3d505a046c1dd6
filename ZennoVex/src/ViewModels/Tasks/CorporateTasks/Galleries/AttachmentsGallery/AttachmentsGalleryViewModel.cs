/*
 * Shows a gallery of files attached to a task's requirements. Initialize stores the task id from
 * navigation data. LoadData then fetches the requirement rows, filtered by the base class's
 * location settings or unfiltered when no locations are selected. It also loads the task's
 * attachments by PredistributedTaskGuid and pairs each attachment with its requirement row as a
 * view item. Tapping a completed item that has a file opens its preview through
 * OpenAttachmentCommand.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using AutoMapper;
using Splat;
using Syncfusion.ListView.XForms;
using ZennoVex.Extensions;
using ZennoVex.Helpers;
using ZennoVex.Models.Common;
using ZennoVex.Modules.TaskModule;
using ZennoVex.Models.Tasks.CorporateTasks;
using ZennoVex.Providers;
using ZennoVex.Resources;
using ZennoVex.Services.App.Services.Common;
using ZennoVex.Services.Api.Models.Tasks;
using ToastNotifier = ZennoVex.Providers.ToastNotifier;

namespace ZennoVex.ViewModels.Tasks.CorporateTasks.Galleries.AttachmentsGallery;

public class AttachmentsGalleryViewModel : GalleryBaseViewModel
{
    private ObservableList<AttachmentGalleryViewItem> _attachmentViewItems = new();

    private static ITaskModule TaskModule => Locator.Current.GetService<ITaskModule>();
    private IAttachmentService AttachmentService => Locator.Current.GetService<IAttachmentService>();

    public ObservableList<AttachmentGalleryViewItem> AttachmentViewItems
    {
        get => _attachmentViewItems;
        set
        {
            _attachmentViewItems = value;
            OnPropertyChanged();
        }
    }

    public string PredistributedTaskGuid = string.Empty;

    public ICommand OpenAttachmentCommand => new LockedCommand(OpenAttachment);

    public override void Initialize(object navigationData)
    {
        base.Initialize(navigationData);

        // A numeric id is converted to text and a string id is taken as is. Any other type leaves
        // PredistributedTaskId untouched, so LoadData returns without loading.
        if (navigationData is long laregs)
        {
            PredistributedTaskId = laregs.ToString();
        }
        else
        {
            if (navigationData is string reqId)
            {
                PredistributedTaskId = reqId;
            }
        }
    }

    public async override Task LoadData()
    {
        if (string.IsNullOrEmpty(PredistributedTaskId))
        {
            return;
        }

        try
        {
            // LocationsText is raised here and again in finally because its value depends on
            // IsLoading.
            IsLoading = true;
            OnPropertyChanged(nameof(LocationsText));
            AttachmentViewItems.Clear();

            RequirementGalleryResultsDto response;

            // The base constructor seeds LocationList with the login location, so the filtered
            // request is the usual path. The unfiltered call is used only after a filter leaves
            // the list empty.
            if (LocationList.Count > 0)
            {
                response = await TaskModule.GetAttachementRequirmentGalleryItems(PredistributedTaskId.ToLong(), GetRequestModel());
            }
            else
            {
                response = await TaskModule.GetAttachementRequirmentGalleryItems_All(PredistributedTaskId.ToLong());
            }

            // On a null response the page shows an error toast and closes itself; the finally
            // block still clears IsLoading.
            if (response == null)
            {
                AppStrings.Error.ToToast(ToastNotifier.ToastType.Info);
                await NavigationService.CloseAsync(this);
                return;
            }

             var attachments = await AttachmentService.LoadPredistributedTaskGalleryAttachmentsAsync(PredistributedTaskGuid);

            var list = new List<AttachmentGalleryViewItem>();
            foreach (var item in response.Requirements)
            {
                // Attachments are matched by comparing the requirement's DistributedTaskId, as
                // text, with OwningEntityId. A requirement with two matching files yields two view
                // items, each carrying one mapped file. A requirement with none yields a single
                // item without a file.
                var attachs = attachments.Where(attach => item.DistributedTaskId.ToString().Equals(attach.OwningEntityId));

                if (attachs.Any())
                {
                    foreach (var attachment in attachs)
                    {
                        var element = new AttachmentGalleryViewItem(item);
                        element.Attachment = Mapper.Map<AttachmentVm>(attachment);

                        list.Add(element);
                    }
                }
                else
                {
                    list.Add(new AttachmentGalleryViewItem(item));
                }
            }

            // With no rows, the existing collection, already cleared above, stays in place, so the
            // view shows an empty gallery.
            if (list.Count > 0)
            {
                AttachmentViewItems = new ObservableList<AttachmentGalleryViewItem>(list);
            }
        }
        finally
        {
            IsLoading = false;
            OnPropertyChanged(nameof(LocationsText));
        }
    }

    private async Task OpenAttachment(object param)
    {
        if (param is ItemTappedEventArgs e)
        {
            if (e.ItemData is AttachmentGalleryViewItem task)
            {
                // Only completed rows that hold a file open a preview; any other tap does nothing.
                if (task.IsCompleted && task.Attachment != null)
                {
                    await AttachmentHelper.OpenPreview(task.Attachment);
                }
            }
        }
    }
}
