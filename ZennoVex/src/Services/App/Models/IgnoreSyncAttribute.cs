using System;

namespace ZennoVex.Services.App.Models
{
    /// <summary>
    /// Marks a member kept out of syncing.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class IgnoreSyncAttribute : Attribute
    {
    }
}
