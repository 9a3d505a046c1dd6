/*
 * Byte-backed flags for field size; values 1, 2 and 4 combine bitwise.
 */
using System;

// ReSharper disable InconsistentNaming

namespace ZennoVex.Services.Api.Models
{
    [Flags]
    public enum CustomFieldSize : byte
    {
        Small = 1,
        Medium = 2,
        Large = 4
    }
}
