/*
 * Caps the native entry's length with a filter built from MaxLength and rebuilds it when that
 * property changes. As the text watcher, it checks text that reaches full length as a number of
 * minutes between MinValue and MaxValue. Full-length input that is out of range or not numeric
 * loses the characters just inserted, and the resulting text is copied back to the Forms element.
 */
using System.ComponentModel;
using System;
using Android.Content;
using Android.Text;
using Java.Lang;
using Xamarin.Forms.Platform.Android;
using Microsoft.AppCenter.Crashes;
using Xamarin.Essentials;
using CustomLengthEntryForms = ZennoVex.CustomViews.CustomLengthEntry.CustomLengthEntry;

[assembly: Xamarin.Forms.ExportRenderer(typeof(ZennoVex.CustomViews.CustomLengthEntry.CustomLengthEntry), typeof(ZennoVex.Droid.CustomRenderers.CustomLengthEntry.CustomLengthEntryRenderer))]
namespace ZennoVex.Droid.CustomRenderers.CustomLengthEntry
{
    public class CustomLengthEntryRenderer : Xamarin.Forms.Platform.Android.EntryRenderer, ITextWatcher, INoCopySpan
    {
        private string _lastValue = "";

        public CustomLengthEntryRenderer(Android.Content.Context context) : base(context)
        {

        }

        protected override void OnElementChanged(Xamarin.Forms.Platform.Android.ElementChangedEventArgs<Xamarin.Forms.Entry> e)
        {
            base.OnElementChanged(e);

            // Plain Entry elements keep the default behavior; only CustomLengthEntry gets the
            // length filter.
            if (!(Element is CustomLengthEntryForms))
            {
                return;
            }
            
            SetMaxLength();
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            if (!(Element is CustomLengthEntryForms))
            {
                return;
            }
            
            if (e.PropertyName == Xamarin.Forms.InputView.MaxLengthProperty.PropertyName)
            {
                SetMaxLength();
            }
        }

        private void SetMaxLength()
        {
            var element = Element as CustomLengthEntryForms;
            // Replaces every existing input filter on the control with this single length filter.
            Control.SetFilters(new IInputFilter[] { new InputFilterLengthFilter(element.MaxLength) });
        }

        public void BeforeTextChanged(ICharSequence s, int start, int count, int after)
        {
            _lastValue = s.ToString();
        }

        public void OnTextChanged(ICharSequence s, int start, int before, int count)
        {
            var element = Element as CustomLengthEntryForms;
            if (element == null)
                return;

            var isValidTime = true;
            // Only text exactly MaxLength long is validated, so partial input such as a first
            // digit passes through unchecked.
            if (element.MaxLength == Control.Text.Length)
                isValidTime = ValidateTime(Control.Text);

            if (!isValidTime && Control.Text.Length > 0)
            {
                var currentText = s.ToString();
                // Removes the count characters inserted at start. With MaxLength 2 and MaxValue
                // 59, typing 5 after 7 gives 75, which fails validation and becomes 7 again.
                Control.Text = currentText.Remove(start, count);
            }

            element.Text = Control.Text;
        }

        private bool ValidateTime(string time)
        {
            var element = Element as CustomLengthEntryForms;
            if (element == null)
                return true;

            try
            {
                // Parse throws on non-digits or on values outside the int range; the catch treats
                // those as invalid without calling OnMinutesNotValid.
                int minutes = Int32.Parse(time);
                if (element.MinValue > minutes || minutes > element.MaxValue) {
                    element.OnMinutesNotValid();
                    return false;
                }
            }
            catch
            {
                return false;
            }

            return true;
        }
    }
}
