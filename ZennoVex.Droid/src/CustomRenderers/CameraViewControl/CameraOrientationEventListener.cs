/*
 * Turns raw tilt angles from the orientation sensor into one of four SurfaceOrientation values. It
 * passes a value to OrientationCallback only when it differs from the last computed one, so
 * listeners get changes rather than every sensor sample.
 */
using Android.Content;
using Android.Hardware;
using Android.Runtime;
using Android.Views;
using ZennoVex.Droid.CustomRenderers.CameraViewControl.Callbacks;

namespace ZennoVex.Droid.CustomRenderers.CameraViewControl
{
    public class CameraOrientationEventListener : OrientationEventListener
    {
        /// <summary>
        /// Last computed value. It starts at the enum default, Rotation0, so an upright first
        /// reading does not invoke the callback.
        /// </summary>
        private SurfaceOrientation previousOrientation;

        public OrientationCallback OrientationCallback { get; set; }

        public CameraOrientationEventListener(Context context) : base(context) {}

        public CameraOrientationEventListener(Context context, [GeneratedEnum] SensorDelay rate) : base(context, rate) {}

        public CameraOrientationEventListener(System.IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) {}

        public override void OnOrientationChanged(int orientation)
        {
            SurfaceOrientation surfaceOrientation = SurfaceOrientation.Rotation0;
            // Each quadrant takes a 60-degree band around its angle: 100 gives Rotation90 and 340
            // gives Rotation0. Angles in the gaps between bands, such as 45, keep the initial
            // Rotation0.
            if (orientation >= 330 || orientation < 30)
                surfaceOrientation = SurfaceOrientation.Rotation0;
            else if (orientation >= 60 && orientation < 120)
                surfaceOrientation = SurfaceOrientation.Rotation90;
            else if (orientation >= 150 && orientation < 210)
                surfaceOrientation = SurfaceOrientation.Rotation180;
            else if (orientation >= 240 && orientation < 300)
                surfaceOrientation = SurfaceOrientation.Rotation270;

            if (previousOrientation == surfaceOrientation)
                return;
            previousOrientation = surfaceOrientation;

            OrientationCallback?.OnRealOrientationChanged(surfaceOrientation);
        }
    }
}
