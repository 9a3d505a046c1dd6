/*
 * Base entity whose equality and hash code follow its Id when one is set, and fall back to
 * reference identity otherwise.
 */
using System;
using Newtonsoft.Json;

namespace ZennoVex.Services.App.Models
{
    public abstract class Entity : IEntity
    {
        public virtual string Id { get; set; }

        public override bool Equals(object obj)
        {
            var anotherEntity = obj as IEntity;
            // Any IEntity with the same non-null Id counts as equal, even one of another type. If
            // either Id is null, object reference equality decides.
            if (anotherEntity != null && anotherEntity.Id != null && this.Id != null)
            {
                return anotherEntity.Id == this.Id;
            }

            return base.Equals(obj);
        }

        /// <summary>
        /// The hash follows Id, so keep Id unchanged while the entity is a key in a hash set or
        /// dictionary.
        /// </summary>
        public override int GetHashCode()
        {
            if (this.Id == null)
            {
                return base.GetHashCode();
            }

            return Id.GetHashCode();
        }
    }
}
