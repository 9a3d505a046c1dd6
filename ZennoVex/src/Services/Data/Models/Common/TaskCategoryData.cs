/*
 * Realm-persisted task category record keyed by Id, with a name and default flag, using inherited
 * equality.
 */
using ZennoVex.Services.Data.DataSet;

namespace ZennoVex.Services.Data.Models.Common
{
	public class TaskCategoryData : Realms.RealmObject, IData
	{
		[Realms.PrimaryKey]
		public string Id { get; set; }

		public string Name { get; set; }

		[Reference]
		public bool IsDefault { get; set; }
	}
}
