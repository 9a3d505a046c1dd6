// Stand-in for Android.Content (Mono.Android): contexts and intents; a context's files live in the device stand-in's folder.
using System;
using System.IO;
using Android.Content.Res;

namespace Android.Content
{
    public abstract class Context
    {
        /// <summary>The folder that plays the phone's storage; the device stand-in sets it.</summary>
        public static string DataFolder { get; set; } = Path.Combine(Path.GetTempPath(), "zennovex-device");

        public Java.IO.File FilesDir => Folder("files");

        public Java.IO.File CacheDir => Folder("cache");

        public virtual Resources Resources { get; } = new Resources();

        public virtual void StartActivity(Type type)
        {
        }

        public virtual void StartActivity(Intent intent)
        {
        }

        private static Java.IO.File Folder(string name)
        {
            var path = Path.Combine(DataFolder, name);
            Directory.CreateDirectory(path);
            return new Java.IO.File(path);
        }
    }

    public class ContextWrapper : Context
    {
    }

    public class Intent
    {
        public Intent()
        {
        }

        public Intent(Context packageContext, Type type)
        {
            Component = type;
        }

        public Type Component { get; }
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

    public class Configuration
    {
        public Orientation Orientation { get; set; } = Orientation.Portrait;
    }

    public class Resources
    {
        public Configuration Configuration { get; } = new Configuration();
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
        KeyboardHidden = 32
    }

    public enum ScreenOrientation
    {
        Unspecified = -1,
        Landscape = 0,
        Portrait = 1
    }

    public enum LaunchMode
    {
        Multiple = 0,
        SingleTop = 1,
        SingleTask = 2,
        SingleInstance = 3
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
}
