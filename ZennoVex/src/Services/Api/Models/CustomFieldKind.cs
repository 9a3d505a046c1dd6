/*
 * Flags enum marking a field as shared, custom, or both (value 3).
 */
using System;
using System.ComponentModel;

namespace ZennoVex.Services.Api.Models
{
    [Flags]
    public enum CustomFieldKind
    {
        [Description("Shared Field")]
        Shared = 1,

        [Description("Custom Field")]
        Custom = 2
    }
}
