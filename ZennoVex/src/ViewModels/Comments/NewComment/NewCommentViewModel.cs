/*
 * Composes or edits a comment, with optional photos, on one of several entity kinds chosen by
 * CommentType, and then posts it through ICommentService or hands it back to the caller. Callers
 * set CommentType, Id, OwningEntityGuid and the other public fields before Initialize, because
 * Initialize and the upload and save paths read them. Adding a photo goes from AddAttach through
 * MediaHelper into OnAttachmentCallback. That callback shows a loading placeholder in Images,
 * uploads through UploadAttachment and records the result both on the placeholder and in
 * Attachments. DeleteAttachment and HandleClose undo those uploads on the server when an owning
 * entity exists. Save either validates and posts the comment or, when SendCommentToServer is
 * false, only reports the draft through OnCommentCreated.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using Splat;
using ZennoVex.Controls.PhotoCarouselView;
using ZennoVex.Extensions;
using ZennoVex.Helpers;
using ZennoVex.Models.Common;
using ZennoVex.Providers;
using ZennoVex.Providers.File;
using ZennoVex.Providers.ImageService;
using ZennoVex.Resources;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Services.App.Services.Common;
using ZennoVex.Services.App.Services.KnowledgeBase;
using ZennoVex.Services.App.Services.News;
using ZennoVex.Services.Utilities.Permissions;
using ZennoVex.ViewModels.BaseViewModels;
using Xamarin.Essentials;
using ToastNotifier = ZennoVex.Providers.ToastNotifier;

namespace ZennoVex.ViewModels.Comments.NewComment
{
    public class NewCommentViewModel : BaseViewModel
    {
        #region Dependencies

        /// <summary>
        /// Each dependency is looked up in the Splat locator every time the property is read;
        /// nothing is cached.
        /// </summary>
        private IKnowledgeBaseService KnowledgeBaseService => Locator.Current.GetService<IKnowledgeBaseService>();
        private IAttachmentService AttachmentService => Locator.Current.GetService<IAttachmentService>();
        private INewsService NewsService => Locator.Current.GetService<INewsService>();
        private ICommentService CommentService => Locator.Current.GetService<ICommentService>();
        private IPermissionService IPermissionService => Locator.Current.GetService<IPermissionService>();

        #endregion Dependencies

        #region Fields

        /// <summary>
        /// When false, Save skips validation, the connectivity check and the server call, passes
        /// the built comment to OnCommentCreated and closes with it.
        /// </summary>
        public bool SendCommentToServer { get; set; } = true;

        private bool _isGalleryAvailible = true;
        private bool _isPostPublic = true;
        private bool _isNotify = true;

        /// <summary>
        /// Decides which upload call UploadAttachment makes, which options Initialize enables,
        /// whether Save registers StoreVisit attachments and whether Save may run offline.
        /// </summary>
        public CommentType CommentType;

        private bool _isCommentOptional;

        #endregion

        #region Fields
        /// <summary>
        /// Kept parallel to Images: each successful upload adds its AttachmentVm here and sets it
        /// on the matching carousel item, and a failed upload ends up in neither collection.
        /// </summary>
        public IList<AttachmentVm> Attachments = new List<AttachmentVm>();

        private ObservableCollection<CarouselImageData> _images = new ObservableCollection<CarouselImageData>();

        private string _commentText = string.Empty;

        /// <summary>
        /// Copied onto the comment only on the server path of Save.
        /// </summary>
        public string GroupId;

        private string _commentId;
        private bool _isEdit;

        #endregion

        #region Properties

        public override bool AllowOfflineExecution => true;

        public string OwningEntityGuid { get; set; }

        /// <summary>
        /// Virtual so that a subclass can replace the hint entirely; NudgeViewModel does this.
        /// </summary>
        public virtual string CommentHint
        {
            get
            {
                if (!IsCommentOptional)
                {
                    return AppStrings.AddCommentHereFirstUpper;
                }

                return AppStrings.AddCommentHereFirstUpper + " " + AppStrings.Optional;
            }
        }

        /// <summary>
        /// Also raises CommentHint, whose text depends on this flag.
        /// </summary>
        public bool IsCommentOptional
        {
            get => _isCommentOptional;
            set
            {
                _isCommentOptional = value;
                OnPropertyChanged();
                OnPropertyChanged(nameof(CommentHint));
            }
        }

        public bool IsGalleryAvailible
        {
            get => _isGalleryAvailible;
            set
            {
                _isGalleryAvailible = value;
                OnPropertyChanged();
            }
        }

        private bool _isEmailAvailable;

        public bool IsEmailAvailable
        {
            get => _isEmailAvailable;
            set
            {
                _isEmailAvailable = value;
                OnPropertyChanged();
            }
        }

        private bool _isPostPrivateAvailible;

        public bool IsPostPrivateAvailible
        {
            get => _isPostPrivateAvailible;
            set
            {
                _isPostPrivateAvailible = value;
                OnPropertyChanged();
            }
        }

        private bool _isNotifyAvailible;

        public bool IsNotifyAvailible
        {
            get => _isNotifyAvailible;
            set
            {
                _isNotifyAvailible = value;
                OnPropertyChanged();
            }
        }

        private bool _isPhotoPanelVisible;

        public bool IsPhotoPanelVisible
        {
            get => _isPhotoPanelVisible;
            set
            {
                _isPhotoPanelVisible = value;
                OnPropertyChanged();
            }
        }

        private bool _isEmail;

        public bool IsEmail
        {
            get => _isEmail;
            set
            {
                _isEmail = value;
                OnPropertyChanged();
            }
        }

        public bool IsPostPublic
        {
            get => _isPostPublic;
            set
            {
                _isPostPublic = value;
                OnPropertyChanged();
            }
        }

        public bool IsNotify
        {
            get => _isNotify;
            set
            {
                _isNotify = value;
                OnPropertyChanged();
            }
        }

        public string UniqueGuid { get; set; }

        public ObservableCollection<CarouselImageData> Images
        {
            get => _images;
            set => _images = value;
        }

        /// <summary>
        /// Also raises SaveBtnColor so the save button's look is re-read whenever the text changes.
        /// </summary>
        public string CommentText
        {
            get => _commentText;
            set
            {
                _commentText = value;
                OnPropertyChanged();
                OnPropertyChanged(nameof(SaveBtnColor));
            }
        }

        /// <summary>
        /// A GUID is generated lazily on first read and then kept. This lets photo uploads and Save
        /// share one id: DistributedTask and QuickTask uploads use it directly, StoreVisit uses it
        /// when UniqueGuid is null, and Save uses it as Id when editing or as UniqueGuid for a new
        /// comment on an owning entity.
        /// </summary>
        public string CommentId
        {
            get
            {
                _commentId = _commentId ?? Guid.NewGuid().ToString();
                return _commentId;
            }
            set => _commentId = value;
        }

        /// <summary>
        /// Receives the saved comment (or, in local mode, null when nothing was entered) together
        /// with IsNotify. Dispose clears it.
        /// </summary>
        public Action<Comment, bool> OnCommentCreated { get; set; }

        #endregion

        #region Commands

        /// <summary>
        /// Each read of a command property creates a new LockedCommand instance.
        /// </summary>
        public ICommand AddAttachCommand => new LockedCommand(AddAttach);

        public ICommand ToggleNotifyCommand => new LockedCommand(ToggleNotify);

        public ICommand ToggleIsPublicCommand => new LockedCommand(ToggleIsPublic);

        public ICommand ToggleEmailCommand => new LockedCommand(ToggleEmail);

        public ICommand ImageDeleteCommand => new LockedCommand(DeleteAttachment);

        #endregion

        public NewCommentViewModel()
        {
        }

        /// <summary>
        /// A non-null navigationData must be a boxed bool meaning edit mode; any other type makes
        /// the cast throw.
        /// </summary>
        public override void Initialize(object navigationData = null)
        {
            base.Initialize(navigationData);

            if (navigationData != null)
            {
                _isEdit = (bool)navigationData;
            }

            // A title the caller already set is kept; otherwise it is chosen from the edit flag.
            if (string.IsNullOrEmpty(BarTitle))
            {
                BarTitle = _isEdit ? AppStrings.EditComment : AppStrings.AddComment;
            }

            // Notify is offered only for DistributedTask and QuickTask. Otherwise it is forced
            // off, because _isNotify starts as true and Save would still send NotifyAll.
            IsNotifyAvailible = CommentType == CommentType.DistributedTask || CommentType == CommentType.QuickTask;
            if (!IsNotifyAvailible)
            {
                IsNotify = false;
            }

            // Private posting and email each require a Ticket comment and the UT400 permission.
            IsPostPrivateAvailible = CommentType == CommentType.Ticket && IPermissionService.HasUT400Permission();
            IsEmailAvailable = CommentType == CommentType.Ticket && IPermissionService.HasUT400Permission();
        }

        public override void Dispose()
        {
            OnCommentCreated = null;
            base.Dispose();
        }

        /// <summary>
        /// With an owning entity, photos are pushed to the server as they are added, so closing
        /// with photos still listed deletes every entry in Attachments remotely.
        /// </summary>
        public override async Task<bool> HandleClose()
        {
            //задача создана, но вложения не загружены
            if (OwningEntityGuid != null && Images.Count > 0)
            {
                await AttachmentService.DeleteAllRemote(Mapper.Map<IList<AttachmentVm>, IList<Attachment>>(Attachments));
            }

            return await base.HandleClose();
        }

        private async Task DeleteAttachment(object param)
        {
            // The parameter is the carousel image id; any other parameter type is ignored.
            if (param is Guid guid)
            {
                Guid img = guid;

                if (await UserDialogs.Instance.ConfirmAsync(AppStrings.DeletePhoto, AppStrings.DeletePhotoWarning, AppStrings.OK,
                    AppStrings.Cancel))
                {
                    // SingleOrDefault throws if two images share an id, and returns null if none
                    // matches.
                    var imageToRemove = _images.SingleOrDefault(x => x.ImageId == img);
                    _images.Remove(imageToRemove);
                    OnPropertyChanged(nameof(SaveBtnColor));

                    // An image still uploading has no Attachment yet, so only the carousel entry
                    // is removed in that case.
                    var attachmentToRemove = Attachments.SingleOrDefault(x => x.Equals(imageToRemove.Attachment));
                    if (attachmentToRemove != null)
                    {
                        Attachments.Remove(attachmentToRemove);

                        //вложение из созданной задачи добавленной в группу
                        if (OwningEntityGuid != null)
                        {
                            // The remote delete happens only when an owning entity exists, the
                            // same condition HandleClose uses.
                            await AttachmentService.DeleteAllRemote(new List<Attachment>
                        { Mapper.Map<AttachmentVm, Attachment>(attachmentToRemove) });
                        }

                    }

                    // The photo panel hides once the last image is gone, and OnAttachmentCallback
                    // shows it again on the next photo.
                    if (Images.Count <= 0)
                    {
                        IsPhotoPanelVisible = false;
                    }
                }
            }
        }

        private async Task AddAttach()
        {
            // Prevents opening a second picker while one is already active.
            if (IsLoading)
            {
                return;
            }

            try
            {
                IsBusy = true;
                IsLoading = true;
                // MediaHelper reports the picked image through OnAttachmentCallback. That callback
                // is async void, so this await cannot cover the upload; per-image IsLoading flags
                // track the upload instead, and Save checks them.
                await MediaHelper.CreateAttachment(OnAttachmentCallback);
                IsLoading = false;
            }
            finally
            {
                IsLoading = false;
                IsBusy = false;
            }
        }

        /// <summary>
        /// A null byte array means nothing was picked. The placeholder is added before the upload
        /// starts so the carousel shows a loading tile at once.
        /// </summary>
        private async void OnAttachmentCallback(byte[] imageData)
        {
            if (imageData == null)
            {
                return;
            }

            CarouselImageData imageView = null;

            try
            {
                if (!IsPhotoPanelVisible)
                {
                    IsPhotoPanelVisible = true;
                }

                imageView = new CarouselImageData();
                imageView.IsLoading = true;
                Images.Add(imageView);

                // Returns null on any failure, because UploadAttachment catches its own
                // exceptions.
                var attachment = await UploadAttachment(imageData);

                if (attachment != null)
                {
                    imageView.Attachment = attachment;
                    Attachments.Add(attachment);
                }
                else
                {
                    //если все занулилось
                    Images.Remove(imageView);
                    StringHelper.ToToast(AppStrings.PhotoUploadFailed, ToastNotifier.ToastType.Error);
                }
            }
            finally
            {
                // Clears the spinner even if an exception escapes, and refreshes the save button
                // state in every case.
                if (imageView != null)
                {
                    imageView.IsLoading = false;
                }

                OnPropertyChanged(nameof(SaveBtnColor));
            }
        }

        private async Task<AttachmentVm> UploadAttachment(byte[] imageData)
        {
            try
            {
                Attachment attachment = null;
                // Any CommentType not listed here leaves attachment null, so the photo is treated
                // as a failed upload.
                switch (CommentType)
                {
                    case CommentType.StoreVisit:
                        // StoreVisit only prepares the attachment, keyed by UniqueGuid or else
                        // CommentId. Save later registers it through AddAttachments.
                        attachment = await AttachmentService.PrepareAttachment(AttachmentType.StoreVisitComment,
                                Guid.NewGuid() + ".jpg", imageData, UniqueGuid ?? CommentId, OwningEntityGuid);
                        break;
                    case CommentType.KnowledgeBase:
                        attachment = await KnowledgeBaseService.AddAttachmentToArtcile(Id, imageData, "img_" + DateTime.Now.Ticks + ".jpg");
                        break;

                    case CommentType.News:
                        attachment = await NewsService.AddAttachmentToComment(Id, imageData, "img_" + DateTime.Now.Ticks + ".jpg");
                        break;

                    case CommentType.DistributedTask:
                    case CommentType.QuickTask:
                        // The interpolation produces "<new guid>.jpg", the same shape of name as
                        // the other branches that use a GUID.
                        attachment = await AttachmentService.UploadDistrTaskCommentAttachment(OwningEntityGuid, CommentId,
                            $"{Guid.NewGuid()}.{"jpg"}", imageData);
                        break;
                    case CommentType.Ticket:
                        attachment = await AttachmentService.UploadTicketAttachment(Id, Guid.NewGuid() + ".jpg",
                            imageData);
                        break;
                }

                if (attachment != null)
                {
                    var attachmentVm = Mapper.Map<Attachment, AttachmentVm>(attachment);

                    // For these three kinds, the carousel shows a locally cached copy resized with
                    // 300, 300 arguments instead of a server URL.
                    if (CommentType == CommentType.KnowledgeBase || CommentType == CommentType.Ticket || CommentType == CommentType.News)
                    {
                        imageData = Locator.Current.GetService<IImageServiceProvider>().ResizeImage(imageData, 300, 300);
                        attachmentVm.IsImage = true;
                        attachmentVm.Url = await Locator.Current.GetService<IFileProvider>().SaveFileInCache(attachment.FileName, imageData);
                    }

                    return attachmentVm;
                }

                return null;
            }
            catch (Exception e)
            {
                // The error is tracked, and the null return makes the caller remove the
                // placeholder and show a failure toast.
                e.TrackError();
            }

            return null;
        }

        private void ToggleNotify()
        {
            IsNotify = !IsNotify;
        }

        public override async Task Save()
        {
            // The text goes into both Text and DistributedTaskComment. Attachments travel inline
            // only without an owning entity, because with one they have already been uploaded and
            // are linked through UniqueGuid.
            var newComment = new Comment
            {
                Creator = UserProfileService.Profile,
                CreatedAt = DateTime.Now,
                DistributedTaskComment = CommentText,
                Text = CommentText,
                NotifyAll = IsNotify,
                IsPublicComment = IsPostPublic,
                SendToAllMembers = IsEmail,
                Attachments = Images.Count > 0 && OwningEntityGuid == null ? Mapper.Map<IList<AttachmentVm>, IList<Attachment>>(Attachments) : null
            };

            // Editing keeps the existing Id. UniqueGuid is set only when photos exist, falling
            // back to a new GUID if none was given.
            if (_isEdit)
            {
                newComment.Id = CommentId;
                if (Images.Count > 0)
                {
                    newComment.UniqueGuid = UniqueGuid ?? Guid.NewGuid().ToString();
                }
            }

            //задача создана, но вложения не загружены
            if (Images.Count > 0 && OwningEntityGuid != null && !_isEdit)
            {
                // Uses CommentId, the same id the uploads were made under, so the server can link
                // the already uploaded photos to this new comment.
                newComment.UniqueGuid = CommentId;
            }

            #region POST TO SERVER

            if (SendCommentToServer)
            {
                // Save is refused silently while any placeholder is still uploading, so no photo
                // is lost from the comment.
                if (IsBusy || IsLoading || Images.Any(x => x.IsLoading))
                {
                    return;
                }

                if (!IsSaveBtnAvailable())
                {
                    StringHelper.ToToast(AppStrings.PleaseEnterComment, ToastNotifier.ToastType.Error);
                    return;
                }

                // StoreVisit comments may be saved offline; every other type needs internet
                // access.
                if ((Connectivity.NetworkAccess != NetworkAccess.Internet && CommentType != CommentType.StoreVisit))
                {
                    ErrorService.BadConnectionErrorAlert();
                    return;
                }

                try
                {
                    IsLoading = true;

                    newComment.Type = CommentType;
                    newComment.OwningEntityId = Id;
                    newComment.GroupId = GroupId;

                    // For StoreVisit, the prepared attachments are registered and then set on the
                    // comment, replacing the null assigned above when OwningEntityGuid is set.
                    if (CommentType == CommentType.StoreVisit)
                    {
                        //аттачменты для готовой задачи
                        await AttachmentService.AddAttachments(AttachmentType.StoreVisitComment, newComment, Mapper.Map<List<AttachmentVm>, List<Attachment>>(Attachments.ToList()).ToArray(), OwningEntityGuid, false);
                        newComment.Attachments = Mapper.Map<List<AttachmentVm>, List<Attachment>>(Attachments.ToList());
                    }

                    var comment = await CommentService.AddOrUpdateComment(newComment);
                    // A null result means the API call failed. On success the callback gets the
                    // server's comment, but the page closes with the locally built newComment.
                    if (comment != null)
                    {
                        OnCommentCreated?.Invoke(comment, IsNotify);
                        await NavigationService.CloseAsync(this, true, newComment);
                    }
                    else
                    {
                        StringHelper.ToToast(AppStrings.ThereWasIssueWithApi, ToastNotifier.ToastType.Error);
                    }
                }
                catch (Exception e)
                {
                    // Exceptions are only written to the console; IsLoading is still reset in
                    // finally.
                    Console.WriteLine(e.StackTrace);
                }
                finally
                {
                    IsLoading = false;
                }
            }

            #endregion
            else
            {
                // Local mode reports an empty draft as null so the caller can tell that nothing
                // was entered, and the page closes either way.
                if (!string.IsNullOrEmpty(newComment.Text) || Images.Count > 0)
                {
                    OnCommentCreated?.Invoke(newComment, IsNotify);
                }
                else
                {
                    OnCommentCreated?.Invoke(null, IsNotify);
                }

                await NavigationService.CloseAsync(this, true, newComment);
            }
        }

        /// <summary>
        /// For example, with IsCommentOptional false and empty text, two photos where one is still
        /// loading give false, both loaded give true, and no photos give false. An optional comment
        /// or any non-empty text gives true immediately.
        /// </summary>
        public override bool IsSaveBtnAvailable()
        {
            if (IsCommentOptional || !string.IsNullOrEmpty(CommentText))
            {
                return true;
            }

            if (Images.Count > 0)
            {
                if (Images.Any(x => x.IsLoading))
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }

            return false;
        }

        private void ToggleIsPublic()
        {
            IsPostPublic = !IsPostPublic;
        }

        private void ToggleEmail()
        {
            IsEmail = !IsEmail;
        }
    }
}
