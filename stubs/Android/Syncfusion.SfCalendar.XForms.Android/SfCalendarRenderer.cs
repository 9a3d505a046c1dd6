// Stand-in for Syncfusion.SfCalendar.XForms.Android: the SfCalendar renderer (the calendar is a plain Xamarin.Forms
// view in its stand-in, so its children get their own renderers).
using Android.App;
using Xamarin.Forms.Platform.Android;

namespace Syncfusion.SfCalendar.XForms.Droid
{
    public class SfCalendarRenderer : VisualElementRenderer<Syncfusion.SfCalendar.XForms.SfCalendar>
    {
        public SfCalendarRenderer()
            : base(Application.Context)
        {
        }
    }
}
