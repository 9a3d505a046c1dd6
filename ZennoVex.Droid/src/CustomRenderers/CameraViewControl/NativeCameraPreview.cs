/*
 * Shows a Camera2 live preview in an inflated layout whose TextureView receives the frames, and
 * takes JPEG stills through an ImageReader that feeds an OnImageCaptureListener. The constructor
 * reads the chosen camera's characteristics, starts a background HandlerThread and opens the
 * camera once the texture exists. CameraDeviceStateCallback then stores the device and calls
 * CreateCameraPreview, whose session callback starts repeating frames through UpdatePreview.
 * TakePhoto swaps in a still-capture session, and the capture callbacks rebuild the preview
 * afterwards. Layout passes and rotation events recompute the preview size and transform, and
 * pinch gestures set a crop region shared by preview and stills.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Hardware;
using Android.Hardware.Camera2;
using Android.Hardware.Camera2.Params;
using Android.Media;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Java.Lang;
using ZennoVex.Droid.CustomRenderers.CameraViewControl.Callbacks;
using ZennoVex.Droid.Utilities;
using ZennoVex.Extensions;
using Orientation = Android.Content.Res.Orientation;
using Size = Android.Util.Size;
using Thread = Java.Lang.Thread;

namespace ZennoVex.Droid.CustomRenderers.CameraViewControl
{
	/// <summary>
	/// Also receives display rotation as an OrientationCallback; it is registered on the
	/// orientation listener in the constructor and unregistered in CloseCamera.
	/// </summary>
	public class NativeCameraPreview : ViewGroup, TextureView.ISurfaceTextureListener, OrientationCallback
	{
		#region Constants

		/// <summary>
		/// Plain int copies of enum values, used as the ControlMode request value and as the format
		/// for GetOutputSizes and ImageReader.
		/// </summary>
		private const int ControlModeAuto = (int)global::Android.Hardware.Camera2.ControlMode.Auto;
		private const int JpegFormat = (int)ImageFormatType.Jpeg;

		/// <summary>
		/// TakePhoto uses 1920x1080 only when the camera lists exactly that JPEG size, and
		/// otherwise uses 640x480.
		/// </summary>
		private const int FullHdWidth = 1920;
		private const int FullHdHeight = 1080;
		private const int MinPhotoWidth = 640;
		private const int MinPhotoHeight = 480;

		/// <summary>
		/// Caps the screen bounds passed to ChooseOptimalPreviewSize, which filters out options
		/// larger than these.
		/// </summary>
		private const int MaxPreviewWidth = 1920;
		private const int MaxPreviewHeight = 1080;

		private const string StringTag = nameof(NativeCameraPreview);

		#endregion

		#region View Variables

		private readonly View _view;
		private readonly TextureView _textureView;
		/// <summary>
		/// The numeric value doubles as the camera id string passed to CameraManager ("0" rear, "1"
		/// front), and SwitchCamera toggles it.
		/// </summary>
		private CameraType _cameraType;

		#endregion

		#region Preview Session Variables

		/// <summary>
		/// The current preview session, set by PreviewCaptureSessionStateCallback; OnTouchEvent and
		/// UpdatePreview send repeating requests on it.
		/// </summary>
		public CameraCaptureSession CameraCaptureSessions;
		/// <summary>
		/// Preview request builder created in CreateCameraPreview; pinch zoom changes its crop
		/// region before each rebuild.
		/// </summary>
		private CaptureRequest.Builder _captureRequestBuilder;
		/// <summary>
		/// SurfaceTexture output sizes of the current camera; ChooseOptimalPreviewSize filters
		/// these, and entry 0 is the fallback.
		/// </summary>
		private Size[] _outputSizes;
		/// <summary>
		/// Buffer size of the preview texture; it starts as _outputSizes[0] and is replaced on each
		/// successful OnMeasure.
		/// </summary>
		private Size _optimalSize;
		private ImageReader _imageReader;

		#endregion

		#region Background Thread Variables

		/// <summary>
		/// Handler on _backgroundThread's looper; repeating requests, capture callbacks and
		/// rapid-mode work run on it.
		/// </summary>
		public Handler BackgroundHandler;
		private HandlerThread _backgroundThread;

		#endregion

		#region Services

		private readonly OnImageCaptureListener _readerListener;
		private readonly CameraManager _manager;

		private readonly CameraOrientationEventListener _orientationEventListener;
		/// <summary>
		/// Spacing of the first two pointers at the previous multi-touch event; 0 means no pinch
		/// yet, so the first event only records a baseline.
		/// </summary>
		public float fingerSpacing;
		/// <summary>
		/// The latest pinch-zoom crop, also applied to still captures; it stays null until the
		/// first zoom step.
		/// </summary>
		private Rect _currentZoomRect;
		/// <summary>
		/// Zoom counter starting at 1; each pinch event moves it by 0.4, up while below the scaled
		/// max zoom and down while above 1.
		/// </summary>
		public double zoomLevel = 1;

		#endregion

		#region Properties

		/// <summary>
		/// Set when the device opens; it becomes null after close, disconnect or error, and the
		/// callbacks check it before rebuilding the preview.
		/// </summary>
		public CameraDevice CameraDevice { get; set; }
		/// <summary>
		/// The last rotation from OnRealOrientationChanged; it drives the size swap in OnMeasure
		/// and the matrix in ConfigureTransform.
		/// </summary>
		public SurfaceOrientation DeviceOrientation { get; private set; }
		public int CameraOrientation { get; private set; }

		#endregion

		#region Enums

		private enum CameraType
		{
			RearCamera = 0,
			FrontCamera = 1
		}

		#endregion

		#region Lifecycle

		/// <summary>
		/// A Java exception during setup is logged and shown as a toast, and construction still
		/// goes on to inflate the layout and start the background thread.
		/// </summary>
		public NativeCameraPreview(Context context, OnImageCaptureListener readerListener,
			bool isRearInitialize = true)
			: base(context)
		{
			try
			{
				((Activity)Context).Window.AddFlags(WindowManagerFlags.Fullscreen);

				_manager = (CameraManager)Context.GetSystemService(Context.CameraService);
				_cameraType = isRearInitialize ? CameraType.RearCamera : CameraType.FrontCamera;

				InitializeCameraSettings();

				_orientationEventListener =
					new CameraOrientationEventListener(context, SensorDelay.Ui) { OrientationCallback = this };
				_orientationEventListener.Enable();
			}
			catch (Java.Lang.Exception e)
			{
				Log.Error(StringTag, e, e.Message);
				Toast.MakeText(Context, "Hardware compatibility issue", ToastLength.Long).Show();
			}

			// Inflate the view
			var activity = Context as Activity;
			// Inflated with attachToRoot false and then added with AddView, so this ViewGroup
			// places it itself in OnLayout.
			_view = activity.LayoutInflater.Inflate(Resource.Layout.nativecameraview, this, false);

			// Get the texture view to render the preview
			_textureView = _view.FindViewById<TextureView>(Resource.Id.texture_view);
			_textureView.SurfaceTextureListener = this;
			AddView(_view);

			// Initialize the camera preview
			StartBackgroundThread();
			// If the texture surface already exists the camera opens now; otherwise
			// OnSurfaceTextureAvailable opens it later.
			if (_textureView.IsAvailable)
			{
				OpenCamera();
			}
			else
			{
				_textureView.SurfaceTextureListener = this;
			}

			// Save delegate readerListener
			_readerListener = readerListener;
		}

		/// <summary>
		/// Reads the current camera's sensor orientation and SurfaceTexture sizes, and resets
		/// _optimalSize to the first listed size until OnMeasure picks one. It runs at construction
		/// and after each camera switch.
		/// </summary>
		private void InitializeCameraSettings()
		{
			var characteristic = _manager.GetCameraCharacteristics(((int)_cameraType).ToString());
			CameraOrientation = (int)characteristic.Get(CameraCharacteristics.SensorOrientation);
			var map = (StreamConfigurationMap)characteristic.Get(CameraCharacteristics.ScalerStreamConfigurationMap);

			//Set this by default because otherwise some of the targetdevices have null output targets
			_outputSizes = map.GetOutputSizes(Java.Lang.Class.FromType(typeof(SurfaceTexture)));
			_optimalSize = _outputSizes[0];
		}

		/// <summary>
		/// Pinch zoom: with two or more pointers, each event compares the finger spacing with the
		/// previous spacing, steps zoomLevel and recomputes a centred crop of the active sensor
		/// array. Returns false before a preview session exists or when a request throws.
		/// </summary>
		public override bool OnTouchEvent(MotionEvent motionEvent)
		{
			try
			{
				if (CameraCaptureSessions == null || _captureRequestBuilder == null)
				{
					return false;
				}

				var characteristic = ((CameraManager)Context.GetSystemService(Context.CameraService))
					.GetCameraCharacteristics(((int)_cameraType).ToString());
				// The reported max digital zoom is multiplied by 10, so a camera reporting 4.0
				// lets zoomLevel climb to about 40.
				var maxZoom = (float)characteristic.Get(CameraCharacteristics.ScalerAvailableMaxDigitalZoom) * 10;

				var rect = characteristic.Get(CameraCharacteristics.SensorInfoActiveArraySize) as Rect;

				var action = motionEvent.Action;
				if (motionEvent.PointerCount > 1)
				{
					float currentFingerSpacing = getFingerSpacing(motionEvent);
					if (fingerSpacing != 0 && rect != null)
					{
						if (currentFingerSpacing > fingerSpacing && maxZoom > zoomLevel)
						{
							zoomLevel += 0.4;
						}
						else if (currentFingerSpacing < fingerSpacing && zoomLevel > 1)
						{
							zoomLevel -= 0.4;
						}

						// Example: a 4000-wide array with maxZoom 40 gives minW 100 and difW 3900;
						// at zoomLevel 5.8 the cast gives 5, so cropW = 39 * 5 = 195, then 195 -
						// (195 & 3) = 192.
						var minW = (int)(rect.Width() / maxZoom);
						var minH = (int)(rect.Height() / maxZoom);
						var difW = rect.Width() - minW;
						var difH = rect.Height() - minH;
						var cropW = difW / 100 * (int)zoomLevel;
						var cropH = difH / 100 * (int)zoomLevel;
						// Clearing the two low bits rounds each offset down to a multiple of 4.
						cropW -= cropW & 3;
						cropH -= cropH & 3;
						// The same offset on both sides keeps the zoom centred on the sensor.
						_currentZoomRect = new Rect(cropW, cropH, rect.Width() - cropW, rect.Height() - cropH);
						_captureRequestBuilder.Set(CaptureRequest.ScalerCropRegion, _currentZoomRect);
					}

					// Updated even when no step was taken, so the next event compares against the
					// latest spacing.
					fingerSpacing = currentFingerSpacing;
				}
				try
				{
					// Sent on every touch, including single-finger ones, so any touch reapplies
					// the current builder.
					CameraCaptureSessions.SetRepeatingRequest(_captureRequestBuilder.Build(), null, BackgroundHandler);
				}
				catch (Java.Lang.Exception e)
				{
					e.TrackError();
					return false;
				}
			}
			catch (Java.Lang.Exception e)
			{
				e.TrackError();
				return false;
			}

			return true;
		}
		/// <summary>
		/// Euclidean distance between pointers 0 and 1; the caller only calls it when PointerCount
		/// &gt; 1.
		/// </summary>
		private float getFingerSpacing(MotionEvent motionEvent)
		{
			var x = motionEvent.GetX(0) - motionEvent.GetX(1);
			var y = motionEvent.GetY(0) - motionEvent.GetY(1);
			return (float)System.Math.Sqrt(x * x + y * y);
		}
		#endregion

		#region Texture View Listener

		public void OnSurfaceTextureAvailable(SurfaceTexture surface, int width, int height)
		{
			OpenCamera();
		}

		/// <summary>
		/// Returning false tells TextureView that the listener, not the view, is responsible for
		/// releasing the SurfaceTexture.
		/// </summary>
		public bool OnSurfaceTextureDestroyed(SurfaceTexture surface)
		{
			return false;
		}

		public void OnSurfaceTextureSizeChanged(SurfaceTexture surface, int width, int height)
		{
			// Ignored, Camera does all the work for us
		}

		public void OnSurfaceTextureUpdated(SurfaceTexture surface)
		{
			// Invoked every time there's a new Camera preview frame
		}

		#endregion

		#region Camera Handling

		/// <summary>
		/// Uses the _cameraType number as the device id; the result arrives in
		/// CameraDeviceStateCallback on the calling thread's looper, because the handler is null.
		/// </summary>
		private void OpenCamera()
		{
			try
			{
				_manager.OpenCamera(((int)_cameraType).ToString(), new CameraDeviceStateCallback(this), null);
			}
			catch (Java.Lang.Exception e)
			{
				Log.Error(StringTag, e, e.Message);
			}
		}

		/// <summary>
		/// Closes any open device, flips between ids 0 and 1, reloads that camera's sizes and opens
		/// it. The layout request makes OnMeasure recompute the preview size for the new camera.
		/// </summary>
		public void SwitchCamera()
		{
			if (CameraDevice != null)
			{
				CameraDevice.Close();
				CameraDevice = null;
			}

			//Close and open the camera with the selected lens facing on the device
			_cameraType = _cameraType == CameraType.RearCamera ? CameraType.FrontCamera : CameraType.RearCamera;
			InitializeCameraSettings();
			OpenCamera();
			this.RequestLayout();
			this.PostInvalidate();
		}

		/// <summary>
		/// Builds a new preview request aimed at a Surface over the TextureView buffer and asks for
		/// a session; PreviewCaptureSessionStateCallback then stores it and starts frames. It runs
		/// when the device opens and after each still capture or failed still-session setup.
		/// </summary>
		public void CreateCameraPreview()
		{
			try
			{
				var texture = _textureView.SurfaceTexture;

				// We configure the size of default buffer to be the size of camera preview we want.
				texture.SetDefaultBufferSize(_optimalSize.Width, _optimalSize.Height);

				// This is the output Surface we need to start preview.
				var surface = new Surface(texture);

				// We set up a CaptureRequest.Builder with the output Surface.
				_captureRequestBuilder = CameraDevice.CreateCaptureRequest(CameraTemplate.Preview);
				_captureRequestBuilder.AddTarget(surface);

				// Here, we create a CameraCaptureSession for camera preview.
				CameraDevice.CreateCaptureSession(new List<Surface> { surface }, new PreviewCaptureSessionStateCallback(this), null);
				// Reached on every preview rebuild, including the first one after opening, not
				// only after a photo.
				_readerListener.OnCaptureFinished();
			}
			catch (System.Exception ex)
			{
				ex.TrackError();
			}
		}

		/// <summary>
		/// Stretches the inflated child to this view's full bounds; the TextureView itself is sized
		/// in OnMeasure.
		/// </summary>
		protected override void OnLayout(bool changed, int l, int t, int r, int b)
		{
			var widthSpec = MeasureSpec.MakeMeasureSpec(r - l, MeasureSpecMode.Exactly);
			var heightSpec = MeasureSpec.MakeMeasureSpec(b - t, MeasureSpecMode.Exactly);
			_view.Measure(widthSpec, heightSpec);
			_view.Layout(0, 0, r - l, b - t);
		}

		/// <summary>
		/// Besides measuring, this picks the preview buffer size. The largest JPEG size sets the
		/// target aspect ratio, view and screen bounds are swapped when sensor and display differ
		/// by a quarter turn, and the bounds are capped at 1920x1080. The TextureView then gets a
		/// size that keeps the preview ratio while covering the view, plus a transform unless
		/// orientation is locked.
		/// </summary>
		protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
		{
			try
			{
				int width = ResolveSize(SuggestedMinimumWidth, widthMeasureSpec);
				int height = ResolveSize(SuggestedMinimumHeight, heightMeasureSpec);

				SetMeasuredDimension(width, height);

				var characteristic = ((CameraManager)Context.GetSystemService(Context.CameraService)).GetCameraCharacteristics(((int)_cameraType).ToString());

				var map = (StreamConfigurationMap)characteristic.Get(CameraCharacteristics.ScalerStreamConfigurationMap);
				CameraOrientation = (int)characteristic.Get(CameraCharacteristics.SensorOrientation);
				var outputSizes = map.GetOutputSizes(JpegFormat);

				// Sorted ascending by area, so the last entry is the largest JPEG size, and its
				// ratio becomes the target.
				Array.Sort(outputSizes, new CompareSizesByArea());
				var aspectRatio = outputSizes[outputSizes.Length - 1];

				var displayMetrics = Resources.DisplayMetrics;
				int screenWidthMax = displayMetrics.WidthPixels;
				int screenHeightMax = displayMetrics.HeightPixels;
				int newWidth = width;
				int newHeight = height;
				bool swapOrientation = false;
				// Example: Rotation0 with a 90-degree sensor swaps, so a 1080x1920 portrait view
				// is matched as 1920x1080 against the sensor's landscape sizes.
				switch (DeviceOrientation)
				{
					case SurfaceOrientation.Rotation0:
					case SurfaceOrientation.Rotation180:
						if (CameraOrientation == 90 || CameraOrientation == 270)
						{
							swapOrientation = true;
						}
						break;

					case SurfaceOrientation.Rotation90:
					case SurfaceOrientation.Rotation270:
						if (CameraOrientation == 0 || CameraOrientation == 180)
						{
							swapOrientation = true;
						}
						break;

				}

				//If swap orientation is true we need to adjust our height and width and Max screen size
				if (swapOrientation)
				{
					newWidth = height;
					newHeight = width;
					screenWidthMax = displayMetrics.HeightPixels;
					screenHeightMax = displayMetrics.WidthPixels;
				}

				//Get the maximum we are allowed to use
				if (screenWidthMax > MaxPreviewWidth)
				{
					screenWidthMax = MaxPreviewWidth;
				}

				if (screenHeightMax > MaxPreviewHeight)
				{
					screenHeightMax = MaxPreviewHeight;
				}

				//Save our optimal preview size
				//We deffinately need this because Camera2 will return null output sizes if you don't use a proper one
				//It also helps for maximizing our preview so we don't have a streeetched screen
				_optimalSize = ChooseOptimalPreviewSize(newWidth, newHeight, screenWidthMax, screenHeightMax, aspectRatio);

				// In portrait the texture dimensions are the optimal size transposed; in landscape
				// they are used as-is.
				var texWidth = _optimalSize.Height;
				var texHeight = _optimalSize.Width;
				if (Resources.Configuration.Orientation == Orientation.Landscape)
				{
					texWidth = _optimalSize.Width;
					texHeight = _optimalSize.Height;
				}

				_textureView.SurfaceTexture?.SetDefaultBufferSize(_optimalSize.Width, _optimalSize.Height);

				//If the TextureView is bigger than the desired camera size, we need to scale it
				//And account for portrait of landscape
				if (width > height * texWidth / texHeight)
				{
					_textureView.LayoutParameters =
						new LinearLayout.LayoutParams(width, (int)(width * (double)texHeight / texWidth));
				}
				else
				{
					_textureView.LayoutParameters =
						new LinearLayout.LayoutParams((int)(height * (double)texWidth / texHeight), height);
				}

				if (!DeviceOrientationHandler.Instance.OrientationShouldBeLocked)
				{
					ConfigureTransform(_textureView.LayoutParameters.Width, _textureView.LayoutParameters.Height);
				}
			}
			catch (Java.Lang.Exception e)
			{
				e.TrackError();
			}
		}

		/// <summary>
		/// Builds the TextureView matrix for the display rotation. At 90 or 270 the buffer rect is
		/// centred on the view, mapped onto it, scaled to cover it and turned a quarter turn; at
		/// 180 it is turned half a turn; otherwise the identity matrix is set.
		/// </summary>
		private void ConfigureTransform(int viewWidth, int viewHeight)
		{
			if (_textureView == null || _optimalSize == null) return;

			int texWidth = _optimalSize.Height;
			int texHeight = _optimalSize.Width;
			if (Resources.Configuration.Orientation == Orientation.Landscape)
			{
				texWidth = _optimalSize.Width;
				texHeight = _optimalSize.Height;
			}

			SurfaceOrientation rotation = DeviceOrientation;

			var matrix = new Matrix();
			var viewRect = new RectF(0, 0, viewWidth, viewHeight);
			var bufferRect = new RectF(0, 0, texHeight, texWidth);
			float cX = viewRect.CenterX();
			float cY = viewRect.CenterY();
			if ((SurfaceOrientation.Rotation90 == rotation) || (SurfaceOrientation.Rotation270 == rotation))
			{
				//Prepare for rotation/landscape
				bufferRect.Offset(cX - bufferRect.CenterX(), cY - bufferRect.CenterY());

				matrix.SetRectToRect(viewRect, bufferRect, Matrix.ScaleToFit.Fill);
				// The larger ratio lets the rotated preview cover the whole view instead of
				// leaving bars.
				float scale = System.Math.Max(viewHeight / (float)texWidth, viewWidth / (float)texHeight);
				matrix.PostScale(scale, scale, cX, cY);
				// A quarter turn back for Rotation90 (-90) and forward for Rotation270 (90).
				matrix.PostRotate(90 * ((int)rotation - 2), cX, cY);

			}
			else if ((SurfaceOrientation.Rotation180 == rotation))
			{
				matrix.PostRotate(180, cX, cY);

			}

			//Add adjustments to transform and set it on the TextureView
			_textureView.SetTransform(matrix);
		}

		/// <summary>
		/// Keeps sizes within maxWidth x maxHeight whose height equals width*h/w in integer math,
		/// and splits them by whether they cover the view. It returns the last covering size, else
		/// the first smaller one, else _outputSizes[0]. Example: for a 4000x3000 target and a
		/// 1920x1080 bound, 1440x1080 passes (1440*3000/4000 = 1080) but misses a 1920-wide view.
		/// </summary>
		private Size ChooseOptimalPreviewSize(int textureViewWidth, int textureViewHeight, int maxWidth,
			int maxHeight, Size aspectRatio)
		{
			var bigEnough = new List<Size>();
			var notBigEnough = new List<Size>();
			int w = aspectRatio.Width;
			int h = aspectRatio.Height;
			foreach (Size option in _outputSizes)
			{
				if (option.Width <= maxWidth && option.Height <= maxHeight
											 && (option.Height == option.Width * h / w))
				{
					if (option.Width >= textureViewWidth &&
						option.Height >= textureViewHeight)
					{
						bigEnough.Add(option);
					}
					else
					{
						notBigEnough.Add(option);
					}
				}
			}

			if (bigEnough.Count > 0)
				return bigEnough[bigEnough.Count - 1];

			return notBigEnough.Count > 0 ? notBigEnough[0] : _outputSizes[0];
		}

		#endregion

		#region Take Photo

		/// <summary>
		/// Picks 1920x1080 if listed (else 640x480), makes a one-image JPEG ImageReader that feeds
		/// _readerListener, and starts a still session on it. In rapid mode the reader callback and
		/// session creation both run on BackgroundHandler; otherwise the reader uses the calling
		/// thread's looper. With no device it returns at once, and on a Java exception the listener
		/// still gets OnCaptureFinished.
		/// </summary>
		public void TakePhoto(bool rapidMode)
		{
			try
			{
				if (CameraDevice == null)
				{
					return;
				}

				Size[] jpegSizes = null;

				//In theory there is now a bug (because of the throwing of the exception)
				//But in reality this never fails so I will leave it here for the time being for further testing
				var characteristics = ((CameraManager)Context.GetSystemService(Context.CameraService))
					.GetCameraCharacteristics(CameraDevice.Id);
				if (characteristics != null)
				{
					jpegSizes = ((StreamConfigurationMap)characteristics
						.Get(CameraCharacteristics.ScalerStreamConfigurationMap)).GetOutputSizes(JpegFormat);
				}

				int width = MinPhotoWidth;
				int height = MinPhotoHeight;

				if (jpegSizes != null && jpegSizes.Length > 0)
				{
					foreach (var size in jpegSizes)
					{
						if (size.Width == FullHdWidth && size.Height == FullHdHeight)
						{
							width = FullHdWidth;
							height = FullHdHeight;
						}
					}
				}

				//Configure ImageReader and start a CaptureSession with the ImageReader`s target surface

				_imageReader = ImageReader.NewInstance(width, height, (ImageFormatType)JpegFormat, 1);
				_imageReader.SetOnImageAvailableListener(_readerListener, rapidMode ? BackgroundHandler : null);

				// A session with only the reader surface replaces the preview session, so the live
				// feed stops until a capture callback calls CreateCameraPreview.
				var outputSurfaces = new List<Surface>(1) { _imageReader.Surface };
				if (rapidMode)
				{
					BackgroundHandler?.Post(new Java.Lang.Runnable(() =>
					{
						CreateCaptureSession(outputSurfaces);
					}));
				}
				else
				{
					CreateCaptureSession(outputSurfaces);
				}
			}
			catch (Java.Lang.Exception ex)
			{
				_readerListener.OnCaptureFinished();
				ex.TrackError();
			}
		}

		/// <summary>
		/// Builds the still request on the reader surface with auto control mode and the current
		/// pinch crop, if any; CaptureSessionStateCallback issues it once the session is
		/// configured.
		/// </summary>
		private void CreateCaptureSession(IList<Surface> outputSurfaces)
		{
			try
			{
				var builder = CameraDevice.CreateCaptureRequest(CameraTemplate.StillCapture);
				builder.AddTarget(_imageReader.Surface);
				builder.Set(CaptureRequest.ControlMode, ControlModeAuto);
				if (_currentZoomRect != null)
				{
					builder.Set(CaptureRequest.ScalerCropRegion, _currentZoomRect);
				}

				CameraDevice.CreateCaptureSession(outputSurfaces, new CaptureSessionStateCallback(this, builder),
					null);
			}
			catch (Java.Lang.Exception e)
			{
				e.TrackError();
			}
		}

		/// <summary>
		/// Needs _captureRequestBuilder and CameraCaptureSessions from CreateCameraPreview;
		/// PreviewCaptureSessionStateCallback calls this only after setting the session.
		/// </summary>
		public void UpdatePreview()
		{
			_captureRequestBuilder.Set(CaptureRequest.ControlMode, ControlModeAuto);

			try
			{
				CameraCaptureSessions.SetRepeatingRequest(_captureRequestBuilder.Build(), null, BackgroundHandler);
			}
			catch (Java.Lang.Exception e)
			{
				Log.Error(StringTag, e, e.Message);
			}
		}
		#endregion

		#region Close Camera

		/// <summary>
		/// Restores the non-fullscreen window, detaches and disables the orientation listener, then
		/// releases the device and ImageReader; the background thread is left to
		/// StopBackgroundThread.
		/// </summary>
		public void CloseCamera()
		{
			((Activity)Context).Window.ClearFlags(WindowManagerFlags.Fullscreen);
			_orientationEventListener.OrientationCallback = null;
			_orientationEventListener.Disable();

			if (CameraDevice != null)
			{
				CameraDevice.Close();
				//Each time the camera is closed it needs to be recreated
				//On apples thesethings are referred to a AVCaptureSession and AVCaptureDevice, on Android,
				//it all happens in above and they are referred to CameraCaptureSession and CameraDevice but thhey do the same thing
				CameraDevice = null;
			}

			if (_imageReader == null)
			{
				return;
			}

			_imageReader.Close();
			_imageReader = null;
		}

		#endregion

		#region Background Thread

		/// <summary>
		/// Must run before any repeating request or rapid capture, since those pass
		/// BackgroundHandler.
		/// </summary>
		private void StartBackgroundThread()
		{
			_backgroundThread = new HandlerThread("Camera Background");
			_backgroundThread.Start();
			BackgroundHandler = new Handler(_backgroundThread.Looper);
		}

		/// <summary>
		/// QuitSafely lets queued messages finish and Join waits for the thread; the references are
		/// cleared only if the join is not interrupted.
		/// </summary>
		public void StopBackgroundThread()
		{
			if (_backgroundThread != null)
			{
				_backgroundThread.QuitSafely();
				try
				{
					_backgroundThread.Join();
					_backgroundThread = null;
					BackgroundHandler = null;
				}
				catch (InterruptedException e)
				{
					Log.Error(StringTag, e, e.Message);
				}
			}
		}

		#endregion

		/// <summary>
		/// Called with the new display rotation; the layout request reruns OnMeasure, which resizes
		/// and re-transforms the preview.
		/// </summary>
		public void OnRealOrientationChanged(SurfaceOrientation orientation)
		{
			try
			{
				DeviceOrientation = orientation;
				this.RequestLayout();
				this.PostInvalidate();
			}
			catch
			{
				//ignored
			}
		}
	}

	/// <summary>
	/// Orders sizes by pixel area, multiplying in long so large sizes cannot overflow int; Signum
	/// reduces the difference to -1, 0 or 1.
	/// </summary>
	internal class CompareSizesByArea : IComparer<Size>
	{
		public int Compare(Size lhs, Size rhs)
		{
			return Java.Lang.Long.Signum(lhs.Width * (long)lhs.Height - rhs.Width * (long)rhs.Height);
		}
	}
}
