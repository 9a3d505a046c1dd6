/*
 * Support group entity with display names, color, an optional category, a list of categories with
 * an enable flag, and custom form settings.
 */
using System.Collections.Generic;

namespace ZennoVex.Services.App.Models.Common
{
    public class SupportGroup : Entity
    {
        public string Name { get; set; }
        public string ShortName { get; set; }
        public long? CategoryId { get; set; }
        public string CategoryName { get; set; }
        public string Color { get; set; }
        public string ColorValue { get; set; }
        public int CustomFormRelationType { get; set; }
        public List<SupportGroupCategory> Categories { get; set; }
        public bool CategoriesEnabled { get; set; }
        public bool IsUserSupport { get; set; }
        public bool? IsCustomFormsEnabled { get; set; }
    }
}
