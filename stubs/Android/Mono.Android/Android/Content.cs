// Stand-in for Android.Content, Android.Content.Res and Android.Content.PM (Mono.Android): contexts and intents; a
// context's files and assets live in the device stand-in's folder; system services are plain objects.
using System;
using System.Collections.Generic;
using System.IO;
using Android.Content.Res;

namespace Android.Content
{
    public enum FileCreationMode
    {
        Private = 0,
        Append = 32768
    }

    public abstract class Context : Java.Lang.Object
    {
        public const string InputMethodService = "input_method";
        public const string NotificationService = "notification";
        public const string RestrictionsService = "restrictions";
        public const string PrintService = "print";
        public const string CameraService = "camera";
        public const string WindowService = "window";
        public const string AccessibilityService = "accessibility";
        public const string ConnectivityService = "connectivity";
        public const string AudioService = "audio";
        public const string ClipboardService = "clipboard";

        private static readonly Dictionary<string, Java.Lang.Object> _services = new Dictionary<string, Java.Lang.Object>();

        /// <summary>The folder that plays the phone's storage; the device stand-in sets it.</summary>
        public static string DataFolder { get; set; } = Path.Combine(Path.GetTempPath(), "zennovex-device");

        public Java.IO.File FilesDir => Folder("files");

        public Java.IO.File CacheDir => Folder("cache");

        public virtual Resources Resources { get; } = new Resources();

        public virtual AssetManager Assets { get; } = new AssetManager();

        public virtual Resources.Theme Theme => new Resources.Theme();

        public virtual string PackageName => "com.zennovex.droid";

        public virtual Context ApplicationContext => Android.App.Application.Context ?? this;

        public ContentResolver ContentResolver { get; } = new ContentResolver();

        public virtual void StartActivity(Type type)
        {
        }

        /// <summary>
        /// Empty here, unlike Android: the intent is never resolved or delivered, so no screen
        /// opens and no ActivityNotFoundException is raised.
        /// </summary>
        public virtual void StartActivity(Intent intent)
        {
        }

        /// <summary>The system services, one object each per name, shared by every context.</summary>
        public virtual Java.Lang.Object GetSystemService(string name)
        {
            lock (_services)
            {
                if (!_services.TryGetValue(name, out var service))
                {
                    service = CreateService(name);
                    if (service != null)
                    {
                        _services[name] = service;
                    }
                }
                return service;
            }
        }

        public Java.IO.File GetDir(string name, FileCreationMode mode)
        {
            return Folder("app_" + name);
        }

        public Java.IO.File GetExternalFilesDir(string type)
        {
            return Folder(Path.Combine("external-files", type ?? string.Empty));
        }

        public string GetString(int resId)
        {
            return Resources.GetString(resId);
        }

        private static Java.Lang.Object CreateService(string name)
        {
            switch (name)
            {
                case InputMethodService:
                    return new Android.Views.InputMethods.InputMethodManager();
                case NotificationService:
                    return new Android.App.NotificationManager();
                case RestrictionsService:
                    return new RestrictionsManager();
                case PrintService:
                    return new Android.Print.PrintManager();
                case AccessibilityService:
                    return new Android.Views.Accessibility.AccessibilityManager();
                case CameraService:
                    return new Android.Hardware.Camera2.CameraManager();
                // Window, connectivity, audio and clipboard names land here and give null, while
                // Android returns a manager for each of them.
                default:
                    return null;
            }
        }

        private static Java.IO.File Folder(string name)
        {
            var path = Path.Combine(DataFolder, name);
            Directory.CreateDirectory(path);
            return new Java.IO.File(path);
        }
    }

    /// <summary>Opens what a URI names: a file: URI opens that file of the device.</summary>
    public class ContentResolver : Java.Lang.Object
    {
        public Stream OpenInputStream(Android.Net.Uri uri)
        {
            // Only file: URIs open in this stub. A content: URI throws FileNotFoundException,
            // whereas Android asks the matching content provider.
            if (uri.Scheme != "file" || !System.IO.File.Exists(uri.Path))
            {
                throw new Java.IO.FileNotFoundException(uri.ToString());
            }
            return System.IO.File.OpenRead(uri.Path);
        }
    }

    /// <summary>The items an answering app hands back (several picked pictures).</summary>
    public class ClipData : Java.Lang.Object
    {
        private readonly List<Item> _items = new List<Item>();

        /// <summary>
        /// The label and MIME types are dropped here, while Android keeps them in the clip's
        /// description.
        /// </summary>
        public ClipData(string label, string[] mimeTypes, Item item)
        {
            _items.Add(item);
        }

        public int ItemCount => _items.Count;

        public void AddItem(Item item)
        {
            _items.Add(item);
        }

        public Item GetItemAt(int index)
        {
            return _items[index];
        }

        public class Item : Java.Lang.Object
        {
            public Item(Android.Net.Uri uri)
            {
                Uri = uri;
            }

            public Android.Net.Uri Uri { get; }
        }
    }

    public class ContextWrapper : Context
    {
        private readonly Context _base;

        public ContextWrapper()
        {
        }

        /// <summary>
        /// The base context is only stored and no call is forwarded to it, while Android's
        /// ContextWrapper hands each call to its base.
        /// </summary>
        public ContextWrapper(Context baseContext)
        {
            _base = baseContext;
        }

        public Context BaseContext => _base;
    }

    /// <summary>Managed-configuration values: what the device stand-in (or a test) puts in ApplicationRestrictions.</summary>
    public class RestrictionsManager : Java.Lang.Object
    {
        public Android.OS.Bundle ApplicationRestrictions { get; } = new Android.OS.Bundle();

        /// <summary>
        /// Always an empty list in this stub, whereas Android reads the restrictions the package
        /// declares in its manifest.
        /// </summary>
        public IList<RestrictionEntry> GetManifestRestrictions(string packageName)
        {
            return new List<RestrictionEntry>();
        }
    }

    public class RestrictionEntry : Java.Lang.Object
    {
        public string Key { get; set; }
    }

    public class ActivityNotFoundException : Java.Lang.RuntimeException
    {
        public ActivityNotFoundException(string message)
            : base(message)
        {
        }
    }

    [Flags]
    public enum ActivityFlags
    {
        GrantReadUriPermission = 1,
        GrantWriteUriPermission = 2,
        NoHistory = 1073741824,
        SingleTop = 536870912,
        NewTask = 268435456,
        ClearTop = 67108864,
        ClearTask = 32768
    }

    public class Intent : Java.Lang.Object
    {
        public const string ActionView = "android.intent.action.VIEW";
        public const string ActionSend = "android.intent.action.SEND";
        public const string ActionMain = "android.intent.action.MAIN";
        public const string ActionChooser = "android.intent.action.CHOOSER";
        public const string CategoryLauncher = "android.intent.category.LAUNCHER";
        public const string ExtraText = "android.intent.extra.TEXT";
        public const string ExtraSubject = "android.intent.extra.SUBJECT";
        public const string ExtraStream = "android.intent.extra.STREAM";
        public const string ExtraIntent = "android.intent.extra.INTENT";
        public const string ExtraTitle = "android.intent.extra.TITLE";
        public const string ActionGetContent = "android.intent.action.GET_CONTENT";
        public const string ExtraAllowMultiple = "android.intent.extra.ALLOW_MULTIPLE";

        private readonly List<string> _categories = new List<string>();

        public Intent()
        {
        }

        public Intent(string action)
        {
            Action = action;
        }

        public Intent(string action, Android.Net.Uri uri)
        {
            Action = action;
            Data = uri;
        }

        /// <summary>
        /// The context is ignored, so the intent carries no package name, unlike Android, which
        /// takes the package from it.
        /// </summary>
        public Intent(Context packageContext, Type type)
        {
            Component = type;
        }

        public Type Component { get; }

        public string Action { get; private set; }

        public string Type { get; private set; }

        public Android.Net.Uri Data { get; private set; }

        public ClipData ClipData { get; set; }

        public ActivityFlags Flags { get; private set; }

        public IReadOnlyList<string> Categories => _categories;

        public Android.OS.Bundle Extras { get; } = new Android.OS.Bundle();

        public static Intent CreateChooser(Intent target, string title)
        {
            var chooser = new Intent(ActionChooser);
            chooser.Extras[ExtraIntent] = target;
            chooser.Extras[ExtraTitle] = title;
            return chooser;
        }

        public Intent SetAction(string action)
        {
            Action = action;
            return this;
        }

        public Intent AddCategory(string category)
        {
            _categories.Add(category);
            return this;
        }

        public Intent SetType(string type)
        {
            Type = type;
            return this;
        }

        public Intent SetDataAndType(Android.Net.Uri data, string type)
        {
            Data = data;
            Type = type;
            return this;
        }

        public Intent SetFlags(ActivityFlags flags)
        {
            Flags = flags;
            return this;
        }

        public Intent AddFlags(ActivityFlags flags)
        {
            Flags |= flags;
            return this;
        }

        public Intent PutExtra(string name, string value)
        {
            Extras[name] = value;
            return this;
        }

        public Intent PutExtra(string name, int value)
        {
            Extras[name] = value;
            return this;
        }

        public Intent PutExtra(string name, bool value)
        {
            Extras[name] = value;
            return this;
        }

        public Intent PutExtra(string name, Java.Lang.Object value)
        {
            Extras[name] = value;
            return this;
        }

        public string GetStringExtra(string name)
        {
            return Extras.GetString(name);
        }
    }
}

namespace Android.Content.Res
{
    public enum Orientation
    {
        Undefined = 0,
        Portrait = 1,
        Landscape = 2,
        Square = 3
    }

    public class Configuration : Java.Lang.Object
    {
        public Orientation Orientation { get; set; } = Orientation.Portrait;

        public int ScreenWidthDp { get; set; } = 360;

        public int ScreenHeightDp { get; set; } = 640;
    }

    /// <summary>The app's resources: the screen metrics of the stand-in phone and the ids of Resource.designer.</summary>
    public class Resources : Java.Lang.Object
    {
        private static readonly Dictionary<int, string> _strings = new Dictionary<int, string>();
        private static readonly Dictionary<int, bool> _booleans = new Dictionary<int, bool>();

        public Configuration Configuration { get; } = new Configuration();

        public Android.Util.DisplayMetrics DisplayMetrics { get; } = new Android.Util.DisplayMetrics();

        /// <summary>The values of the app's res/values (strings.xml, bools.xml), which the stand-in has no packager to compile.</summary>
        public static void SetString(int id, string value) => _strings[id] = value;

        public static void SetBoolean(int id, bool value) => _booleans[id] = value;

        /// <summary>No system resource is named here, so every look-up answers 0, as Android does for a missing name.</summary>
        public int GetIdentifier(string name, string defType, string defPackage)
        {
            return 0;
        }

        public int GetDimensionPixelSize(int id)
        {
            // Every id gives 0 here. Android returns the dimension in pixels and throws
            // NotFoundException for an unknown id.
            return 0;
        }

        public bool GetBoolean(int id)
        {
            // An id that was never set gives false here, unlike Android, which throws
            // NotFoundException for a missing boolean resource.
            return _booleans.TryGetValue(id, out var value) && value;
        }

        public string GetString(int id)
        {
            if (_strings.TryGetValue(id, out var value))
            {
                return value;
            }
            throw new NotFoundException("String resource ID #0x" + id.ToString("x"));
        }

        public class Theme : Java.Lang.Object
        {
            public TypedArray ObtainStyledAttributes(int[] attrs)
            {
                return new TypedArray();
            }
        }

        public class NotFoundException : Java.Lang.RuntimeException
        {
            public NotFoundException(string message)
                : base(message)
            {
            }
        }
    }

    /// <summary>The app's assets: files under the device stand-in's "assets" folder.</summary>
    public class AssetManager : Java.Lang.Object
    {
        public static string Folder => Path.Combine(Android.Content.Context.DataFolder, "assets");

        public bool Exists(string fileName)
        {
            return System.IO.File.Exists(Path.Combine(Folder, fileName));
        }

        public Stream Open(string fileName)
        {
            var path = Path.Combine(Folder, fileName);
            if (!System.IO.File.Exists(path))
            {
                throw new Java.IO.FileNotFoundException(fileName);
            }
            return System.IO.File.OpenRead(path);
        }
    }

    public class TypedArray : Java.Lang.Object
    {
        public void Recycle()
        {
        }
    }

    public class ColorStateList : Java.Lang.Object
    {
        public ColorStateList(int[][] states, int[] colors)
        {
            States = states;
            Colors = colors;
        }

        public int[][] States { get; }

        public int[] Colors { get; }

        public int DefaultColor => Colors.Length > 0 ? Colors[Colors.Length - 1] : 0;

        public static ColorStateList ValueOf(Android.Graphics.Color color)
        {
            return new ColorStateList(new[] { new int[0] }, new[] { color.ToArgb() });
        }
    }
}

namespace Android.Content.PM
{
    [Flags]
    public enum ConfigChanges
    {
        Orientation = 128,
        ScreenSize = 1024,
        UiMode = 512,
        ScreenLayout = 256,
        SmallestScreenSize = 2048,
        Keyboard = 16,
        KeyboardHidden = 32,
        Locale = 4,
        LayoutDirection = 8192
    }

    public enum ScreenOrientation
    {
        Unspecified = -1,
        Landscape = 0,
        Portrait = 1,
        Sensor = 4,
        FullSensor = 10
    }

    public enum LaunchMode
    {
        Multiple = 0,
        SingleTop = 1,
        SingleTask = 2,
        SingleInstance = 3
    }

    public enum Permission
    {
        Granted = 0,
        Denied = -1
    }
}

namespace Android.Runtime
{
    public enum JniHandleOwnership
    {
        DoNotTransfer = 0,
        TransferLocalRef = 1,
        TransferGlobalRef = 2
    }

    public static class ResourceIdManager
    {
        public static void UpdateIdValues()
        {
        }
    }
}

namespace Java.IO
{
    public class FileNotFoundException : IOException
    {
        public FileNotFoundException(string message)
            : base(message)
        {
        }
    }
}
