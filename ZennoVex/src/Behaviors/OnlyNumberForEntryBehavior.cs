/*
 * Keeps an Entry's text numeric. On each change, commas become dots, and the new text is kept if
 * it parses as a double or is empty, "-" or ".". Otherwise the previous text is restored if it
 * parsed or was ".", else the entry is cleared.
 */
using System;
using Xamarin.Forms;

namespace ZennoVex.Behaviors
{
    public class OnlyNumberForEntryBehavior: BehaviorBase<Entry>
    {
        protected override void OnAttachedTo(Entry binable)
        {
            binable.TextChanged += OnEntryTextChanged;
            base.OnAttachedTo(binable);
        }

        protected override void OnDetachingFrom(Entry binable)
        {
            binable.TextChanged -= OnEntryTextChanged;
            base.OnDetachingFrom(binable);
        }

        private void OnEntryTextChanged(object sender, TextChangedEventArgs args)
        {
            string newText = args.NewTextValue != null ? args.NewTextValue : "";
            string oldText = args.OldTextValue != null ? args.OldTextValue : "";

            newText = newText.Replace(",", ".");
            // A lone minus is allowed so that a negative number can be typed; double.TryParse
            // reads the text with the current culture's number format.
            bool isNewValid = newText == "-" || double.TryParse(newText, out _);
            bool isOldValid = double.TryParse(oldText, out _);

            if (isNewValid || newText == "" || newText == ".")
            {
                if (newText == ".")
                    newText = "0" + newText;

                ((Entry)sender).Text = newText;
            }
            else if (isOldValid || oldText == ".")
            {
                ((Entry)sender).Text = oldText;
            }
            else
            {
                ((Entry)sender).Text = "";
            }
        }
    }
}
