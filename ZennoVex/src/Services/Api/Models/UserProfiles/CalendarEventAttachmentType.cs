using System;

#pragma warning disable 1591

namespace ZennoVex.Services.Api.Models.UserProfiles
{
    /// <summary>
    /// Define Attachment Source Type
    /// </summary>
    public enum CalendarEventAttachmentType
    {
        /// <summary>
        /// Starts at 1, so an unset value of 0 matches no member.
        /// </summary>
        ZennoVexOldStorage = 1,
        SELNERIOStorage = 2
		
    }
}
