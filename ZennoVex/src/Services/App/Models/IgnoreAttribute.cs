using System;

namespace ZennoVex.Services.App.Models
{
    /// <summary>
    /// Marks an app-side member (such as an enum shown through its int or string field) that is not
    /// stored on its own.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class IgnoreAttribute : Attribute
    {
    }
}
