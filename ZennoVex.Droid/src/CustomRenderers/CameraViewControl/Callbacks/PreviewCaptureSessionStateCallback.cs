/*
 * Session-state callback for the preview session. Once the session is configured, it hands the
 * session to the preview and starts repeating frames.
 */
using Android.Hardware.Camera2;

namespace ZennoVex.Droid.CustomRenderers.CameraViewControl.Callbacks
{
	internal class PreviewCaptureSessionStateCallback : CameraCaptureSession.StateCallback
	{
		private NativeCameraPreview preview;

		public PreviewCaptureSessionStateCallback(NativeCameraPreview preview)
		{
			this.preview = preview;
		}

		public override void OnConfigured(CameraCaptureSession session)
		{
			// Drops a session that finishes configuring after the device was closed, for example
			// by SwitchCamera or CloseCamera.
			if (preview.CameraDevice == null)
			{
				return;
			}

			preview.CameraCaptureSessions = session;
			preview.UpdatePreview();
		}

		public override void OnConfigureFailed(CameraCaptureSession session)
		{
		}
	}
}
