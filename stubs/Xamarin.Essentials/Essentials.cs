// Stand-in for the Xamarin.Essentials package on Android: the phone's side of the calls the app makes
// (network access, display, app and device info, main thread, media picker, launcher), answered by the
// device stand-in through its folder and its main looper.
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.OS;
using AndroidContext = Android.Content.Context;

namespace Xamarin.Essentials
{
    public static class Platform
    {
        internal static Activity Activity { get; private set; }

        public static void Init(Activity activity, Bundle bundle)
        {
            Activity = activity;
        }
    }

    public enum NetworkAccess
    {
        Unknown = 0,
        None = 1,
        Local = 2,
        ConstrainedInternet = 3,
        Internet = 4
    }

    public class ConnectivityChangedEventArgs : EventArgs
    {
        public ConnectivityChangedEventArgs(NetworkAccess access)
        {
            NetworkAccess = access;
        }

        public NetworkAccess NetworkAccess { get; }
    }

    /// <summary>
    /// The device folder's file "network" holds the access (Internet when absent); a change is reported
    /// when it is read, and, once the app listens, within a second on the main thread, as Android's
    /// connectivity broadcast does.
    /// </summary>
    public static class Connectivity
    {
        private static NetworkAccess? _last;
        private static System.Threading.Timer _watch;
        private static EventHandler<ConnectivityChangedEventArgs> _changed;

        public static event EventHandler<ConnectivityChangedEventArgs> ConnectivityChanged
        {
            add
            {
                _changed += value;
                _watch ??= new System.Threading.Timer(_ => Looper.MainLooper?.Post(() => _ = NetworkAccess), null, 1000, 1000);
            }
            remove => _changed -= value;
        }

        public static NetworkAccess NetworkAccess
        {
            get
            {
                var path = Path.Combine(AndroidContext.DataFolder, "network");
                var access = File.Exists(path) && Enum.TryParse<NetworkAccess>(File.ReadAllText(path).Trim(), true, out var read)
                    ? read
                    : NetworkAccess.Internet;
                if (_last.HasValue && _last != access)
                {
                    _last = access;
                    _changed?.Invoke(null, new ConnectivityChangedEventArgs(access));
                }
                _last = access;
                return access;
            }
        }
    }

    public enum DisplayOrientation
    {
        Unknown = 0,
        Portrait = 1,
        Landscape = 2
    }

    public enum DisplayRotation
    {
        Unknown = 0,
        Rotation0 = 1,
        Rotation90 = 2,
        Rotation180 = 3,
        Rotation270 = 4
    }

    public readonly struct DisplayInfo
    {
        public DisplayInfo(double width, double height, double density, DisplayOrientation orientation, DisplayRotation rotation)
        {
            Width = width;
            Height = height;
            Density = density;
            Orientation = orientation;
            Rotation = rotation;
        }

        public double Width { get; }

        public double Height { get; }

        public double Density { get; }

        public DisplayOrientation Orientation { get; }

        public DisplayRotation Rotation { get; }
    }

    public class DisplayInfoChangedEventArgs : EventArgs
    {
        public DisplayInfoChangedEventArgs(DisplayInfo displayInfo)
        {
            DisplayInfo = displayInfo;
        }

        public DisplayInfo DisplayInfo { get; }
    }

    public static class DeviceDisplay
    {
        public static event EventHandler<DisplayInfoChangedEventArgs> MainDisplayInfoChanged;

        /// <summary>
        /// This stub gives a fixed 1080 by 1920 portrait display at density 3 and never raises
        /// MainDisplayInfoChanged, whereas Xamarin.Essentials reads the phone's real display and
        /// raises the event when it changes.
        /// </summary>
        public static DisplayInfo MainDisplayInfo { get; } = new DisplayInfo(1080, 1920, 3, DisplayOrientation.Portrait, DisplayRotation.Rotation0);
    }

    public readonly struct DeviceIdiom : IEquatable<DeviceIdiom>
    {
        private readonly string _idiom;

        private DeviceIdiom(string idiom)
        {
            _idiom = idiom;
        }

        public static DeviceIdiom Phone { get; } = new DeviceIdiom("Phone");

        public static DeviceIdiom Tablet { get; } = new DeviceIdiom("Tablet");

        public static DeviceIdiom Unknown { get; } = new DeviceIdiom("Unknown");

        public bool Equals(DeviceIdiom other) => _idiom == other._idiom;

        public override bool Equals(object obj) => obj is DeviceIdiom other && Equals(other);

        public override int GetHashCode() => _idiom?.GetHashCode() ?? 0;

        public override string ToString() => _idiom ?? string.Empty;

        public static bool operator ==(DeviceIdiom left, DeviceIdiom right) => left.Equals(right);

        public static bool operator !=(DeviceIdiom left, DeviceIdiom right) => !left.Equals(right);
    }

    public readonly struct DevicePlatform : IEquatable<DevicePlatform>
    {
        private readonly string _platform;

        private DevicePlatform(string platform)
        {
            _platform = platform;
        }

        public static DevicePlatform Android { get; } = new DevicePlatform("Android");

        public static DevicePlatform iOS { get; } = new DevicePlatform("iOS");

        public bool Equals(DevicePlatform other) => _platform == other._platform;

        public override bool Equals(object obj) => obj is DevicePlatform other && Equals(other);

        public override int GetHashCode() => _platform?.GetHashCode() ?? 0;

        public override string ToString() => _platform ?? string.Empty;

        public static bool operator ==(DevicePlatform left, DevicePlatform right) => left.Equals(right);

        public static bool operator !=(DevicePlatform left, DevicePlatform right) => !left.Equals(right);
    }

    public static class DeviceInfo
    {
        /// <summary>
        /// Here Model is always "headless", and Manufacturer and VersionString come from the host
        /// machine and its OS; Xamarin.Essentials reports the Android device's model, maker and
        /// Android version.
        /// </summary>
        public static DeviceIdiom Idiom => DeviceIdiom.Phone;

        public static DevicePlatform Platform => DevicePlatform.Android;

        public static string VersionString => System.Environment.OSVersion.Version.ToString();

        public static string Model => "headless";

        public static string Manufacturer => System.Environment.MachineName;
    }

    /// <summary>The app's package: the assembly of the activity that Platform.Init was given.</summary>
    public static class AppInfo
    {
        public static string PackageName => Platform.Activity?.GetType().Assembly.GetName().Name ?? string.Empty;

        public static string VersionString => Platform.Activity?.GetType().Assembly.GetName().Version?.ToString(3) ?? "1.0.0";
    }

    public static class MainThread
    {
        /// <summary>
        /// Here any thread that has a looper counts as the main thread, and every thread does when
        /// there is no main looper; Xamarin.Essentials counts only the thread of the main looper.
        /// </summary>
        public static bool IsMainThread => Looper.MainLooper == null || Looper.MyLooper() != null;

        public static void BeginInvokeOnMainThread(Action action)
        {
            if (IsMainThread)
            {
                action();
                return;
            }
            Looper.MainLooper.Post(action);
        }

        public static Task InvokeOnMainThreadAsync(Action action)
        {
            var done = new TaskCompletionSource<bool>();
            BeginInvokeOnMainThread(() =>
            {
                try
                {
                    action();
                    done.SetResult(true);
                }
                catch (Exception ex)
                {
                    done.SetException(ex);
                }
            });
            return done.Task;
        }
    }

    public class FileBase
    {
        public FileBase(string fullPath)
        {
            FullPath = fullPath;
            FileName = Path.GetFileName(fullPath);
        }

        public string FullPath { get; }

        public string FileName { get; }

        /// <summary>
        /// ContentType stays null unless it is set in this stub, whereas Xamarin.Essentials works
        /// it out from the file's extension when it is not set.
        /// </summary>
        public string ContentType { get; set; }

        public Task<Stream> OpenReadAsync()
        {
            return Task.FromResult<Stream>(File.OpenRead(FullPath));
        }
    }

    public class FileResult : FileBase
    {
        public FileResult(string fullPath)
            : base(fullPath)
        {
        }
    }

    public class MediaPickerOptions
    {
        public string Title { get; set; }
    }

    /// <summary>The photo picked is the newest file in the device folder's "pictures"; none there is a cancelled pick.</summary>
    public static class MediaPicker
    {
        public static Task<FileResult> PickPhotoAsync(MediaPickerOptions options = null)
        {
            var folder = Path.Combine(AndroidContext.DataFolder, "pictures");
            var newest = Directory.Exists(folder)
                ? new DirectoryInfo(folder).GetFiles().OrderByDescending(f => f.LastWriteTimeUtc).FirstOrDefault()
                : null;
            return Task.FromResult(newest == null ? null : new FileResult(newest.FullName));
        }
    }

    /// <summary>What the app opens is shown on the device's screen and kept in OpenedUris.</summary>
    public static class Launcher
    {
        public static System.Collections.Generic.List<string> OpenedUris { get; } = new System.Collections.Generic.List<string>();

        public static Task OpenAsync(string uri)
        {
            return OpenAsync(new Uri(uri));
        }

        public static Task OpenAsync(Uri uri)
        {
            OpenedUris.Add(uri.ToString());
            Console.WriteLine($"[device] open {uri}");
            return Task.CompletedTask;
        }
    }
}

namespace Xamarin.Essentials
{
    public enum PermissionStatus
    {
        Unknown = 0,
        Denied = 1,
        Disabled = 2,
        Granted = 3,
        Restricted = 4
    }

    /// <summary>The device stand-in grants what the app asks for.</summary>
    public static class Permissions
    {
        public abstract class BasePermission
        {
            public virtual Task<PermissionStatus> CheckStatusAsync() => Task.FromResult(PermissionStatus.Granted);

            public virtual Task<PermissionStatus> RequestAsync() => Task.FromResult(PermissionStatus.Granted);
        }

        public class Camera : BasePermission
        {
        }

        public class Photos : BasePermission
        {
        }

        public class StorageRead : BasePermission
        {
        }

        public class StorageWrite : BasePermission
        {
        }

        public static Task<PermissionStatus> CheckStatusAsync<TPermission>()
            where TPermission : BasePermission, new()
        {
            return new TPermission().CheckStatusAsync();
        }

        public static Task<PermissionStatus> RequestAsync<TPermission>()
            where TPermission : BasePermission, new()
        {
            return new TPermission().RequestAsync();
        }
    }
}
