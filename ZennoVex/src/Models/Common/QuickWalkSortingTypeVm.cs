/*
 * Sort choices for quick walks; DefaultValue names CreatedDate, while the zero value is Title.
 */
using System.ComponentModel;
using ZennoVex.Extensions;

namespace ZennoVex.Models.Common
{
    [DefaultValue(CreatedDate)]
    public enum QuickWalkSortingTypeVm
    {
		[Description("MobileTitle")]
		Title,

		[Description("MobileQWSortCreationDate")] 
		CreatedDate,

        [Description("MobileCreator")]
		Creator,
    }
}
