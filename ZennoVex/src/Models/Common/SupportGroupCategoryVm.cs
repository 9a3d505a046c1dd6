/*
 * Plain data holder for a support-group category: name, description, the owning group's id and
 * name, and custom-form settings. Its auto-properties raise no change notices.
 */
using ZennoVex.Resources;
using ZennoVex.ViewModels.Popups.Selectors.Models;
using Xamarin.Forms;

namespace ZennoVex.Models.Common
{
    public class SupportGroupCategoryVm : IdVm, INameDataVm
    {
        public SupportGroupCategoryVm()
        {
        }

        public string Name { get; set; }

        public string Description { get; set; }

        public string SupportGroupName { get; set; }
        
        public long? SupportGroupId { get; set; }
        
        public bool? IsCustomFormsEnabled { get; set; }
        
        public string CustomFormGuid { get; set; }
    }
}
