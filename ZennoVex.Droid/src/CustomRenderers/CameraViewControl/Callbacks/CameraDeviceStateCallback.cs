/*
 * Reacts to Camera2 device lifecycle events for a NativeCameraPreview. An opened device is stored
 * on the preview and the preview session is built at once, while disconnect and error close the
 * device and clear the preview's reference.
 */
using Android.Hardware.Camera2;
using Android.Runtime;

namespace ZennoVex.Droid.CustomRenderers.CameraViewControl.Callbacks
{
	internal class CameraDeviceStateCallback : CameraDevice.StateCallback
	{
		private NativeCameraPreview preview { get; }

		public CameraDeviceStateCallback(NativeCameraPreview preview)
		{
			this.preview = preview;
		}

		public override void OnDisconnected(CameraDevice camera)
		{
			// Closes the disconnected device and clears the preview's reference to it.
			camera?.Close();
			preview.CameraDevice = null;
		}

		public override void OnError(CameraDevice camera, [GeneratedEnum] CameraError error)
		{
			preview?.CameraDevice?.Close();

			if (preview?.CameraDevice != null)
			{
				preview.CameraDevice = null;
			}
		}

		public override void OnOpened(CameraDevice camera)
		{
			preview.CameraDevice = camera;
			// Must follow the assignment, because CreateCameraPreview builds its request from
			// preview.CameraDevice.
			preview.CreateCameraPreview();
		}
	}
}
