/*
 * A modal view model lists the attachments of one owner, shows them in an observable collection,
 * and lets the user preview, add, replace and delete them. Image bytes passed as navigation data,
 * or captured later, go through HandleImageData, which prepares each attachment with the
 * attachment service, shows it at once and then saves the whole list. When Owner is set, a service
 * subscription feeds OnAttachmentsChanged, which decorates, sorts and merges incoming items and
 * keeps their cached sources. Owner, AttachmentType and ParentEntityId are read by Initialize and
 * by the add, replace and delete paths, so they need values before those run. The two static
 * helpers capture photos first and then open this view model modally with the bytes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Splat;
using Acr.UserDialogs;
using Syncfusion.DataSource.Extensions;
using Syncfusion.ListView.XForms;
using ZennoVex.Extensions;
using ZennoVex.Helpers;
using ZennoVex.Models.Common;
using ZennoVex.Resources;
using ZennoVex.Services.App.Extensions;
using ZennoVex.Services.App.Models;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Services.App.Models.UserProfile;
using ZennoVex.Services.App.Services.Common;
using ZennoVex.ViewModels.BaseViewModels;
using CollectionExtensions = ZennoVex.Extensions.CollectionExtensions;
using NavigationService = ZennoVex.Services.Navigation.NavigationService;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using INavigationService = ZennoVex.Services.Navigation.INavigationService;

namespace ZennoVex.ViewModels.FileUpload;

public class FileUploadViewModel : CachingBaseViewModel
{
    /// <summary>
    /// Resolved from the Splat locator on every access rather than stored in a field.
    /// </summary>
    private IAttachmentService AttachmentService => Splat.Locator.Current.GetService<IAttachmentService>();

    public AttachmentType AttachmentType { get; set; }
    public IAttachmentsOwner Owner { get; set; }
    public string ParentEntityId { get; set; }
    
    private ImageSource _barImage = "title_file_uploads.png";

    public ImageSource BarImage
    {
        get => _barImage;
        set
        {
            _barImage = value;
            OnPropertyChanged(nameof(BarImage));
        }
    }

    private ObservableCollection<AttachmentVm> _attachments = new ObservableCollection<AttachmentVm>();

    public ObservableCollection<AttachmentVm> Attachments
    {
        get => _attachments;
        set
        {
            _attachments = value;
            OnPropertyChanged(nameof(Attachments));
        }
    }

    private bool _isEditable = true;

    public bool IsEditable
    {
        get => _isEditable;
        set
        {
            _isEditable = value;
            OnPropertyChanged(nameof(IsEditable));
            // AddButtonEnabled is computed from IsEditable, so its change is raised here too;
            // without it a bound add button would keep its old state.
            OnPropertyChanged(nameof(AddButtonEnabled));
        }
    }

    private bool _addButtonEnabled = true;

    public bool AddButtonEnabled
    {
        // The result is the stored flag AND IsEditable: a stored true with IsEditable false gives
        // false.
        get => _addButtonEnabled && IsEditable;
        set
        {
            _addButtonEnabled = value;
            OnPropertyChanged(nameof(AddButtonEnabled));
        }
    }

    /// <summary>
    /// Copied onto each item only in OnAttachmentsChanged, so a later change does not reach items
    /// that were already decorated.
    /// </summary>
    private bool _canBeReplaced = true;

    public bool CanBeReplaced
    {
        get => _canBeReplaced;
        set
        {
            _canBeReplaced = value;
            OnPropertyChanged(nameof(CanBeReplaced));
        }
    }

    /// <summary>
    /// Each read of these properties builds a new LockedCommand, so every decorated item receives
    /// its own command instance.
    /// </summary>
    public ICommand SelectAttachmentCommand => new LockedCommand(SelectAttachment);
    public ICommand AddAttachmentCommand => new LockedCommand(AddAttachment);
    public ICommand ReplaceAttachmentCommand => new LockedCommand(ReplaceAttachment);
    public ICommand AddAttachmentInRapidModeCommand => new LockedCommand(AddAttachmentInRapidMode);
    public ICommand DeleteAttachmentCommand => new LockedCommand(DeleteAttachment);

    public FileUploadViewModel()
    {
        BarTitle = AppStrings.FileUploads;
        IsSaveBtnVisible = false;
    }

    /// <summary>
    /// Navigation data is read by type: a single byte[] or a List&lt;byte[]&gt; is handed to
    /// HandleImageData on a background task, a List&lt;AttachmentVm&gt; is merged directly, and any
    /// other value adds nothing. The task is not awaited, so Initialize returns before the images
    /// are prepared.
    /// </summary>
    public override void Initialize(object navigationData = null)
    {
        base.Initialize(navigationData);

        // All navigation data must be one type
        if (navigationData is byte[] bytes)
        {
            Task.Run(async () => await HandleImageData(new List<byte[]>() { bytes }));
        }
        else if (navigationData is List<byte[]> bytesArray)
        {
            Task.Run(async () => await HandleImageData(bytesArray));
        }
        else if (navigationData is List<AttachmentVm> attachVms)
        {
            OnAttachmentsChanged(attachVms);
        }

        if (Owner != null)
        {
            // The subscription passes OnAttachmentsChanged as its callback and looks up
            // attachments by the owner's UniqueGuid and a type id derived from AttachmentType and
            // ParentEntityId.
            this.SubscribeOnList<Attachment, AttachmentVm>(AttachmentService, OnAttachmentsChanged, 
                AttachmentService.AttachmentsByOwningEntityIdAndType, false, 
                Owner.UniqueGuid, AttachmentType.GetTypeId(ParentEntityId));
        }
    }

    /// <summary>
    /// A null list is ignored. Otherwise each item receives this page's editability, commands and
    /// replace flag, plus a gray extension icon when it is not an image. The list is then sorted,
    /// cached sources are carried over, and the result is merged into the bound collection.
    /// </summary>
    private void OnAttachmentsChanged(IList<AttachmentVm> newAttachments)
    {
        if (newAttachments == null)
        {
            return;
        }

        IsDataAvailable = true;

        newAttachments.ForEach(attach =>
        {
            attach.IsEditable = IsEditable;
            attach.ReplaceCommand = ReplaceAttachmentCommand;
            attach.DeleteCommand = DeleteAttachmentCommand;
            attach.CanBeReplaced = CanBeReplaced;

            if (!attach.IsImage)
            {
                attach.Source = AttachmentHelper.GetIconGrayForExt(attach.FileExtension);
            }
        });
        
        // Sorting builds a new list, but it holds the same item objects, so the decoration applied
        // above carries through.
        newAttachments = newAttachments.OrderBy(x => x.CreationTime).ToList();

        // NOTE: Migrating cached image to new data
        if (_attachments != null)
        {
            // Example: a shown item with guid G and a non-empty CachedSource, and an incoming item
            // with guid G, leave the incoming item with that cached value. An empty cached source
            // on the shown item leaves the incoming one unchanged.
            foreach (AttachmentVm attachment in _attachments)
            {
                AttachmentVm attachVm =
                    newAttachments.FirstOrDefault(x => x.ClientSynchronizationGuid == attachment.ClientSynchronizationGuid);
                if (attachVm == null)
                {
                    continue;
                }

                if (!string.IsNullOrEmpty(attachment.CachedSource))
                {
                    attachVm.CachedSource = attachment.CachedSource;
                }
            }
        }

        // NOTE: Merge data
        Device.BeginInvokeOnMainThread(() =>
        {
            // Attachments is bound to the UI, so the merge and the recount of IsDataAvailable run
            // on the main thread.
            CollectionExtensions.Merge(Attachments, newAttachments);
            IsDataAvailable = Attachments.Any();
        });
    }

    public override async Task LoadData()
    {
        await base.LoadData();
        
        if (Owner != null)
        {
            await AttachmentService.SynchronizeAllAsync(AttachmentType, Owner.UniqueGuid, ParentEntityId);
        }
    }
    
    #region Sync functions

    /// <summary>
    /// Only a Syncfusion ItemTappedEventArgs whose ItemData is an AttachmentVm opens a preview; any
    /// other parameter returns quietly.
    /// </summary>
    private async Task SelectAttachment(object param)
    {
        Syncfusion.ListView.XForms.ItemTappedEventArgs args = param as Syncfusion.ListView.XForms.ItemTappedEventArgs;
        if (args is null)
        {
            return;
        }

        AttachmentVm attachment = args.ItemData as AttachmentVm;
        if (attachment is null)
        {
            return;
        }

        await AttachmentHelper.OpenPreview(attachment);
    }

    private async Task DeleteAttachment(object param)
    {
        AttachmentVm attachment = param as AttachmentVm;
        if (attachment is null)
        {
            return;
        }

        if (await UserDialogs.Instance.ConfirmAsync(AppStrings.DeleteFileWarning, AppStrings.Warning, AppStrings.OK,
            AppStrings.Cancel))
        {
            // The count is read before the queued removal can run. A count of 1 means this
            // deletion empties the list.
            var lastAttachmentDeleted = Attachments?.Count == 1;

            // NOTE: Delete file in UI first
            Device.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    // This runs later on the main thread, so an exception here would not reach the
                    // awaiting caller; it is tracked instead.
                    Attachments.Remove(attachment);
                }
                catch (Exception e)
                {
                    e.TrackError();
                }
            });

            // NOTE: Delete file in cache then
            await AttachmentService.DeleteAttachments(AttachmentType, Owner,
                new Attachment[] {Mapper.Map<AttachmentVm, Attachment>(attachment)});

            // When the list held only this attachment, the modal is closed on the main thread,
            // after the service deletion has finished.
            if (lastAttachmentDeleted)
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await NavigationService.CloseAsync(this, true);
                });
            }
        }
    }

    private async Task AddAttachment()
    {
        // The guard also covers the case where the list is not editable, because AddButtonEnabled
        // includes IsEditable.
        if (!AddButtonEnabled)
        {
            return;
        }

        // NOTE:
        // - Capture attachment in Photo and add to our list
        await MediaHelper.CreateAttachment(null, async (listImageData) =>
        {
            // A cancelled or empty capture adds nothing.
            if (listImageData != null && listImageData.Any())
            {
                await HandleImageData(listImageData);
            }
        });
    }

    /// <summary>
    /// Only the first captured image is used. The new attachment keeps the old file name, takes the
    /// old item's place in the list, the old one is deleted through the service, and the whole
    /// current list is saved again.
    /// </summary>
    private async Task ReplaceAttachment(object param)
    {
        var oldAttachmentVm = param as AttachmentVm;
        if (oldAttachmentVm is null)
        {
            return;
        }

        // NOTE:
        // - Capture attachment in Photo and add to our list
        await MediaHelper.CreateAttachment(null, async (listImageData) =>
        {
            try
            {
                byte[] imageData = null;
                if (listImageData != null && listImageData.Any())
                {
                    imageData = listImageData.FirstOrDefault();
                }

                if (imageData == null)
                {
                    return;
                }

                var oldAttachment = Mapper.Map<AttachmentVm, Attachment>(oldAttachmentVm);
                var newAttachment = await AttachmentService.PrepareAttachment(AttachmentType,
                    oldAttachmentVm.FileName, imageData, Owner.UniqueGuid, ParentEntityId);
                var newAttachmentVm = Mapper.Map<Attachment, AttachmentVm>(newAttachment);

                // If the old item is no longer in the list, nothing is swapped, deleted or saved.
                var index = _attachments.IndexOf(oldAttachmentVm);
                if (index < 0)
                {
                    return;
                }

                await Device.InvokeOnMainThreadAsync(() =>
                {
                    Attachments.RemoveAt(index);
                    // After RemoveAt the count has dropped by one. Example: with 3 items and index
                    // 2, the count becomes 2, the test 2 < 2 fails, and Add appends the new item
                    // at position 2.
                    if (index < _attachments.Count)
                    {
                        Attachments.Insert(index, newAttachmentVm);
                    }
                    else
                    {
                        Attachments.Add(newAttachmentVm);
                    }
                });

                await AttachmentService.DeleteAttachments(AttachmentType, Owner, new Attachment[]{oldAttachment}, true);

                // The service receives the full mapped list, not just the new attachment.
                var added = await AttachmentService.AddAttachments(AttachmentType, Owner,
                    Mapper.Map<IList<AttachmentVm>, Attachment[]>(_attachments), ParentEntityId);

                // NOTE: notify calling VM to update UI
                if (added != null)
                {
                    // Callers receive the new view model on success, or null when AddAttachments
                    // returns null.
                    OnUpdateCallback?.Invoke(newAttachmentVm);
                }
                else
                {
                    OnUpdateCallback?.Invoke(null);
                }
            }
            catch (Exception ex)
            {
                ex.TrackError();
            }
        }, false, false);
    }

    #endregion

    /// <summary>
    /// Each non-empty capture is collected into one list, and the completion callback handles them
    /// all in a single HandleImageData batch.
    /// </summary>
    private async Task AddAttachmentInRapidMode()
    {
        if (AddButtonEnabled is false)
        {
            return;
        }

        var listImageData = new List<byte[]>();
        await MediaHelper.CreateAttachmentInRapidMode(data =>
        {
            if (data is not null && data.Any())
            {
                listImageData.Add(data);
            }
        }, async _ =>
        {
            if (listImageData != null && listImageData.Any())
            {
                await HandleImageData(listImageData);
            }
        });
    }

    /// <summary>
    /// For each byte array an attachment is prepared under a file name made from the current local
    /// tick count plus ".jpg", added to the list on the main thread, and collected. After the loop
    /// the whole list is saved once.
    /// </summary>
    private async Task HandleImageData(List<byte[]> listImageData)
    {
        try
        {
            var results = new List<Attachment>();
            
            foreach (var imageData in listImageData)
            {
                var fileName = DateTime.Now.Ticks + ".jpg";

                var attachment = await AttachmentService.PrepareAttachment(AttachmentType, fileName, imageData,
                    Owner.UniqueGuid, ParentEntityId);

                // NOTE: We add attachment to Seen list as soon as possible
                var attachmentVm = Mapper.Map<Attachment, AttachmentVm>(attachment);
                // Adding before the save makes each image visible as soon as it is prepared.
                await Device.InvokeOnMainThreadAsync(() => _attachments.Add(attachmentVm));
                // Saving the source as CachedSource lets OnAttachmentsChanged copy it to the
                // service's copy of the same item, matched by ClientSynchronizationGuid.
                attachmentVm.CachedSource = attachmentVm.Source;
                
                results.Add(attachment);
            }

            var added = await AttachmentService.AddAttachments(AttachmentType, Owner,
                Mapper.Map<IList<AttachmentVm>, Attachment[]>(_attachments), ParentEntityId);

            // NOTE: notify calling VM to update UI
            if (added != null)
            {
                // One callback is raised for each prepared Attachment model, unlike
                // ReplaceAttachment, which passes the view model.
                foreach (var attachment in results)
                {
                    OnUpdateCallback?.Invoke(attachment);    
                }
            }
            else
            {
                OnUpdateCallback?.Invoke(null);
            }
        }
        catch (Exception ex)
        {
            // A failure at any step is tracked and swallowed; items already added to the list stay
            // visible.
            ex.TrackError();
        }
    }



    // NOTE: Utils
    // - OpenFileUpload
    // - AddPhotoInRapidMode

    public static async Task OpenFileUpload(bool anyAttachmentsExists, Action<FileUploadViewModel> initCallback = null)
    {
        // With no existing attachments, the capture UI opens first and the page opens only when at
        // least one image comes back. Otherwise the page opens with null navigation data, so
        // Initialize adds nothing itself.
        var navigationService = Splat.Locator.Current.GetService<INavigationService>();
        if (!anyAttachmentsExists)
        {
            await MediaHelper.CreateAttachment(null, async (listImageData) =>
            {
                // The pattern rejects both a null list and an empty one.
                if (listImageData is not {Count: > 0})
                {
                    return;
                }

                Device.BeginInvokeOnMainThread(async () =>
                {
                    await navigationService.OpenModalAsync<FileUploadViewModel>(listImageData, initCallback);
                });
            });
        }
        else
        {
            await navigationService.OpenModalAsync<FileUploadViewModel>(null, initCallback);
        }
    }
    
    public static async Task AddPhotoInRapidMode(Action<FileUploadViewModel> initCallback = null)
    {
        // Captures are collected as in AddAttachmentInRapidMode, but the batch goes to a newly
        // opened modal as navigation data.
        var navigationService = Splat.Locator.Current.GetService<INavigationService>();
        var listImageData = new List<byte[]>();
        await MediaHelper.CreateAttachmentInRapidMode(data =>
        {
            if (data is not null && data.Any())
            {
                listImageData.Add(data);
            }
        }, _ =>
        {
            if (listImageData != null && listImageData.Any())
            {
                // NOTE: pass data back to create note sending messages UI
                Device.BeginInvokeOnMainThread( async ()=>
                {
                    // The modal opens 250 milliseconds after the capture completes, on the main
                    // thread.
                    await Task.Delay(250);
                    await navigationService.OpenModalAsync<FileUploadViewModel>(listImageData, initCallback);
                });
            }
        });
    }
}
