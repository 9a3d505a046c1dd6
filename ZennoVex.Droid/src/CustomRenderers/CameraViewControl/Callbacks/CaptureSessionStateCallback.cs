/*
 * Session-state callback for the still-capture session that TakePhoto starts. Once the session is
 * configured it issues the single prepared capture request, and a failed configuration goes
 * straight back to the live preview.
 */
using Android.Hardware.Camera2;
using Android.Util;

namespace ZennoVex.Droid.CustomRenderers.CameraViewControl.Callbacks
{
	internal class CaptureSessionStateCallback : CameraCaptureSession.StateCallback
	{
		private NativeCameraPreview preview;
		private CaptureRequest.Builder captureBuilder;

		public CaptureSessionStateCallback(NativeCameraPreview preview,
			CaptureRequest.Builder captureBuilder)
		{
			this.preview = preview;
			this.captureBuilder = captureBuilder;
		}

		public override void OnConfigured(CameraCaptureSession session)
		{
			try
			{
				// Capture callbacks arrive on the preview's background thread, and
				// CaptureSessionCallback rebuilds the preview after completion.
				session.Capture(captureBuilder.Build(),
					new CaptureSessionCallback(preview),
					preview.BackgroundHandler);
			}
			catch (CameraAccessException cae)
			{
				Log.Error("CaptureSessionStateCallback", cae.Message, cae);
			}
		}

		public override void OnConfigureFailed(CameraCaptureSession session)
		{
			Log.Error("Camera", "Create CameraCaptureSession. Failed.");
			// The preview is restored only if the device was not closed meanwhile.
			if (preview != null && preview.CameraDevice != null)
			{
				preview.CreateCameraPreview();
			}
		}
	}
}
