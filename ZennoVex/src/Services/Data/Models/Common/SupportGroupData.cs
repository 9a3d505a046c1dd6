/*
 * Realm-persisted support group record keyed by a string Id, with naming, category, color and flag
 * fields. It does not override Equals or GetHashCode, so comparisons use the inherited equality
 * rather than matching on Id.
 */
using ZennoVex.Services.Data.DataSet;

namespace ZennoVex.Services.Data.Models.Common
{
	public class SupportGroupData : Realms.RealmObject, IData
	{
		[Realms.PrimaryKey]
		public string Id { get; set; }

		public string Name { get; set; }

		public string ShortName { get; set; }

		public long? CategoryId { get; set; }

		public string CategoryName { get; set; }

		public string Color { get; set; }

		public string ColorValue { get; set; }

		public int CustomFormRelationType { get; set; }

		public string CategoriesJson { get; set; }

		public bool CategoriesEnabled { get; set; }

		public bool IsUserSupport { get; set; }
	}
}
