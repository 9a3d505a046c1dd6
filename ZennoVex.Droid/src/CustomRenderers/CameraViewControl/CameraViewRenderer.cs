/*
 * Hosts a NativeCameraPreview for the Forms CameraView and, once camera permission is granted,
 * relays the view's take-picture, switch-side and dispose events to it. A capture request sets
 * _takingPhoto and calls TakePhoto. Frames arrive in OnImageAvailable, are rotated by device and
 * sensor orientation, and are handed to CameraView.OnPictureTaken. OnCaptureFinished clears the
 * flag and notifies the view, so a new picture can only start after that call.
 */
using System;
using System.IO;
using Android.Content;
using Android.Graphics;
using Android.Media;
using Android.Runtime;
using Android.Views;
using Microsoft.AppCenter.Crashes;
using Plugin.CurrentActivity;
using Plugin.Permissions;
using ZennoVex.Controls.CameraViewControl;
using ZennoVex.Droid.CustomRenderers.CameraViewControl;
using ZennoVex.Extensions;
using Xamarin.Forms.Platform.Android;
using Application = Android.App.Application;

[assembly: Xamarin.Forms.ExportRenderer(typeof(CameraView), typeof(CameraViewRenderer))]
namespace ZennoVex.Droid.CustomRenderers.CameraViewControl
{
    public class CameraViewRenderer : ViewRenderer<CameraView, NativeCameraPreview>, OnImageCaptureListener, ImageReader.IOnImageAvailableListener
    {
        private NativeCameraPreview _cameraPreview;
        private CameraView _cameraView;

        /// <summary>
        /// Converts the device's surface rotation into degrees for the rotation sum in rotateImage.
        /// </summary>
        public static readonly System.Collections.Generic.Dictionary<SurfaceOrientation, int> Orientations = new System.Collections.Generic.Dictionary<SurfaceOrientation, int> {
            {SurfaceOrientation.Rotation0, 0},
            {SurfaceOrientation.Rotation90, 90},
            {SurfaceOrientation.Rotation180, 180},
            {SurfaceOrientation.Rotation270, 270},
        };
        /// <summary>
        /// Blocks overlapping captures; volatile so the clear in OnCaptureFinished is seen by
        /// TakePicture without locking.
        /// </summary>
        private volatile bool _takingPhoto;

        public CameraViewRenderer(Context context) : base(context) { }

        protected async override void OnElementChanged(ElementChangedEventArgs<CameraView> e)
        {
            base.OnElementChanged(e);

            // The native preview is created once, with the first element's IsRearInitialize, and
            // receives this renderer, which implements both listener interfaces.
            if (Control == null)
            {
                _cameraPreview = new NativeCameraPreview(Context, this, e.NewElement.IsRearInitialize);
                SetNativeControl(_cameraPreview);
            }
            if (e.OldElement != null)
            {
               var old = e.OldElement;
               old.TakePicture -= TakePicture;
               old.DisposeCamera -= DisposeCamera;
               old.SwitchCameraSide -= SwitchCameraSide;
            }
            if (e.NewElement != null)
            {
                // Handlers are attached only after the awaited permission check; without a granted
                // permission the new view's events reach nothing here.
                if (await CrossPermissions.Current.CheckPermissionStatusAsync<Plugin.Permissions.CameraPermission>() == Plugin.Permissions.Abstractions.PermissionStatus.Granted)
                {
                    _cameraView = e.NewElement;
                    _cameraView.TakePicture += TakePicture;
                    _cameraView.DisposeCamera += DisposeCamera;
                    _cameraView.SwitchCameraSide += SwitchCameraSide;
                }
            }
        }

        private void TakePicture(object sender, EventArgs e)
        {
            if (!_takingPhoto && _cameraView != null)
            {
                _takingPhoto = true;
                _cameraPreview?.TakePhoto(_cameraView.IsRapidMode);
            }
        }

        private void SwitchCameraSide(object sender, EventArgs e)
        {
            _cameraPreview.SwitchCamera();
        }

        private void DisposeCamera(object sender, EventArgs e)
        {
            _cameraPreview.CloseCamera();
            _cameraPreview.StopBackgroundThread();
        }

        public void OnImageAvailable(ImageReader reader)
        {
            Android.Media.Image image = null;
            try
            {
                // Takes the newest frame, dropping older queued ones, and copies plane 0 into a
                // byte array that rotateImage decodes with BitmapFactory.
                image = reader.AcquireLatestImage();
                var buffer = image.GetPlanes()[0].Buffer;
                var data = new byte[buffer.Capacity()];
                buffer.Get(data);
                data = rotateImage(data, Orientations[_cameraPreview.DeviceOrientation], _cameraPreview.CameraOrientation);
                _cameraView.OnPictureTaken(data);
            }
            catch (Exception ex)
            {
                ex.TrackError();
            }
            finally
            {
                // Closing in finally returns the frame to the reader even when decoding or
                // OnPictureTaken throws.
                image?.Close();
            }
        }

        /// <summary>
        /// Ends a capture; until this runs, _takingPhoto stays set and TakePicture ignores every
        /// request.
        /// </summary>
        public void OnCaptureFinished()
        {
            _takingPhoto = false;
            _cameraView.OnPreviewAvailable();
        }

        private byte[] rotateImage(byte[] imageData, int deviceOrientation, int cameraOrientation)
        {
            Bitmap original = BitmapFactory.DecodeByteArray(imageData, 0, imageData.Length);
            Matrix matrix = new Matrix();
            // Sums device and sensor angles modulo 360: device 90 with sensor 270 gives 0, and
            // device 180 with sensor 90 gives 270.
            int rotation = (deviceOrientation + cameraOrientation) % 360;
            matrix.PostRotate(rotation);
            Bitmap rotatedBitmap = Bitmap.CreateBitmap(original, 0, 0, original.Width, original.Height, matrix, true);

            MemoryStream ms = new MemoryStream();
            rotatedBitmap.Compress(Bitmap.CompressFormat.Jpeg, 100, ms);
            // CreateBitmap can return the source bitmap itself, so the original is recycled
            // separately only when a new bitmap was made, which avoids recycling it twice.
            if (rotatedBitmap != original)
                original.Recycle();
            rotatedBitmap.Recycle();
            return ms.ToArray();
        }
    }
}
