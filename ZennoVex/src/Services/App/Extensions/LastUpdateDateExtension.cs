/*
 * Extension checks that tell whether cached task or user data is older than its synchronization
 * interval in AppService.
 */
using System;
using ZennoVex.Services.App.Services.App;

namespace ZennoVex.Services.App.Extensions
{
    public static class LastUpdateDateExtension
    {
        public static bool IsTaskMistDataOutdated(this DateTime lastUpdateDate)
        {
            // Compares against UtcNow, so lastUpdateDate must be in UTC; a date exactly one
            // interval old still counts as current.
            return DateTime.UtcNow - lastUpdateDate > AppService.TasksMiscDataSynchronizationInterval;
        }

        public static bool IsUserMistDataOutdated(this DateTime lastUpdateDate)
        {
            return DateTime.UtcNow - lastUpdateDate > AppService.UserMiscDataSynchronizationInterval;
        }
    }
}
