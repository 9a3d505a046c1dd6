/*
 * Event data bundling the request code, result code and returned Intent of an Android activity
 * result.
 */
using System;
using Android.App;
using Android.Content;

namespace ZennoVex.Droid.CustomRenderers
{
    public class ActivityResultEventArgs : EventArgs
    {
        public int RequestCode { get; set; }
        public Result ResultCode { get; set; }
        public Intent Data { get; set; }
    }
}
