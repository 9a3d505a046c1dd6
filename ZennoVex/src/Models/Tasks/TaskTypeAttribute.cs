/*
 * Attribute holding an optional image name and string id; its internal constructor limits applying
 * it to this assembly.
 */
using System;

namespace ZennoVex.Models.Tasks
{
    public class TaskTypeAttribute : Attribute
    {
        internal TaskTypeAttribute(string imageName = null, string stringId = null)
        {
            ImageName = imageName;
            StringId = stringId;
        }

        public string ImageName { get; }

        public string StringId { get; }
    }
}
