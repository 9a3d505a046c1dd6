/*
 * Location entity whose equality and hash code depend on Id alone.
 */
using System;

namespace ZennoVex.Services.App.Models.Common
{
    public class Location : Entity
    {
        public string Name { get; set; }
        public string ShortName { get; set; }
        public long? ParentId { get; set; }
        public bool? IsLocation { get; set; }
        public string LevelName { get; set; }
        public long? LevelId { get; set; }
        public DateTime? UpdatedAt { get; set; }
        public string ExternalId { get; set; }
        public bool IsActive { get; set; }

        /// <summary>
        /// Compares Ids with the static object.Equals, so two null Ids count as equal; any object
        /// that is not a Location is unequal.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is Location other)
            {
                return Equals((object) Id, (object) other.Id);
            }

            return false;
        }

        /// <summary>
        /// Hashes Id alone, matching Equals.
        /// </summary>
        public override int GetHashCode()
        {
            return Id.GetHashCode();
        }
    }
}
