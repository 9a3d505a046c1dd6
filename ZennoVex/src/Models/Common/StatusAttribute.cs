/*
 * Tags status enum values with an image, a string resource key and flags. StatusExtension reads
 * these to choose a status icon and label and to decide the overdue and open state.
 */
using System;

namespace ZennoVex.Models.Common
{
    public class StatusAttribute : Attribute
    {
        /// <summary>
        /// Internal, so only this assembly can create it. Every argument is optional and defaults
        /// to null or false.
        /// </summary>
        internal StatusAttribute(string imageName = default, string stringId = default, bool canBeOverdue = default, bool isOpen = default, bool isLabelUpperCase = default)
        {
            ImageName = imageName;
            StringId = stringId;
            CanBeOverdue = canBeOverdue;
            IsOpen = isOpen;
            IsLabelUpperCase = isLabelUpperCase;
        }

        public string ImageName { get; }

        public string StringId { get; }

        public bool CanBeOverdue { get; }

        public bool IsOpen { get; }

        public bool IsLabelUpperCase { get; }
    }
}
