/*
 * Realm-persisted role record keyed by a string Id, holding level, permission and department data,
 * several of them as plain string fields. Like the location model, equality and hashing depend
 * only on Id.
 */
using System;
using ZennoVex.Services.Data.DataSet;

namespace ZennoVex.Services.Data.Models.Common
{
	public class RoleData : Realms.RealmObject, IData
	{
		[Realms.PrimaryKey]
		public string Id { get; set; }

		public string Name { get; set; }

		public bool RemoveIfUnselected { get; set; }

		public string LevelName { get; set; }

		[Reference]
		public long LevelId { get; set; }

		public string LevelJson { get; set; }

		public DateTimeOffset UpdatedAt { get; set; }

		public string PermissionsJson { get; set; }

		public bool IsManagedByUser { get; set; }

		public string DepartmentInfo { get; set; }

		public override bool Equals(object obj)
		{
			RoleData d = obj as RoleData;

			return d != null && Equals(Id, d.Id);
		}

		/// <summary>
		/// Id must be set before hashing, because the string's own hash is used with no null check.
		/// </summary>
		public override int GetHashCode() => Id.GetHashCode();
	}
}
