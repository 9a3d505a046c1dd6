// Stand-in for the Plugin.CurrentActivity package: it keeps the activity in the foreground.
using System.Linq;
using Android.App;

namespace Plugin.CurrentActivity
{
    public interface ICurrentActivity
    {
        Activity Activity { get; set; }

        void Init(Application application);
    }

    public static class CrossCurrentActivity
    {
        public static ICurrentActivity Current { get; } = new CurrentActivityImplementation();
    }

    internal sealed class CurrentActivityImplementation : ICurrentActivity
    {
        private Activity _activity;

        public Activity Activity
        {
            get => _activity ?? Activity.Stack.LastOrDefault();
            set => _activity = value;
        }

        /// <summary>
        /// Does nothing here; the package's Init registers activity lifecycle callbacks.
        /// </summary>
        public void Init(Application application)
        {
        }
    }
}
