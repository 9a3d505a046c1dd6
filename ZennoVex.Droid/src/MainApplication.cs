/*
 * Initialises CrossCurrentActivity with the application itself when the process starts, so later
 * code can reach the current activity through CrossCurrentActivity.Current.
 */
using System;
using Android.App;
using Android.Runtime;
using Plugin.CurrentActivity;

namespace ZennoVex.Droid
{
    [Application]
    public class MainApplication : Application
    {
        public MainApplication(IntPtr handle, JniHandleOwnership transfer)
            : base(handle, transfer)
        {
        }

        public override void OnCreate()
        {
            base.OnCreate();
            CrossCurrentActivity.Current.Init(this);
        }
    }
}
