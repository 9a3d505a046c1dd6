/*
 * Image reader listener that also reports when a capture has finished.
 */
using Android.Media;
using Java.Nio;
namespace ZennoVex.Droid.CustomRenderers.CameraViewControl
{
    public interface OnImageCaptureListener :
        ImageReader.IOnImageAvailableListener
    {
        void OnCaptureFinished();
    }
}
