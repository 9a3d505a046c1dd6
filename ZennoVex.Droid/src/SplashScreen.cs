using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using ZennoVex.Droid.Utilities;

namespace ZennoVex.Droid
{
    /// <summary>
    /// NoHistory keeps the splash out of the back stack, so leaving MainActivity never returns
    /// here. ConfigChanges routes rotation to OnConfigurationChanged instead of recreating the
    /// activity.
    /// </summary>
    [Activity(Label = "ZennoVex", Theme = "@style/Theme.Splash", MainLauncher = true, NoHistory = true, ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class SplashScreen : Activity
    {
        protected override void OnResume()
        {
            base.OnResume();

            // No need for OnCreate in SplashScreen activity because it is just a small picture and set in the theme which executed by hardware.
            // No need for OnStart because OnResume executed after it and has the StartActivity line.
            // This defnetely makes the start-up faster.

            StartActivity(typeof(MainActivity));
        }

        public override void OnConfigurationChanged(Configuration newConfig)
        {
            base.OnConfigurationChanged(newConfig);

            // Orientation errors are only logged so a rotation cannot crash the splash.
            try
            {
                DeviceOrientationHandler.Instance.HandleOrientation(this, newConfig.Orientation);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }
    }
}
