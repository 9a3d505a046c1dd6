using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Widget;
using AndroidX.DrawerLayout.Widget;
using Splat;
using Xamarin.Forms.Platform.Android;
using ZennoVex.Droid.CustomRenderers;
using ZennoVex.Droid.Providers.Navigation;
using ZennoVex.Droid.Views;
using ZennoVex.Providers;
using ZennoVex.Services.Navigation;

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

            // The screen: the main stack and the master and details panes that the navigation
            // provider puts pages into, under the drawer that holds the side bar menu.
            var drawer = new DrawerLayout(this);
            var content = new FrameLayout(this);
            var main = new ObservableFrameLayout(this) { Id = Resource.Id.mainContainer };
            var master = new ObservableFrameLayout(this) { Id = Resource.Id.masterContainer };
            var details = new ObservableFrameLayout(this) { Id = Resource.Id.detailsContainer };
            content.AddView(main);
            content.AddView(master);
            content.AddView(details);
            drawer.AddView(content);
            drawer.AddView(new ObservableFrameLayout(this) { Id = Resource.Id.sideBarMenuContainer });
            SetContentView(drawer);

            var navigation = NavigationProvider.CurrentInstance;
            navigation.Register(main, NavigationStack.Main);
            navigation.Register(master, NavigationStack.Master);
            navigation.Register(details, NavigationStack.Details);
            navigation.RegisterNavigationDrawer(drawer);

            // The platform starts the app's flow (Coordinator's platform launch).
            Coordinator.Instance.Launch();
        }

        /// <summary>The answers of the apps started for a result (the gallery's picked pictures).</summary>
        public static event EventHandler<ActivityResultEventArgs> ActivityResultReceived;

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            ActivityResultReceived?.Invoke(this, new ActivityResultEventArgs { RequestCode = requestCode, ResultCode = resultCode, Data = data });
        }

        /// <summary>
        /// Back goes to the navigation provider, whose page on top closes itself (popping the page or
        /// closing the modal); with no page pushed the activity's own back closes the app.
        /// </summary>
        public override void OnBackPressed()
        {
            if (!NavigationProvider.CurrentInstance.OnBackPressed())
            {
                base.OnBackPressed();
            }
        }
    }
}
