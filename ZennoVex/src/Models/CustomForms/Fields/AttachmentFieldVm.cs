/*
 * Keeps a field's attachment carousel in step with the attachment service. InitAttachments turns
 * stored attachments into tiles. New captures arrive through OnAttachmentCallback, which first
 * adds a loading tile. It then prepares the upload and saves every tile's attachment under the
 * field's Value, giving Value a new GUID the first time. ImageDelete asks for confirmation,
 * removes the tile, deletes the attachment through the service, and clears Value once no tiles
 * remain, so Value works as the key grouping this answer's attachments.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using AutoMapper;
using ZennoVex.Controls.PhotoCarouselView;
using ZennoVex.Helpers;
using ZennoVex.Models.Common;
using ZennoVex.Providers;
using ZennoVex.Resources;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Services.App.Services.Common;
using ZennoVex.Services.Mappers;
using Splat;
using Xamarin.Forms;
using ToastNotifier = ZennoVex.Providers.ToastNotifier;

namespace ZennoVex.Models.CustomForms.Fields
{
    public class AttachmentFieldVm : BaseFieldVm
    {
        private ObservableCollection<CarouselImageData> _attachments = new ObservableCollection<CarouselImageData>();

        /// <summary>
        /// Replacing the whole collection also raises IsHintVisible, because that property reads
        /// the collection's count.
        /// </summary>
        public ObservableCollection<CarouselImageData> Attachments
        {
            get => _attachments;
            set
            {
                _attachments = value;
                OnPropertyChanged(nameof(Attachments));
                OnPropertyChanged(nameof(IsHintVisible));
            }
        }

        /// <summary>
        /// Both services are looked up in the Splat locator on every access rather than held in a
        /// field.
        /// </summary>
        private IAttachmentService AttachmentService => Splat.Locator.Current.GetService<IAttachmentService>();
        private IViewModelMapper Mapper => Splat.Locator.Current.GetService<IViewModelMapper>();

        /// <summary>
        /// The hint shows only on a read-only field with no tiles; a null collection gives null ==
        /// 0, which is false, so it stays hidden.
        /// </summary>
        public bool IsHintVisible => !IsEnabled && Attachments?.Count == 0;

        public string Help => AppStrings.NoAnswer;

        public ICommand MediaCommand => new LockedCommand(AddAttachment);

        public ICommand RapidModeMediaCommand => new LockedCommand(AddAttachmentInRapidMode);

        /// <summary>
        /// Null or empty input still installs a fresh empty collection. Otherwise tiles are built
        /// into a list and assigned once, so the property-changed events fire a single time. The
        /// delete cross follows IsEnabled at load time.
        /// </summary>
        public void InitAttachments(IEnumerable<AttachmentVm> attachments)
        {
            if (attachments == null || !attachments.Any())
            {
                Attachments = new ObservableCollection<CarouselImageData>();
                return;
            }

            var attachmentsList = new List<CarouselImageData>();
            foreach (var item in attachments)
            {
                item.IsExportAvailible = false;
                var imageData = new CarouselImageData
                {
                    Key = item.Key,
                    Attachment = item,
                    IsShowCrossImage = IsEnabled,
                    ImageDeleteCommand = new Command(async imageIdObj => await ImageDelete(imageIdObj)),
                    OnTapped = CarouselImageOnTapped,
                };
                // Images show from their source URL; any other file shows an icon chosen by its
                // file extension.
                if (item.IsImage)
                {
                    imageData.Url = item.Source;
                }
                else
                {
                    imageData.Source = AttachmentHelper.GetIconForExt(item.FileExtension);
                }
                attachmentsList.Add(imageData);
            }

            Attachments = new ObservableCollection<CarouselImageData>(attachmentsList);
        }

        private async Task AddAttachment()
        {
            await MediaHelper.CreateAttachment(OnAttachmentCallback, null, false, true);
        }

        /// <summary>
        /// Null data, for example when nothing was captured, leaves the list untouched.
        /// </summary>
        private async void OnAttachmentCallback(byte[] imageData)
        {
            if (imageData != null)
            {
                // A loading placeholder goes into the list at once so the user sees progress. Its
                // ImageId also names the file, for example "<ImageId>.jpg". Its tile reads the delete
                // command once, when it is added; the cross shows once the upload is done.
                var imageForView = new CarouselImageData
                {
                    IsLoading = true,
                    IsShowCrossImage = false,
                    ImageDeleteCommand = new Command(async imageIdObj => await ImageDelete(imageIdObj))
                };
                Attachments.Add(imageForView);
                // Setting Value goes through the base setter, which stamps UpdatedAt and runs
                // CheckForSubmission.
                if (string.IsNullOrEmpty(Value))
                {
                    Value = System.Guid.NewGuid().ToString();
                }
                var attachment = await AttachmentService.PrepareAttachment(
                    AttachmentType.CustomFormResponse,
                    imageForView.ImageId + ".jpg",
                    imageData,
                    Value,
                    FormGuid);
                // A null mapping result counts as a failed upload and leads to the else branch
                // below.
                var attachmentVm = Mapper.Map<Attachment, AttachmentVm>(attachment);

                if (attachmentVm != null)
                {
                    attachmentVm.CachedSource = attachmentVm.Source;
                    attachmentVm.IsExportAvailible = false;
                    // The placeholder is filled in place rather than replaced, so the tile already
                    // in the carousel turns into the finished attachment.
                    imageForView.Key = attachmentVm.Key;
                    imageForView.IsLoading = false;
                    imageForView.Attachment = attachmentVm;
                    imageForView.OnTapped = CarouselImageOnTapped;
                    imageForView.IsShowCrossImage = IsEnabled;

                    // Every tile's attachment is sent, not just the new one, under the owner built
                    // from Title, FormGuid, Value and StoreVisitId.
                    await AttachmentService.AddAttachments(
                        AttachmentType.CustomFormResponse,
                        new AttachmentOwner
                        {
                            Title = Title,
                            Id = FormGuid,
                            UniqueGuid = Value,
                            ContainerEntityId = StoreVisitId,
                        },
                        Mapper.Map<IEnumerable<AttachmentVm>, Attachment[]>(Attachments.Select(x => x.Attachment)),
                        FormGuid);
                }
                else
                {
                    // On failure the loading tile is removed and an error toast is shown; Value
                    // keeps any GUID set above.
                    Attachments.Remove(imageForView);
                    AppStrings.PhotoUploadFailed.ToToast(ToastNotifier.ToastType.Error);
                }
            }
        }

        private async Task AddAttachmentInRapidMode()
        {
            await MediaHelper.CreateAttachmentInRapidMode(OnAttachmentCallback);
        }

        private async void CarouselImageOnTapped(CarouselImageData carouselImageData)
        {
            // A tile that is still loading has no Attachment yet, so it cannot be previewed.
            if (carouselImageData.IsLoading)
            {
                return;
            }

            await AttachmentHelper.OpenPreview(carouselImageData.Attachment);
        }

        private async Task ImageDelete(object param)
        {
            Guid imgId;
            try
            {
                // Any parse failure is caught and the method returns without a prompt; this
                // includes a null parameter, whose ToString call throws.
                imgId = System.Guid.Parse(param.ToString());
            }
            catch
            {
                return;
            }

            var confirmation = await UserDialogs.Instance.ConfirmAsync(
                AppStrings.ByPressingYesYouWillRemovePhoto,
                AppStrings.AreYouSure,
                AppStrings.OK,
                AppStrings.Cancel);
            if (confirmation)
            {
                // The tile may already be gone by the time the user confirms, in which case
                // nothing more happens.
                var image = Attachments.SingleOrDefault(x => x.ImageId == imgId);
                if (image == null)
                {
                    return;
                }

                // The tile is removed from the view before the service call.
                Attachments.Remove(image);
                await AttachmentService.DeleteAttachments(
                    AttachmentType.CustomFormResponse,
                    new AttachmentOwner { Title = Title, Id = FormGuid, UniqueGuid = Value },
                    new[] { Mapper.Map<AttachmentVm, Attachment>(image.Attachment) },
                    false);

                // Clearing Value after the last tile is deleted means the next upload starts a new
                // GUID group.
                if (!Attachments.Any())
                {
                    Value = string.Empty;
                }
            }
        }
    }
}
