// Stand-in for Android.Util, Android.Net, Android.Resource (Mono.Android): the log writes to the console; a URI is a
// parsed string; the screen metrics are those of the stand-in phone (1080x1920 at density 3).
using System;
using Android.Runtime;

namespace Android.Util
{
    public interface IAttributeSet : IJavaObject
    {
    }

    public enum ComplexUnitType
    {
        Px = 0,
        Dip = 1,
        Sp = 2,
        Pt = 3
    }

    public class DisplayMetrics : Java.Lang.Object
    {
        public int WidthPixels { get; set; } = 1080;

        public int HeightPixels { get; set; } = 1920;

        public float Density { get; set; } = 3;

        public float ScaledDensity { get; set; } = 3;

        public int DensityDpi { get; set; } = 480;

        public float Xdpi { get; set; } = 480;

        public float Ydpi { get; set; } = 480;
    }

    public static class TypedValue
    {
        public static float ApplyDimension(ComplexUnitType unit, float value, DisplayMetrics metrics)
        {
            switch (unit)
            {
                case ComplexUnitType.Dip:
                    return value * metrics.Density;
                case ComplexUnitType.Sp:
                    return value * metrics.ScaledDensity;
                case ComplexUnitType.Pt:
                    return value * metrics.Xdpi / 72;
                default:
                    return value;
            }
        }
    }

    public class Size : Java.Lang.Object
    {
        public Size(int width, int height)
        {
            Width = width;
            Height = height;
        }

        public int Width { get; }

        public int Height { get; }
    }

    public static class Log
    {
        public static int Debug(string tag, string msg) => Write("D", tag, msg);

        public static int Info(string tag, string msg) => Write("I", tag, msg);

        public static int Warn(string tag, string msg) => Write("W", tag, msg);

        public static int Error(string tag, string msg) => Write("E", tag, msg);

        public static int Error(string tag, string msg, Exception tr) => Write("E", tag, msg + Environment.NewLine + tr);

        public static int Error(string tag, Java.Lang.Throwable tr, string msg) => Write("E", tag, msg + Environment.NewLine + tr);

        public static int Error(string tag, string format, params object[] args) => Write("E", tag, string.Format(format, args));

        public static int Debug(string tag, string format, params object[] args) => Write("D", tag, string.Format(format, args));

        private static int Write(string level, string tag, string msg)
        {
            Console.Error.WriteLine($"{level}/{tag}: {msg}");
            return msg?.Length ?? 0;
        }
    }
}

namespace Android.Net
{
    public class Uri : Java.Lang.Object
    {
        private readonly string _value;

        private Uri(string value)
        {
            _value = value;
        }

        public static Uri Parse(string uriString)
        {
            return new Uri(uriString);
        }

        public static Uri FromFile(Java.IO.File file)
        {
            return new Uri("file://" + file.AbsolutePath);
        }

        public string Scheme => _value.Contains(":") ? _value.Substring(0, _value.IndexOf(':')) : null;

        /// <summary>
        /// A string that is not an absolute URI is returned whole, query and fragment included,
        /// whereas Android's parsed URI gives only its path part.
        /// </summary>
        public string Path => System.Uri.TryCreate(_value, UriKind.Absolute, out var uri) ? uri.AbsolutePath : _value;

        public override string ToString()
        {
            return _value;
        }
    }
}

namespace Android.Net.Http
{
    public class SslError : Java.Lang.Object
    {
        public string Url { get; set; }
    }
}

namespace Android
{
    /// <summary>The ids of the platform's own resources (android.R).</summary>
    public static class Resource
    {
        public static class Id
        {
            public const int Content = 16908290;
            public const int Home = 16908332;
        }

        public static class Attribute
        {
            public const int StateFocused = 16842908;
            public const int StatePressed = 16842919;
            public const int StateSelected = 16842913;
            public const int StateEnabled = 16842910;
            public const int StateChecked = 16842912;
        }

        public static class Style
        {
            public const int ThemeTranslucentNoTitleBar = 16973839;
        }
    }
}

namespace Android.Runtime
{
    /// <summary>JNI access: the stand-in has no Java objects, so fields found here are never there and setting one does nothing.</summary>
    public static class JNIEnv
    {
        public static IntPtr FindClass(Type type) => IntPtr.Zero;

        public static IntPtr GetFieldID(IntPtr jclass, string name, string sig) => IntPtr.Zero;

        public static void SetField(IntPtr jobject, IntPtr jfieldID, int val)
        {
        }
    }
}
