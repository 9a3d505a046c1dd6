/*
 * Plain data holder for a support group shown in round-icon selectors. It carries naming,
 * category, colour, custom-form settings, an icon and its list of categories. None of its
 * auto-properties raise change notices, so later changes are not pushed to bound views.
 */
using System.Collections.Generic;
using ZennoVex.Resources;
using ZennoVex.ViewModels.Popups.Selectors.Models;
using Xamarin.Forms;

namespace ZennoVex.Models.Common
{
    public class SupportGroupVm : IdVm, INameRoundIconDataItem
    {
        public SupportGroupVm()
        {
        }

        public string Name { get; set; }

        public string ShortName { get; set; }

        public long? CategoryId { get; set; }
        
        public string CategoryName { get; set; }
        
        public string Color { get; set; }
        
        public string ColorValue { get; set; }

        public CustomFormRelationType CustomFormRelationType { get; set; }

        public IList<SupportGroupCategoryVm> Categories { get; set; }

        public bool CategoriesEnabled { get; set; }
        
        public bool? IsCustomFormsEnabled { get; set; }

        public ImageSource Icon { get; set; }
    }
}
