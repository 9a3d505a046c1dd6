/*
 * Lets other code supply a label's measured size and line height through delegates. The getters
 * return -1 values when no delegate is set, and Dispose clears both delegates.
 */
using System;
using Xamarin.Forms;

namespace ZennoVex.Controls.LabelExtended
{
    public class LabelExtendedControl : Label, IDisposable
    {
        public Func<Size> OnGetLabelSize { get; set; }

        public Size GetLabelSize()
        {
            return OnGetLabelSize?.Invoke() ?? new Size(-1, -1);
        }

        public Func<double> OnGetLineHeight { get; set; }

        public double GetLineHeight()
        {
            return OnGetLineHeight?.Invoke() ?? -1;
        }

        public void Dispose()
        {
            OnGetLabelSize = null;
            OnGetLineHeight = null;
        }
    }
}
