/*
 * Realm-persisted location record keyed by a string Id. Equality and hashing look only at Id, so
 * two instances with the same Id compare equal whatever their other fields hold.
 */
using System;
using ZennoVex.Services.Data.DataSet;

namespace ZennoVex.Services.Data.Models.Common
{
	public class LocationData : Realms.RealmObject, IData
	{
		[Realms.PrimaryKey]
		public string Id { get; set; }

		public string Name { get; set; }

		public string ShortName { get; set; }

		public long? ParentId { get; set; }

		public bool? IsLocation { get; set; }

		public string LevelName { get; set; }

		public long? LevelId { get; set; }

		public DateTimeOffset UpdatedAt { get; set; }

		public override bool Equals(object obj)
		{
			LocationData d = obj as LocationData;

			return d != null && Equals(Id, d.Id);
		}

		/// <summary>
		/// Hashes the Id string directly, so Id must be non-null here, while Equals tolerates a
		/// null Id through the static object.Equals.
		/// </summary>
		public override int GetHashCode() => Id.GetHashCode();
	}
}
