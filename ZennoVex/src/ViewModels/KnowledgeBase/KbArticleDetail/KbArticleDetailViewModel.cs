/*
 * Shows one knowledge-base article, knowledge-base document or news item, chosen by
 * DetailTypeView, with the id coming from Initialize as a string or a long. LoadData fetches the
 * detail from the service that matches the view type, marking articles and documents as read
 * first. It maps the result, decides whether comments are shown from the article flags and the
 * user's permissions, and then loads attachments filtered by language. In document view the first
 * attachment becomes the header; otherwise the attachments are listed in a panel. Comment counts
 * changed on the comment pages flow back through OnCommentUpdated.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using AutoMapper;
using Splat;
using ZennoVex.Extensions;
using ZennoVex.Helpers;
using ZennoVex.Models.Common;
using ZennoVex.Models.KnowledgeBase;
using ZennoVex.Modules.ExportModule;
using ZennoVex.Modules.ExportModule.Models;
using ZennoVex.Resources;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Services.App.Models.KnowledgeBase;
using ZennoVex.Services.App.Models.News;
using ZennoVex.Services.App.Services.Common;
using ZennoVex.Services.App.Services.KnowledgeBase;
using ZennoVex.Services.App.Services.News;
using ZennoVex.ViewModels.BaseViewModels;
using ZennoVex.ViewModels.Comments;
using ZennoVex.ViewModels.Comments.NewComment;
using ZennoVex.ViewModels.Export;
using Xamarin.Essentials;
using Xamarin.Forms;
using Device = Xamarin.Forms.Device;

namespace ZennoVex.ViewModels.KnowledgeBase.KbArticleDetail
{
    public class KbArticleDetailViewModel : BaseViewModel
    {
        /// <summary>
        /// These two services are resolved from the Splat locator on every access. NewsService
        /// below is a field initializer, so it is resolved once, when the instance is constructed.
        /// </summary>
        private IKnowledgeBaseService KnowledgeBaseService => Locator.Current.GetService<IKnowledgeBaseService>();
        private INewsService NewsService = Locator.Current.GetService<INewsService>();
        private IAttachmentService AttachmentService => Locator.Current.GetService<IAttachmentService>();

        private ArticleDetailVm _articleDetail = new ArticleDetailVm();
        public ArticleDetailVm ArticleDetail
        {
            get => _articleDetail;
            set
            {
                _articleDetail = value;
                OnPropertyChanged(nameof(ArticleDetail));
            }
        }

        private int _commentsCount;
        public int CommentsCount
        {
            get => _commentsCount;
            set
            {
                _commentsCount = value;
                OnPropertyChanged(nameof(CommentsCount));
                OnPropertyChanged(nameof(IsNoComments));
            }
        }

        /// <summary>
        /// A count of zero, or any negative count, is treated as no comments.
        /// </summary>
        public bool IsNoComments => CommentsCount <= 0;

        private bool _isCommentPanelVisible;
        public bool IsCommentPanelVisible
        {
            get => _isCommentPanelVisible;
            set
            {
                _isCommentPanelVisible = value;
                OnPropertyChanged(nameof(IsCommentPanelVisible));
            }
        }

        private bool _isCommentPanelExpanded;
        public bool IsCommentPanelExpanded
        {
            get => _isCommentPanelExpanded;
            set
            {
                _isCommentPanelExpanded = value;
                OnPropertyChanged(nameof(IsCommentPanelExpanded));

                // Expanding one panel collapses the other. Collapsing does not touch the other
                // panel, so the two setters call each other at most once.
                if (_isCommentPanelExpanded)
                {
                    IsAttachmentPanelExpanded = false;
                }
            }
        }

        private bool _isAttachmentPanelVisible;
        public bool IsAttachmentPanelVisible
        {
            get => _isAttachmentPanelVisible;
            set
            {
                _isAttachmentPanelVisible = value;
                OnPropertyChanged(nameof(IsAttachmentPanelVisible));
            }
        }

        private bool _isAttachmentPanelExpanded;
        public bool IsAttachmentPanelExpanded
        {
            get => _isAttachmentPanelExpanded;
            set
            {
                _isAttachmentPanelExpanded = value;
                OnPropertyChanged(nameof(IsAttachmentPanelExpanded));

                if (_isAttachmentPanelExpanded)
                {
                    IsCommentPanelExpanded = false;
                }
            }
        }

        private ObservableCollection<AttachmentVm> _attachmentList = new ObservableCollection<AttachmentVm>();
        public ObservableCollection<AttachmentVm> AttachmentList
        {
            get => _attachmentList;
            set
            {
                _attachmentList = value;
                OnPropertyChanged(nameof(AttachmentList));
            }
        }

        private DetailType _detailTypeView;
        /// <summary>
        /// Initialize does not set this, so it must be assigned before LoadData runs. Its default
        /// is Article, the first enum member.
        /// </summary>
        public DetailType DetailTypeView
        {
            get => _detailTypeView;
            set
            {
                _detailTypeView = value;
                OnPropertyChanged(nameof(DetailTypeView));
            }
        }

        private bool _isRead;
        public bool IsRead
        {
            get => _isRead;
            set
            {
                _isRead = value;
                OnPropertyChanged(nameof(IsRead));
            }
        }

        public bool IsArticleView => DetailTypeView == DetailType.Article;
        public bool IsDocumentView => DetailTypeView == DetailType.Document;
        public bool IsNewsView => DetailTypeView == DetailType.News;

        private bool _hasHeaderImage;
        public bool HasHeaderImage
        {
            get => _hasHeaderImage;
            set
            {
                _hasHeaderImage = value;
                OnPropertyChanged(nameof(HasHeaderImage));
            }
        }

        private bool _hasHeaderDocument;
        public bool HasHeaderDocument
        {
            get => _hasHeaderDocument;
            set
            {
                _hasHeaderDocument = value;
                OnPropertyChanged(nameof(HasHeaderDocument));
            }
        }

        private string _headerImageSource = string.Empty;
        public string HeaderImageSource
        {
            get => _headerImageSource;
            set
            {
                _headerImageSource = value;
                OnPropertyChanged(nameof(HeaderImageSource));
            }
        }

        private string _headerImageName = string.Empty;
        public string HeaderImageName
        {
            get => _headerImageName;
            set
            {
                _headerImageName = value;
                OnPropertyChanged(nameof(HeaderImageName));
            }
        }

        /// <summary>
        /// Document view treats the first attachment as the document. Both values are null when the
        /// list is empty.
        /// </summary>
        public string DocumentSource => AttachmentList?.FirstOrDefault()?.Source;
        public string DocumentName => AttachmentList?.FirstOrDefault()?.DisplayName;

        /// <summary>
        /// Each read of these properties builds a new command instance.
        /// </summary>
        public ICommand CommentCommand => new Command(async () => await ShowComments());

        public ICommand AddCommentCommand => new Command(async () => await AddComments());

        public ICommand OpenAttachmentCommand => new LockedCommand(OpenAttachment);

        public ICommand OpenUrlCommand => new LockedCommand(OpenUrl);

        public Action<int> OnCommentUpdated { get; set; }
        public Action OnInitSectionsView;

        /// <summary>
        /// Stays "0" when the navigation data is neither a string nor a long.
        /// </summary>
        private string _articleId = "0";

        public KbArticleDetailViewModel()
        {
            BackPageTitle = AppStrings.KnowledgeBase;
            IsLoading = true;

            this.RedeliverPropertyChanges(nameof(IsArticleView), nameof(DetailTypeView));
            this.RedeliverPropertyChanges(nameof(IsDocumentView), nameof(DetailTypeView));
            this.RedeliverPropertyChanges(nameof(IsNewsView), nameof(DetailTypeView));
        }

        public override void Initialize(object navigationData = null)
        {
            base.Initialize(navigationData);
            IsLoading = true;

            if (navigationData is string articleId)
            {
                _articleId = articleId;
            }

            if (navigationData is long id)
            {
                _articleId = id.ToString();
            }
        }

        public override void OnInitialized()
        {
            base.OnInitialized();

            // Raised explicitly so that bindings on IsDocumentView reflect a DetailTypeView
            // assigned before initialization finished.
            OnPropertyChanged(nameof(IsDocumentView));
        }

        public override void Dispose()
        {
            this.OnInitSectionsView = null;
            base.Dispose();
        }

        public override async Task LoadData()
        {
            await base.LoadData();

            try
            {
                IsLoading = true;
                ArticleDetail detail = null;

                // News items are not marked read, so IsRead keeps its previous value, which is
                // false on a new instance.
                switch (DetailTypeView)
                {
                    case DetailType.Article:
                        IsRead = await this.KnowledgeBaseService.SetArticleRead(_articleId, CancellationToken.None);
                        detail = await this.KnowledgeBaseService.GetArticleDetail(_articleId, CancellationToken.None);
                        break;
                    case DetailType.Document:
                        IsRead = await this.KnowledgeBaseService.SetArticleRead(_articleId, CancellationToken.None);
                        detail = await this.KnowledgeBaseService.GetDocumentDetail(_articleId, CancellationToken.None);
                        break;
                    case DetailType.News:
                        detail = await this.NewsService.GetDetail(_articleId);
                        break;
                }

                // A missing detail closes the page with a permission alert only when online.
                // Offline it returns quietly, and the finally block still clears IsLoading.
                if (detail == null)
                {
                    if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                    {
                        await UserDialogs.Instance.AlertAsync(AppStrings.YouDoNotHavePermissionsToViewThisContactSupport, AppStrings.Error, AppStrings.OK);
                        await this.NavigationService.CloseAsync(this);
                    }

                    return;
                }

                ArticleDetail = this.Mapper.Map<ArticleDetail, ArticleDetailVm>(detail);

                var hasCommentingPermission = IsNewsView ? PermissionService.HasNewsCommentingPermission() : PermissionService.HasKBArticleComment();

                CommentsCount = ArticleDetail.CommentsCount;
                // Comments need both flags. For example, if both flags are true, a count of 3
                // shows the panel even without commenting permission, so existing comments can be
                // read. A count of 0 without permission hides it.
                if (!ArticleDetail.IsAllowComments || !ArticleDetail.IsKBaseAllowComments)
                {
                    IsCommentPanelVisible = false;
                }
                else
                {
                    IsCommentPanelVisible = CommentsCount != 0 || hasCommentingPermission;
                }

                // Document view has no sections. For the other views the callback runs on the main
                // thread after ArticleDetail is set, so the view can build from the mapped detail.
                if (!IsDocumentView)
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        this.OnInitSectionsView?.Invoke();
                    });
                }

                await LoadAttachments();
            }
            catch (Exception ex)
            {
                // Failures are only logged. Any properties already set before the exception keep
                // their values.
                Console.WriteLine(ex.StackTrace);
            }
            finally
            {
                IsLoading = false;
            }
        }

        public override async Task<bool> HandleClose()
        {
            // Always closes this page itself and reports true.
            await this.NavigationService.CloseAsync(this);
            return true;
        }

        public override Task SetupToolBar()
        {
            // The toolbar is rebuilt from scratch, and export is offered only in article view.
            ToolbarItems.Clear();

            if (IsArticleView)
            {
                var exportIcon = new ToolbarButtonItem()
                {
                    Source = "bar_icon_export.png",
                    OnTap = OpenExportOptions,
                    ItemAutomationId = "ToolbarButtonItemExport",
                    ItemAutomationName = AppStrings.Export,
                };

                this.ToolbarItems.Add(exportIcon);
            }

            return Task.CompletedTask;
        }

        private async void OpenExportOptions()
        {
            var exportData = new ExportData
            {
                Id = this.ArticleDetail.Id,
                Module = ModuleEnum.KnowledgeBaseModule,
                Attachments = new ObservableCollection<AttachmentVm>(this.AttachmentList.Select(x => x.Copy()))
            };

            await this.NavigationService.OpenModalAsync<ExportOptionsViewModel>(exportData);
        }

        private async Task LoadAttachments()
        {
            // Attachments in the profile language win. If none exist, it falls back to attachments
            // with no locale or with the article's primary language. For example, with profile
            // "de", attachment locales "en", "" and "fr", and primary "en", the "en" and ""
            // attachments are kept. Non-image items get an icon, and the list is sorted by
            // DisplayName and mapped to view models.
            var attachments = await this.AttachmentService.LoadKnowledgeBaseAttachments(ArticleDetail.UniqueGuid);

            var currentLanguageCode = this.UserProfileService.Profile.Language.IsoCode;
            var filteredAttachments = attachments.Where(x => x.LocaleIsoCode == currentLanguageCode).ToList();

            if (!filteredAttachments.Any())
            {
                filteredAttachments = attachments.Where(x => string.IsNullOrEmpty(x.LocaleIsoCode) || x.LocaleIsoCode == ArticleDetail.PrimaryLanguageIsoCode).ToList();
            }


            if (filteredAttachments.Count > 0)
            {
                foreach (var filteredAttachment in filteredAttachments)
                {
                    if (!filteredAttachment.IsImage)
                    {

                        // FileExtension is preferred; otherwise the extension is taken from the
                        // file name, for example ".pdf" from "report.pdf".
                        filteredAttachment.Source = AttachmentHelper.GetIconWhiteForExt(!string.IsNullOrWhiteSpace(filteredAttachment.FileExtension)
                            ? filteredAttachment.FileExtension
                            : System.IO.Path.GetExtension(filteredAttachment.FileName));
                    }
                }
            }

            filteredAttachments = filteredAttachments.OrderBy(x => x.DisplayName).ToList();

            AttachmentList = new ObservableCollection<AttachmentVm>(this.Mapper.Map<IList<Attachment>, IList<AttachmentVm>>(filteredAttachments));

            // In document view the attachment is shown as the header instead, so the panel stays
            // hidden.
            IsAttachmentPanelVisible = AttachmentList.Count > 0 && !IsDocumentView;
            if (IsDocumentView)
            {
                var document = AttachmentList?.FirstOrDefault();
                if (document != null)
                {
                    // The list icon is replaced with the large gray one. Images with a URL show
                    // the URL in the header, and anything else shows that icon.
                    document.Source = AttachmentHelper.GetIconGrayLargeForExt(document.FileExtension);

                    HasHeaderImage = document.IsImage;
                    HasHeaderDocument = !document.IsImage;

                    if (document.IsImage && !string.IsNullOrWhiteSpace(document.Url))
                    {
                        HeaderImageSource = document.Url;
                    }
                    else
                    {
                        HeaderImageSource = document.Source;
                    }

                    HeaderImageName = document.DisplayName;
                }
            }
        }

        private async Task OpenAttachment(object param)
        {
            // In document view the tapped item is ignored and the first attachment always opens.
            // Otherwise param must be ItemTappedEventArgs carrying an AttachmentVm, and anything
            // else does nothing.
            var attachment = IsDocumentView
                ? AttachmentList?.FirstOrDefault()
                : (param as ItemTappedEventArgs)?.Item as AttachmentVm;

            if (attachment == null)
            {
                return;
            }

            await AttachmentHelper.OpenPreview(attachment, true);
        }

        private async Task OpenUrl(object param)
        {
            await UrlHelper.OpenUrl(param as string);
        }

        private async Task ShowComments()
        {
            // Tapping the count opens the comment pages only when comments exist. AddComments
            // opens them unconditionally.
            if (this.IsNoComments)
            {
                return;
            }

            await AddComments();
        }

        private async Task AddComments()
        {
            // The comment panel is collapsed before navigating away.
            IsCommentPanelExpanded = false;

            // The flag passed is whether comments already exist. The init callback routes count
            // changes into CommentsCount, which also refreshes IsNoComments, and then on to
            // OnCommentUpdated.
            await NavigationService.OpenChainedPage<CommentViewModel, NewCommentViewModel>(CommentsCount > 0, initVm =>
                {
                    initVm.CommentType = DetailTypeView == DetailType.News ? CommentType.News : CommentType.KnowledgeBase;
                    initVm.Id = ArticleDetail.Id;
                    initVm.OnCommentUpdated = count =>
                    {
                        CommentsCount = count;
                        OnCommentUpdated?.Invoke(count);
                    };
                }
            );
        }

        /// <summary>
        /// Article is the first member, so it is the default value of DetailTypeView.
        /// </summary>
        public enum DetailType
        {
            Article,
            Document,
            News
        }
    }
}
