namespace ZennoVex.Services.App.Models.Common
{
	/// <summary>
	/// Lists facet control kinds starting at 1. A zero value matches no member.
	/// </summary>
	public enum ElasticFacetControlTypes
	{
		viewssingleselectlist = 1,

		dropdown = 2,

		checkboxeswithicons = 3,

		dropdownwithcheckbox = 4,

		buttons = 5
	}
}
