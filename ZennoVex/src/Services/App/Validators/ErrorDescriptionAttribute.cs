/*
 * Attaches an error description and a ShowOnlyReason flag to enum members, and reads the flag back
 * from a value through reflection.
 */
using System;
using System.ComponentModel;

namespace ZennoVex.Services.App.Validators
{
    public class ErrorDescriptionAttribute : DescriptionAttribute
    {
        public bool ShowOnlyReason { get; set; }

        public ErrorDescriptionAttribute()
            : base()
        {
        }

        public ErrorDescriptionAttribute(string description)
            : base(description)
        {
        }

        public ErrorDescriptionAttribute(string description, bool showOnlyReason) : base(description)
        {
            this.ShowOnlyReason = showOnlyReason;
        }
    }

    public static class ErrorDescriptionExtension
    {
        public static bool IsShowOnlyReason(this Object val)
        {
            // The value's ToString name locates its declared field, so this expects a value naming
            // a declared member; with no attribute the result is false.
            var attributes = (ErrorDescriptionAttribute[])val.GetType().GetField(val.ToString()).GetCustomAttributes(typeof(ErrorDescriptionAttribute), false);

            return attributes.Length != 0 &&
                   attributes[0].ShowOnlyReason;
        }

    }
}
