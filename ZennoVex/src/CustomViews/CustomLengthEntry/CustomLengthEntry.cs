/*
 * Extends the Xamarin.Forms Entry with bindable integer bounds and a MinutesNotValid event;
 * nothing here compares the text with the bounds, so the event fires only when OnMinutesNotValid
 * is called.
 */
using System;
using Xamarin.Forms;

namespace ZennoVex.CustomViews.CustomLengthEntry
{
    public class CustomLengthEntry : Entry
    {
        public static readonly BindableProperty MinValueProperty = BindableProperty.Create(nameof(MinValue), typeof(int), typeof(CustomLengthEntry), 0, BindingMode.TwoWay);

        public int MinValue
        {
            get { return (int)GetValue(MinValueProperty); }
            set { SetValue(MinValueProperty, value); }
        }

        /// <summary>
        /// Two-way binding with a default of 10000, so an unbound entry has the range 0 to 10000.
        /// </summary>
        public static readonly BindableProperty MaxValueProperty = BindableProperty.Create(nameof(MaxValue), typeof(int), typeof(CustomLengthEntry), 10000, BindingMode.TwoWay);

        public int MaxValue
        {
            get { return (int)GetValue(MaxValueProperty); }
            set { SetValue(MaxValueProperty, value); }
        }

        public event EventHandler MinutesNotValid;

        public virtual void OnMinutesNotValid()
        {
            // With no subscribers the null-conditional call does nothing.
            MinutesNotValid?.Invoke(this, EventArgs.Empty);
        }
    }
}
