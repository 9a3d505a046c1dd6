/*
 * Registers this renderer for every SfCalendar on Android. It runs the base element-change
 * handling inside a try block, so an exception there goes to TrackError instead of propagating.
 */
using System;
using Syncfusion.SfCalendar.XForms;
using Syncfusion.SfCalendar.XForms.Droid;
using Xamarin.Forms.Platform.Android;
using ZennoVex.Extensions;

[assembly: Xamarin.Forms.ExportRenderer(typeof(Syncfusion.SfCalendar.XForms.SfCalendar), typeof(ZennoVex.Droid.CustomRenderers.Calendar.FaultTolerantSfCalendarRenderer))]
namespace ZennoVex.Droid.CustomRenderers.Calendar
{
	public class FaultTolerantSfCalendarRenderer : SfCalendarRenderer
	{
		protected override void OnElementChanged(ElementChangedEventArgs<SfCalendar> e)
		{
			try
			{
				base.OnElementChanged(e);
			}
			catch (Exception ex)
			{
				ex.TrackError();
			}
		}
	}
}
