/*
 * Registers a navigation page renderer that differs from the stock one only at teardown. Any
 * exception raised while the base renderer disposes is reported through TrackError and then
 * dropped, so the dispose call returns normally to its caller.
 */
#nullable enable

using System;
using Android.Content;
using ZennoVex.Extensions;
using Xamarin.Forms.Platform.Android;
using AView = Android.Views.View;

[assembly: Xamarin.Forms.ExportRenderer(typeof(Xamarin.Forms.NavigationPage), typeof(ZennoVex.Droid.CustomRenderers.FaultTolerant.FaultTolerantNavigationRenderer))]
namespace ZennoVex.Droid.CustomRenderers.FaultTolerant
{
    public class FaultTolerantNavigationRenderer : NavigationRenderer
    {
        public FaultTolerantNavigationRenderer(Context context) : base (context)
        {
        }

        protected override void Dispose(bool disposing)
        {
            try
            {
                base.Dispose(disposing);
            }
            catch (Exception ex)
            {
                ex.TrackError();
            }
        }
    }
}
