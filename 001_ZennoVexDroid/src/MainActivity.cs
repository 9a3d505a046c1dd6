using Android.App;
using Android.Content.PM;
using Android.OS;
using Splat;
using Xamarin.Forms.Platform.Android;
using ZennoVex.Providers;

namespace ZennoVex.Droid
{
    /// <summary>
    /// Started by SplashScreen. Initialises Xamarin.Forms, registers the Android providers through
    /// NativeDependencyContainer (DependencyContainer calls it before the shared registrations) and
    /// loads the shared app, then launches its flow.
    /// </summary>
    [Activity(Label = "ZennoVex", ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation)]
    public class MainActivity : FormsAppCompatActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            Xamarin.Essentials.Platform.Init(this, savedInstanceState);
            Forms.Init(this, savedInstanceState);
            Locator.CurrentMutable.RegisterConstant<INativeDependencyContainer>(new NativeDependencyContainer());

            LoadApplication(new ZennoVexApp());

            // The platform starts the app's flow (Coordinator's platform launch).
            Coordinator.Instance.Launch();
        }
    }
}
