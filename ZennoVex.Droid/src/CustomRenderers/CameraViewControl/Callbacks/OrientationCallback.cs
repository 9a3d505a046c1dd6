namespace ZennoVex.Droid.CustomRenderers.CameraViewControl.Callbacks
{
    /// <summary>
    /// Used to notify when an orientation change has been done in the draggable button to take pitures.
    /// </summary>
    public interface OrientationCallback
    {
        /// <summary>
        /// Passes the new orientation as a SurfaceOrientation value.
        /// </summary>
        void OnRealOrientationChanged(Android.Views.SurfaceOrientation orientation);
    }
}
