/*
 * A knowledge base entry for lists, with a description, an article count, and an icon taken from
 * an uploaded logo or a built-in category. GetIcon returns either a server URL or a bundled image
 * name. IconSource turns that string into an ImageSource through the Xamarin.Forms implicit string
 * conversion.
 */
using System.Collections.Generic;
using ZennoVex.Resources;
using ZennoVex.Services.App.Models.KnowledgeBase;
using ZennoVex.Services.App.Services.App;
using Splat;
using Xamarin.Forms;

namespace ZennoVex.Models.KnowledgeBase
{
    public class KbaseVm : KbItemVm
    {
        public string Description { get; set; }

        public string TopicId { get; set; }

        public int ArticlesCount { get; set; }

        public IList<KbArticleVm> ArticleList { get; set; }

        #region non logic properties

        public KbaseIconTypes KbaseIconType { get; set; }

        public string KbaseIconLogo { get; set; }

        public string DetailInfo
        {
            get
            {
                // Any count above zero gives the number with a singular or plural label; zero or
                // less gives the NoArticles text.
                if (ArticlesCount > 0)
                    return $"{ArticlesCount } {(ArticlesCount == 1 ? AppStrings.Article : AppStrings.Articles)}";
                return AppStrings.NoArticles;
            }
        }

        public KbaseTypes KbaseType { get; set; }

        public ImageSource IconSource => GetIcon();

        public string GetIcon()
        {
            // A non-empty logo id takes precedence: the URL is built from the app service's
            // HttpUrl and the logo id, and IAppService is resolved through Splat on each call.
            if (!string.IsNullOrEmpty(KbaseIconLogo))
                return Locator.Current.GetService<IAppService>().HttpUrl + $"/Storage/GetOrgLogo?id={KbaseIconLogo}";
            // Without a logo, each category maps to its bundled image; Custom and any unlisted
            // value fall back to the custom image.
            switch (KbaseIconType)
            {
                case KbaseIconTypes.ClientSupport:
                    return "kb_client_support.png";
                case KbaseIconTypes.CorporateStrategies:
                    return "kb_corp_strategies.png";
                case KbaseIconTypes.Facilities:
                    return "kb_facilities.png";
                case KbaseIconTypes.Finance:
                    return "kb_finance.png";
                case KbaseIconTypes.HumanResources:
                    return "kb_human_resources.png";
                case KbaseIconTypes.Infrastructure:
                    return "kb_infrastructure.png";
                case KbaseIconTypes.Marketing:
                    return "kb_marketing.png";
                case KbaseIconTypes.Merchandise:
                    return "kb_merchandise.png";
                case KbaseIconTypes.Operations:
                    return "kb_operations.png";
                case KbaseIconTypes.Procurement:
                    return "kb_procurement.png";
                case KbaseIconTypes.Products:
                    return "kb_products.png";
                case KbaseIconTypes.Sales:
                    return "kb_sales.png";
                case KbaseIconTypes.Company:
                    return "kb_company.png";
                case KbaseIconTypes.Custom:
                default:
                    return "kb_custom.png";
            }
        }

        #endregion
    }
}
