using System.ComponentModel;

namespace ZennoVex.Services.App.Models.Common
{
	/// <summary>
	/// Members are declared out of numeric order. CreatedDate is 0, so it matches both DefaultValue
	/// and the enum's default.
	/// </summary>
	[DefaultValue(QuickWalkSortingType.CreatedDate)]
	public enum QuickWalkSortingType
	{
		[Description ("title")]
		Title = 1,

		[Description ("createdat")]
		CreatedDate = 0,

		[Description ("createdby")]
		Creator = 2,
	}
}
