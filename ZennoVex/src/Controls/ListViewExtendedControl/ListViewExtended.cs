/*
 * A ListView that always uses RecycleElement caching and has a bindable IsNested flag, false by
 * default, that is read one way. It also exposes LeftSwipe and RightSwipe events. The public On*
 * methods raise these events and pass e unchanged, but ignore their sender argument and report
 * this list as the sender instead.
 */
using System;
using Xamarin.Forms;

namespace ZennoVex.Controls.ListViewExtendedControl
{
    public class ListViewExtended : ListView
    {
        public ListViewExtended() : base(ListViewCachingStrategy.RecycleElement)
        {

        }

        public static readonly BindableProperty IsNestedProperty = BindableProperty.Create(
            nameof(IsNested), typeof(bool), typeof(ListViewExtended), false, BindingMode.OneWay);

        public bool IsNested
        {
            get { return (bool)GetValue(IsNestedProperty); }
            set { SetValue(IsNestedProperty, value); }
        }


        public event EventHandler LeftSwipe;
        public void OnLeftSwipe(object sender, EventArgs e)
        {
            LeftSwipe?.Invoke(this, e);
        }

        public event EventHandler RightSwipe;
        public void OnRightSwipe(object sender, EventArgs e)
        {
            RightSwipe?.Invoke(this, e);
        }

    }
}
