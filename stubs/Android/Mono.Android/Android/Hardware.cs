// Stand-in for Android.Hardware, Android.Hardware.Camera2 and the camera's views (TextureView, Surface,
// OrientationEventListener) of Mono.Android: the stand-in phone has a rear ("0") and a front ("1") camera that open,
// configure sessions and complete captures through their callbacks; a capture for an image reader hands it the
// picture the lens sees (an image file of the device's data folder that the device stand-in names), else nothing.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace Android.Runtime
{
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
    public sealed class GeneratedEnumAttribute : Attribute
    {
    }
}

namespace Android.Hardware
{
    public enum SensorDelay
    {
        Fastest = 0,
        Game = 1,
        Ui = 2,
        Normal = 3
    }
}

namespace Android.Views
{
    public enum SurfaceOrientation
    {
        Rotation0 = 0,
        Rotation90 = 1,
        Rotation180 = 2,
        Rotation270 = 3
    }

    public class Surface : Java.Lang.Object
    {
        public Surface(SurfaceTexture surfaceTexture)
        {
        }

        internal Surface()
        {
        }

        /// <summary>The image reader this surface belongs to, if any: a capture targeting it hands the reader its image.</summary>
        internal Android.Media.ImageReader Reader { get; set; }
    }

    public class TextureView : View
    {
        public TextureView(Context context)
            : base(context)
        {
        }

        public interface ISurfaceTextureListener : IJavaObject
        {
            void OnSurfaceTextureAvailable(SurfaceTexture surface, int width, int height);

            bool OnSurfaceTextureDestroyed(SurfaceTexture surface);

            void OnSurfaceTextureSizeChanged(SurfaceTexture surface, int width, int height);

            void OnSurfaceTextureUpdated(SurfaceTexture surface);
        }

        private ISurfaceTextureListener _surfaceTextureListener;
        private bool _surfacePending;

        /// <summary>As once the view first draws, the surface becomes available (once, on the main looper) after a listener is set.</summary>
        public ISurfaceTextureListener SurfaceTextureListener
        {
            get => _surfaceTextureListener;
            set
            {
                _surfaceTextureListener = value;
                if (value != null && SurfaceTexture == null && !_surfacePending)
                {
                    _surfacePending = true;
                    Android.Hardware.Camera2.CameraManager.Post(null, () =>
                    {
                        SurfaceTexture = new SurfaceTexture();
                        _surfaceTextureListener?.OnSurfaceTextureAvailable(SurfaceTexture, Width, Height);
                    });
                }
            }
        }

        public bool IsAvailable => SurfaceTexture != null;

        public SurfaceTexture SurfaceTexture { get; private set; }

        public Matrix Transform { get; private set; }

        public void SetTransform(Matrix transform)
        {
            Transform = transform;
        }
    }

    public abstract class OrientationEventListener : Java.Lang.Object
    {
        protected OrientationEventListener(Context context)
        {
        }

        protected OrientationEventListener(Context context, Android.Hardware.SensorDelay rate)
        {
        }

        protected OrientationEventListener(IntPtr javaReference, JniHandleOwnership transfer)
        {
        }

        public bool IsEnabled { get; private set; }

        /// <summary>
        /// Always false here, so callers see no orientation sensor; on Android it is true when an
        /// accelerometer exists, and Enable then starts OnOrientationChanged calls, which this stub
        /// never makes.
        /// </summary>
        public bool CanDetectOrientation() => false;

        public void Enable()
        {
            IsEnabled = true;
        }

        public void Disable()
        {
            IsEnabled = false;
        }

        public abstract void OnOrientationChanged(int orientation);
    }
}

namespace Android.Graphics
{
    public enum ImageFormatType
    {
        Unknown = 0,
        Jpeg = 256,
        Yuv420888 = 35
    }
}

namespace Android.Hardware.Camera2
{
    using Android.Hardware.Camera2.Params;

    public enum CameraTemplate
    {
        Preview = 1,
        StillCapture = 2,
        Record = 3
    }

    public enum ControlMode
    {
        Off = 0,
        Auto = 1,
        UseSceneMode = 2
    }

    public enum CameraError
    {
        CameraInUse = 1,
        MaxCamerasInUse = 2,
        CameraDisabled = 3,
        CameraDevice = 4,
        CameraService = 5
    }

    public class CameraAccessException : Java.Lang.Exception
    {
        public CameraAccessException(string message)
            : base(message)
        {
        }
    }

    public sealed class Key : Java.Lang.Object
    {
        internal Key(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }

    public class CameraCharacteristics : Java.Lang.Object
    {
        public static readonly Key SensorOrientation = new Key("android.sensor.orientation");
        public static readonly Key ScalerStreamConfigurationMap = new Key("android.scaler.streamConfigurationMap");
        public static readonly Key ScalerAvailableMaxDigitalZoom = new Key("android.scaler.availableMaxDigitalZoom");
        public static readonly Key SensorInfoActiveArraySize = new Key("android.sensor.info.activeArraySize");
        public static readonly Key LensFacing = new Key("android.lens.facing");

        private readonly Dictionary<Key, Java.Lang.Object> _values = new Dictionary<Key, Java.Lang.Object>();

        /// <summary>
        /// LensFacing is never filled in, so Get(LensFacing) gives null here, whereas Android
        /// reports the facing of every camera; only the sensor orientation differs between the two
        /// ids.
        /// </summary>
        internal CameraCharacteristics(int sensorOrientation)
        {
            _values[SensorOrientation] = Java.Lang.Object.Box(sensorOrientation);
            _values[ScalerStreamConfigurationMap] = new StreamConfigurationMap();
            _values[ScalerAvailableMaxDigitalZoom] = Java.Lang.Object.Box(4f);
            _values[SensorInfoActiveArraySize] = new Rect(0, 0, 4000, 3000);
        }

        public Java.Lang.Object Get(Key key)
        {
            return _values.TryGetValue(key, out var value) ? value : null;
        }
    }

    public class CameraManager : Java.Lang.Object
    {
        /// <summary>The image file the cameras see (the device stand-in's photo command sets it); null: they see nothing.</summary>
        public static string Lens { get; set; }

        public string[] GetCameraIdList() => new[] { "0", "1" };

        public CameraCharacteristics GetCameraCharacteristics(string cameraId)
        {
            if (cameraId != "0" && cameraId != "1")
            {
                throw new Java.Lang.IllegalArgumentException("No camera " + cameraId);
            }
            return new CameraCharacteristics(cameraId == "0" ? 90 : 270);
        }

        /// <summary>Opens the camera: the callback hears OnOpened on the handler (or the main looper).</summary>
        public void OpenCamera(string cameraId, CameraDevice.StateCallback callback, Handler handler)
        {
            // Any id opens here, even one that GetCameraIdList does not list, and no permission is
            // checked; Android throws IllegalArgumentException for an unknown id and
            // SecurityException without camera permission.
            var device = new CameraDevice(cameraId);
            Post(handler, () => callback.OnOpened(device));
        }

        internal static void Post(Handler handler, Action action)
        {
            if (handler != null)
            {
                handler.Post(action);
            }
            else if (Looper.MainLooper != null)
            {
                Looper.MainLooper.Post(action);
            }
            else
            {
                action();
            }
        }
    }

    public class CameraDevice : Java.Lang.Object
    {
        internal CameraDevice(string id)
        {
            Id = id;
        }

        public string Id { get; }

        public bool IsClosed { get; private set; }

        public abstract class StateCallback : Java.Lang.Object
        {
            public abstract void OnOpened(CameraDevice camera);

            public abstract void OnDisconnected(CameraDevice camera);

            public abstract void OnError(CameraDevice camera, CameraError error);

            public virtual void OnClosed(CameraDevice camera)
            {
            }
        }

        public CaptureRequest.Builder CreateCaptureRequest(CameraTemplate templateType)
        {
            // The template is ignored and the builder starts empty, whereas Android fills it with
            // the template's default settings.
            return new CaptureRequest.Builder();
        }

        public void CreateCaptureSession(IList<Surface> outputs, CameraCaptureSession.StateCallback callback, Handler handler)
        {
            // The outputs are ignored and configuration always succeeds; Android checks the
            // surfaces and can report OnConfigureFailed.
            var session = new CameraCaptureSession(this);
            CameraManager.Post(handler, () => callback.OnConfigured(session));
        }

        public void Close()
        {
            // Only the flag is set; Android also calls the device StateCallback's OnClosed, which
            // is never called here.
            IsClosed = true;
        }
    }

    public class CaptureRequest : Java.Lang.Object
    {
        public static readonly Key ControlMode = new Key("android.control.mode");
        public static readonly Key ScalerCropRegion = new Key("android.scaler.cropRegion");

        internal CaptureRequest(Dictionary<Key, object> values, List<Surface> targets)
        {
            Values = values;
            Targets = targets;
        }

        internal Dictionary<Key, object> Values { get; }

        internal List<Surface> Targets { get; }

        public class Builder : Java.Lang.Object
        {
            private readonly Dictionary<Key, object> _values = new Dictionary<Key, object>();
            private readonly List<Surface> _targets = new List<Surface>();

            public void Set(Key key, Java.Lang.Object value)
            {
                _values[key] = value;
            }

            public void Set(Key key, int value)
            {
                _values[key] = value;
            }

            public void AddTarget(Surface outputTarget)
            {
                _targets.Add(outputTarget);
            }

            public CaptureRequest Build()
            {
                return new CaptureRequest(new Dictionary<Key, object>(_values), new List<Surface>(_targets));
            }
        }
    }

    public class CaptureResult : Java.Lang.Object
    {
    }

    public class TotalCaptureResult : CaptureResult
    {
    }

    public class CameraCaptureSession : Java.Lang.Object
    {
        private readonly CameraDevice _device;

        internal CameraCaptureSession(CameraDevice device)
        {
            _device = device;
        }

        public CaptureRequest RepeatingRequest { get; private set; }

        public abstract class StateCallback : Java.Lang.Object
        {
            public abstract void OnConfigured(CameraCaptureSession session);

            public abstract void OnConfigureFailed(CameraCaptureSession session);
        }

        public abstract class CaptureCallback : Java.Lang.Object
        {
            public virtual void OnCaptureCompleted(CameraCaptureSession session, CaptureRequest request, TotalCaptureResult result)
            {
            }
        }

        /// <summary>A capture completes at once; each image reader it targets gets the JPEG of what the lens sees.</summary>
        public int Capture(CaptureRequest request, CaptureCallback listener, Handler handler)
        {
            if (_device.IsClosed)
            {
                throw new CameraAccessException("CAMERA_CLOSED");
            }
            var lens = CameraManager.Lens;
            if (lens != null && System.IO.File.Exists(lens))
            {
                var picture = System.IO.File.ReadAllBytes(lens);
                foreach (var target in request.Targets)
                {
                    target.Reader?.Deliver(picture);
                }
            }
            CameraManager.Post(handler, () => listener?.OnCaptureCompleted(this, request, new TotalCaptureResult()));
            // This is always 1, whereas Android returns a unique sequence id for each call.
            return 1;
        }

        public int SetRepeatingRequest(CaptureRequest request, CaptureCallback listener, Handler handler)
        {
            if (_device.IsClosed)
            {
                throw new CameraAccessException("CAMERA_CLOSED");
            }
            // The request is only stored: no frames reach its targets and no callback fires,
            // whereas Android streams frames to the targets until stopped.
            RepeatingRequest = request;
            return 1;
        }

        /// <summary>
        /// Empty here, so the repeating request stays set; Android stops it and reports the session
        /// closed.
        /// </summary>
        public void Close()
        {
        }
    }
}

namespace Android.Hardware.Camera2.Params
{
    public class StreamConfigurationMap : Java.Lang.Object
    {
        private static readonly Size[] _sizes = { new Size(1920, 1080), new Size(1280, 720), new Size(640, 480) };

        /// <summary>
        /// Every format and class gets the same three sizes here, whereas on Android the list
        /// depends on the format and the camera.
        /// </summary>
        public Size[] GetOutputSizes(Java.Lang.Class klass) => (Size[])_sizes.Clone();

        public Size[] GetOutputSizes(int format) => (Size[])_sizes.Clone();
    }
}
