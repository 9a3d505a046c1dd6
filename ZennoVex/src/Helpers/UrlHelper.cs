/*
 * Sends a tapped link to the right destination. A link carrying the in-app image-preview marker
 * opens an image preview page. Knowledge-base and news links are parsed into a type and a numeric
 * id and opened as the matching page. Any other link gets an https scheme if it lacks one and goes
 * to the system launcher, or shows a toast if it is still not a web URL. Each Open* method first
 * fetches the item through a service, shows a permission alert if that returns null, and then
 * opens the page modally or by push, passing backTitle along.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using ZennoVex.Resources;
using ZennoVex.ViewModels.Preview.ImagePreview;
using ZennoVex.Services.App.Services.KnowledgeBase;
using ZennoVex.Providers.ToastNotifier;
using ZennoVex.Services.App.Services.UserProfiles;
using ZennoVex.Services.Utilities.Permissions;
using ZennoVex.Services.Navigation;
using ZennoVex.ViewModels.KnowledgeBase.KbArticleDetail;
using ZennoVex.ViewModels.KnowledgeBase.KbArticlesList;
using ZennoVex.ViewModels.KnowledgeBase.KbTopicsList;
using ZennoVex.ViewModels.KnowledgeBase.KbList;
using ZennoVex.Services.Utilities.Device;
using Acr.UserDialogs;
using System.Net.Http;
using ZennoVex.Services.App.Services.News;

namespace ZennoVex.Helpers
{
    public static class UrlHelper
    {
        /// <summary>
        /// Resolved from Splat's locator on every access, as are the other service properties here.
        /// </summary>
        private static IUserProfileService UserProfileService => Splat.DependencyResolverMixins.GetService<IUserProfileService>(Splat.Locator.Current);

        private static IPermissionService PermissionService => Splat.DependencyResolverMixins.GetService<IPermissionService>(Splat.Locator.Current);

        private static INavigationService NavigationService => Splat.DependencyResolverMixins.GetService<INavigationService>(Splat.Locator.Current);

        private static IKnowledgeBaseService KnowledgeBaseService => Splat.DependencyResolverMixins.GetService<IKnowledgeBaseService>(Splat.Locator.Current);

        /// <summary>
        /// Unlike the properties above, this field is resolved once, when the class is first used,
        /// and keeps whatever was registered at that moment.
        /// </summary>
        private static INewsService NewsService = Splat.DependencyResolverMixins.GetService<INewsService>(Splat.Locator.Current);

        /// <summary>
        /// The image check runs first because it also strips the marker from url; knowledge-base
        /// matching runs before the generic launcher path.
        /// </summary>
        public static async Task OpenUrl(string url, bool isModalMode = false, string backTitle = null)
        {
            if (string.IsNullOrWhiteSpace(url))
            {
                return;
            }

            // Passed by ref so the marker is removed from url before the preview page receives it.
            if (IsImageUrl(ref url))
            {
                var imagePreviewParameter = url;

                await NavigationService.OpenAsync<ImagePreviewViewModel>(imagePreviewParameter);
            }
            else if (IsKBUrl(url) || IsNewKbUrl(url))
            {
                // ParseKBUrl yields KBUrlType.None with id "0" when no known segment matches or
                // the last segment is not numeric.
                ParseKBUrl(url, out KBUrlType kbType, out string id);

                // Home is the one case whose id is "-1", so it passes this check without a numeric
                // id.
                if (kbType == KBUrlType.None || id == "0")
                {
                    return;
                }

                switch (kbType)
                {
                    case KBUrlType.Home:
                        {
                            await OpenKbHome(id, isModalMode, backTitle);
                            break;
                        }
                    case KBUrlType.Article:
                        {
                            await OpenKbArticle(id, isModalMode, backTitle);
                            break;
                        }
                    case KBUrlType.Base:
                        {
                            await OpenKbase(id, isModalMode, backTitle);
                            break;
                        }
                    case KBUrlType.BaseTopics:
                        {
                            await OpenKbTopic(id, isModalMode, backTitle);
                            break;
                        }
                    case KBUrlType.Document:
                        {
                            await OpenKbDocument(id, isModalMode, backTitle);
                            break;
                        }
                    case KBUrlType.NewsArticle:
                        {
                            await OpenNewsArticle(id, isModalMode, backTitle);
                            break;
                        }
                    case KBUrlType.Folder:
                        {
                            await OpenKbFolder(id, isModalMode, backTitle);
                            break;
                        }
                }
            }
            else
            {
                UrlHttpsSchemeUpdate(ref url);

                if (url.IsUrlValid())
                {
                    await Launcher.OpenAsync(new Uri(url));
                }
                else
                {
                    // Reached by links that keep a non-web scheme such as mailto, or that still
                    // fail to parse as an absolute http or https URI.
                    AppStrings.LinkCantBeOpened.ToToast();
                }
            }
        }

        /// <summary>
        /// Matches only the marker written with '?', and Replace removes every occurrence; e.g.
        /// "…/img?preview_image_in_app" becomes "…/img" and returns true.
        /// </summary>
        public static bool IsImageUrl(ref string url)
        {
            // We can not simple check for extension; Some sites uses routing only and doesn't reference the files be their name at the end.
            if (url.Contains("?preview_image_in_app"))
            {
                url = url.Replace("?preview_image_in_app", string.Empty);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Case-insensitive, and accepts both the "#/" and "/#/" route forms.
        /// </summary>
        private static bool IsKBUrl(string url)
        {

            return url.ToLower().Contains("/learn#/") || url.ToLower().Contains("/learn/#/");
        }

        /// <summary>
        /// Case-insensitive match on the knowledge-bases UI path.
        /// </summary>
        private static bool IsNewKbUrl(string url)
        {
            return url.ToLower().Contains("/ui/knowledge-bases/");
        }

        /// <summary>
        /// Segment matching here is case-sensitive, unlike IsKBUrl. Trace: "…/learn#/article/123"
        /// contains "/article/", so the type is Article, and the last '/' segment "123" parses,
        /// giving id "123". "…/learn#/article/123?x=1" ends in "123?x=1", which fails the parse,
        /// giving None and "0".
        /// </summary>
        private static void ParseKBUrl(string url, out KBUrlType kbType, out string id)
        {
            kbType = KBUrlType.None;
            id = "0";

            // Any "/home" anywhere in the url wins over every other segment and skips the numeric
            // id check.
            if (url.Contains("/home"))
            {
                kbType = KBUrlType.Home;
                id = "-1";
                return;
            }

            if (url.Contains("/article/") || url.Contains("/articles/"))
            {
                kbType = KBUrlType.Article;
            }
            else if (url.Contains("/newsarticle/"))
            {
                kbType = KBUrlType.NewsArticle;
            }
            else if (url.Contains("/kbase/"))
            {
                // "/kbase/" requires the slash right after the name, so "/kbasewithtopics/" and
                // "/kbasetopic/" links don't match here.
                kbType = KBUrlType.Base;
            }
            else if (url.Contains("/kbasewithtopics/"))
            {
                kbType = KBUrlType.BaseTopics;
            }
            else if (url.Contains("/kbasetopic/"))
            {
                kbType = KBUrlType.Folder;
            }
            else if (url.Contains("/document/") || url.Contains("/editdocument/"))
            {
                kbType = KBUrlType.Document;
            }
            else if (url.Contains("/newsarticle/"))
            {
                kbType = KBUrlType.NewsArticle;
            }
            else
            {
                kbType = KBUrlType.None;
            }

            // The id is the text after the last '/'; a trailing slash leaves it empty, which fails
            // the parse below.
            id = url.Split('/').LastOrDefault();

            if (!long.TryParse(id, out long idNumber))
            {
                kbType = KBUrlType.None;
                id = "0";
            }
        }

        /// <summary>
        /// Shown for every fetch that returns null, whatever the reason the service gave null.
        /// </summary>
        private static async Task ErrorOpenKB()
        {
            await UserDialogs.Instance.AlertAsync(AppStrings.YouDoNotHavePermissionsToViewThisContactSupport, AppStrings.Error, AppStrings.OK);
        }

        /// <summary>
        /// id is only checked for blankness; the list opens only when the organisation's
        /// knowledge-base module is on and the user has viewer permission, and nothing is shown
        /// otherwise.
        /// </summary>
        public static async Task OpenKbHome(string id, bool isModalMode = false, string backTitle = null)
        {
            if (string.IsNullOrWhiteSpace(id))
            {
                return;
            }

            if (UserProfileService.Profile.Organization.MobileModulesSettings.IsKnowledgeBaseOn && PermissionService.HasKBaseViewerPermissions())
            {
                await NavigationService.OpenAsync<KbListViewModel>();
            }
        }

        public static async Task OpenKbArticle(string id, bool isModalMode = false, string backTitle = null)
        {
            if (string.IsNullOrWhiteSpace(id))
            {
                return;
            }

            // The fetched detail is only checked for null; the page receives the id, not this
            // object.
            var articleDetail = await KnowledgeBaseService.GetArticleDetail(id);

            if (articleDetail is null)
            {
                await ErrorOpenKB();
                return;
            }

            // In the modal case the new view model is marked as modally navigated and IsModalMode
            // is set to false.
            if (isModalMode)
            {
                await NavigationService.OpenModalAsync<KbArticleDetailViewModel>(id, vm =>
                {
                    vm.IsModallyNavigated = true;
                    vm.IsModalMode = false;

                    if (!string.IsNullOrWhiteSpace(backTitle))
                    {
                        vm.BackPageTitle = backTitle;
                    }
                });
            }
            else
            {
                await NavigationService.OpenAsync<KbArticleDetailViewModel>(id, vm =>
                {
                    if (!string.IsNullOrWhiteSpace(backTitle))
                    {
                        vm.BackPageTitle = backTitle;
                    }
                });
            }
        }

        public static async Task OpenKbase(string id, bool isModalMode = false, string backTitle = null)
        {
            if (string.IsNullOrWhiteSpace(id))
            {
                return;
            }

            var articles = await KnowledgeBaseService.GetKbArticles(id);

            if (articles == null)
            {
                await ErrorOpenKB();
                return;
            }

            // On Android in portrait the list always opens modally, even when isModalMode is
            // false.
            if (isModalMode || (Xamarin.Forms.Device.RuntimePlatform == "Android" && DeviceService.IsLandscapeMode == false))
            {
                await NavigationService.OpenModalAsync<KbArticlesListViewModel>(id, vm =>
                {
                    vm.IsModalMode = false;
                    vm.IsModallyNavigated = true;

                    if (!string.IsNullOrWhiteSpace(backTitle))
                    {
                        vm.BackPageTitle = backTitle;
                    }
                });
            }
            else
            {
                await NavigationService.OpenAsync<KbArticlesListViewModel>(id, vm =>
                {
                    if (!string.IsNullOrWhiteSpace(backTitle))
                    {
                        vm.BackPageTitle = backTitle;
                    }
                });
            }
        }

        public static async Task OpenKbTopic(string id, bool isModalMode = false, string backTitle = null)
        {
            if (string.IsNullOrWhiteSpace(id))
            {
                return;
            }

            // Uses the same GetKbArticles fetch as OpenKbase as the access check, then opens the
            // topics list by id.
            var topic = await KnowledgeBaseService.GetKbArticles(id);

            if (topic is null)
            {
                await ErrorOpenKB();
                return;
            }

            if (isModalMode || (Xamarin.Forms.Device.RuntimePlatform == "Android" && DeviceService.IsLandscapeMode == false))
            {
                await NavigationService.OpenModalAsync<KbTopicsListViewModel>(id, vm =>
                {
                    vm.IsModallyNavigated = true;
                    vm.IsModalMode = false;

                    if (!string.IsNullOrWhiteSpace(backTitle))
                    {
                        vm.BackPageTitle = backTitle;
                    }
                });
            }
            else
            {
                await NavigationService.OpenAsync<KbTopicsListViewModel>(id, vm =>
                {
                    if (!string.IsNullOrWhiteSpace(backTitle))
                    {
                        vm.BackPageTitle = backTitle;
                    }
                });
            }
        }

        public static async Task OpenKbFolder(string id, bool isModalMode = false, string backTitle = null)
        {
            if (string.IsNullOrWhiteSpace(id))
            {
                return;
            }

            // Unlike the other openers, this passes the fetched topic object rather than the id to
            // the page, and has no Android portrait rule.
            var topic = await KnowledgeBaseService.GetKbTopic(id);

            if (topic is null)
            {
                await ErrorOpenKB();
                return;
            }

            if (isModalMode)
            {
                await NavigationService.OpenModalAsync<KbTopicsListViewModel>(topic, vm =>
                {
                    vm.IsModallyNavigated = true;
                    vm.IsModalMode = false;

                    if (!string.IsNullOrWhiteSpace(backTitle))
                    {
                        vm.BackPageTitle = backTitle;
                    }
                });
            }
            else
            {
                await NavigationService.OpenAsync<KbTopicsListViewModel>(topic, vm =>
                {
                    if (!string.IsNullOrWhiteSpace(backTitle))
                    {
                        vm.BackPageTitle = backTitle;
                    }
                });
            }
        }

        /// <summary>
        /// Opens the same detail page as an article, with DetailTypeView set to Document.
        /// </summary>
        public static async Task OpenKbDocument(string id, bool isModalMode = false, string backTitle = null)
        {
            if (string.IsNullOrWhiteSpace(id))
            {
                return;
            }

            var articleDetail = await KnowledgeBaseService.GetDocumentDetail(id);

            if (articleDetail is null)
            {
                await ErrorOpenKB();
                return;
            }

            if (isModalMode)
            {
                await NavigationService.OpenModalAsync<KbArticleDetailViewModel>(id, vm =>
                {
                    vm.IsModallyNavigated = true;
                    vm.IsModalMode = false;

                    vm.DetailTypeView = KbArticleDetailViewModel.DetailType.Document;

                    if (!string.IsNullOrWhiteSpace(backTitle))
                    {
                        vm.BackPageTitle = backTitle;
                    }
                });
            }
            else
            {
                await NavigationService.OpenAsync<KbArticleDetailViewModel>(id, vm =>
                {
                    vm.DetailTypeView = KbArticleDetailViewModel.DetailType.Document;

                    if (!string.IsNullOrWhiteSpace(backTitle))
                    {
                        vm.BackPageTitle = backTitle;
                    }
                });
            }
        }

        /// <summary>
        /// Fetches through NewsService and opens the shared detail page with DetailTypeView set to
        /// News.
        /// </summary>
        public static async Task OpenNewsArticle(string id, bool isModalMode = false, string backTitle = null)
        {
            if (string.IsNullOrWhiteSpace(id))
            {
                return;
            }

            var detail = await NewsService.GetDetail(id);

            if (detail is null)
            {
                await ErrorOpenKB();
                return;
            }

            if (isModalMode)
            {
                await NavigationService.OpenModalAsync<KbArticleDetailViewModel>(id, vm =>
                {
                    vm.IsModallyNavigated = true;
                    vm.IsModalMode = false;

                    vm.DetailTypeView = KbArticleDetailViewModel.DetailType.News;

                    if (!string.IsNullOrWhiteSpace(backTitle))
                    {
                        vm.BackPageTitle = backTitle;
                    }
                });
            }
            else
            {
                await NavigationService.OpenAsync<KbArticleDetailViewModel>(id, vm =>
                {
                    vm.DetailTypeView = KbArticleDetailViewModel.DetailType.News;

                    if (!string.IsNullOrWhiteSpace(backTitle))
                    {
                        vm.BackPageTitle = backTitle;
                    }
                });
            }
        }

        /// <summary>
        /// Requires an absolute URI with an http or https scheme; relative paths and other schemes
        /// such as ftp return false.
        /// </summary>
        public static bool IsUrlValid(this string source)
        {
            return Uri.TryCreate(source, UriKind.Absolute, out Uri uriResult)
                && (uriResult.Scheme == Uri.UriSchemeHttp
                    || uriResult.Scheme == Uri.UriSchemeHttps);
        }

        public static void UrlHttpsSchemeUpdate(ref string source)
        {
            if (IsUrlValid(source))
            {
                return;
            }

            if (source.Contains("://") || source.StartsWith(Uri.UriSchemeMailto + ":", StringComparison.OrdinalIgnoreCase))
            {
                return;
            }

            source = $"https://{(source)}";
        }

        /// <summary>
        /// None means the link had no recognised segment or no numeric id.
        /// </summary>
        private enum KBUrlType
        {
            None = 0,
            Home = 1,
            Article = 2,
            NewsArticle= 3,
            Base = 4,
            BaseTopics = 5,
            Document = 6,
            Folder = 7
        }
    }
}
