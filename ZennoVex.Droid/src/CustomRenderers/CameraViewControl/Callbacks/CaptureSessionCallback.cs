/*
 * Runs after a still capture completes and rebuilds the preview session so the live feed resumes,
 * but only while the preview still holds an open device.
 */
using Android.Hardware.Camera2;

namespace ZennoVex.Droid.CustomRenderers.CameraViewControl.Callbacks
{
	internal class CaptureSessionCallback : CameraCaptureSession.CaptureCallback
	{
		private NativeCameraPreview preview { get; }

		public CaptureSessionCallback(NativeCameraPreview preview)
		{
			this.preview = preview;
		}

		public override void OnCaptureCompleted(CameraCaptureSession session, CaptureRequest request, TotalCaptureResult result)
		{
			base.OnCaptureCompleted(session, request, result);
			if (preview != null && preview.CameraDevice != null)
			{
				preview.CreateCameraPreview();
			}
		}
	}
}
