using System;
using ZennoVex.Controls.CustomPage;
using ZennoVex.Extensions;
using ZennoVex.Services.Navigation.Attributes;
using Xamarin.Forms;

namespace ZennoVex.Services.Navigation
{
    /// <summary>
    /// Finds the page of a view model by name (ZennoVex.ViewModels.X.YViewModel has the page
    /// ZennoVex.Views.X.YPage), creates both, and reads the navigation attributes of a page.
    /// </summary>
    public static class NavigationExtensions
    {
        private const string ViewModelsNamespace = ".ViewModels.";
        private const string ViewsNamespace = ".Views.";
        private const string ViewModelSuffix = "ViewModel";
        private const string PageSuffix = "Page";

        /// <summary>
        /// Null when no page stands under the matching name.
        /// </summary>
        public static Type GetPageType(this Type vmType)
        {
            if (vmType == null || !vmType.Name.EndsWith(ViewModelSuffix))
            {
                return null;
            }

            var pageName = vmType.FullName.Replace(ViewModelsNamespace, ViewsNamespace);
            pageName = pageName.Substring(0, pageName.Length - ViewModelSuffix.Length) + PageSuffix;

            return vmType.Assembly.GetType(pageName);
        }

        public static ZennoVexPage CreatePage(this Type vmType)
        {
            var pageType = vmType.GetPageType();

            return pageType == null ? null : Activator.CreateInstance(pageType) as ZennoVexPage;
        }

        public static object CreateVm(this Type vmType)
        {
            return Activator.CreateInstance(vmType);
        }

        /// <summary>
        /// The name of the page's Id attribute, else the page type's full name.
        /// </summary>
        public static string GetPageId(this Type pageType)
        {
            if (pageType == null)
            {
                return null;
            }

            return pageType.GetClassAttr<IdAttribute>()?.Name ?? pageType.FullName;
        }

        public static string GetPageId(this Page page)
        {
            return page?.GetType().GetPageId();
        }

        public static bool IsMaster(this ZennoVexPage page)
        {
            return page?.GetType().GetClassAttr<MasterAttribute>() != null;
        }

        public static bool IsRoot(this ZennoVexPage page)
        {
            return page?.GetType().GetClassAttr<RootAttribute>() != null;
        }

        public static bool IsFullScreen(this ZennoVexPage page)
        {
            return page?.GetType().GetClassAttr<FullScreenAttribute>() != null;
        }
    }
}
