/*
 * Status filter for quick walks that starts at All and labels itself with the converted status
 * plus a count.
 */
using ZennoVex.Converters;
using System.Globalization;
using ZennoVex.Models.Common;
using ZennoVex.Resources;
using Xamarin.Forms;

namespace ZennoVex.Models.QuickWalks
{
    public class QuickWalkFilterVm : FilterVm<QuickWalkStatusVm>
    {
        public QuickWalkFilterVm()
        {
            Value = QuickWalkStatusVm.All;
        }

        /// <summary>
        /// Rebuilt on every read by converting Value with a new StatusConverter and appending the
        /// count, such as " (4)". A null conversion leaves only the count part.
        /// </summary>
        public override string Label => new StatusConverter().Convert(Value, typeof(string), null, CultureInfo.CurrentCulture)?.ToString() + $" ({Count})";
    }
}
