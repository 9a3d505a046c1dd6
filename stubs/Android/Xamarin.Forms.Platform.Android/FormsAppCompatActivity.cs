// Stand-in for Xamarin.Forms.Platform.Android's FormsAppCompatActivity: it holds the loaded application and
// passes the activity's lifecycle on to it, as the real one does.
using AndroidX.AppCompat.App;

namespace Xamarin.Forms.Platform.Android
{
    public class FormsAppCompatActivity : AppCompatActivity
    {
        public static int TabLayoutResource { get; set; }

        public static int ToolbarResource { get; set; }

        private bool _paused;

        public Application Application { get; private set; }

        protected void LoadApplication(Application application)
        {
            Application = application;
            Application.Current = application;
            Application.SendStart();
        }

        protected override void OnResume()
        {
            base.OnResume();
            if (_paused)
            {
                _paused = false;
                Application.SendResume();
            }
        }

        protected override void OnPause()
        {
            _paused = true;
            Application?.SendSleep();
            base.OnPause();
        }

        public override void OnBackPressed()
        {
            // As on a phone: the top modal page, else the main page, handles the back button first.
            var modal = Application?.MainPage?.Navigation.ModalStack;
            if (modal != null && modal.Count > 0)
            {
                if (!modal[modal.Count - 1].SendBackButtonPressed())
                {
                    Application.MainPage.Navigation.PopModalAsync();
                }
                return;
            }
            if (Application?.MainPage?.SendBackButtonPressed() != true)
            {
                base.OnBackPressed();
            }
        }
    }
}
