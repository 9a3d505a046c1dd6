// Stand-in for Java.Lang, Java.Util and Java.Net (Mono.Android): the Java base object, exceptions, threads and the helpers the Droid code calls.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Android.Runtime;

namespace Java.Interop
{
    public interface IJavaPeerable : IDisposable
    {
    }
}

namespace Android.Runtime
{
    public interface IJavaObject : IDisposable
    {
        IntPtr Handle { get; }
    }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class RegisterAttribute : Attribute
    {
        public RegisterAttribute(string name)
        {
            Name = name;
        }

        public RegisterAttribute(string name, string signature, string connector)
        {
            Name = name;
        }

        public string Name { get; }

        public bool DoNotGenerateAcw { get; set; }
    }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class PreserveAttribute : Attribute
    {
        public bool AllMembers { get; set; }

        public bool Conditional { get; set; }
    }

    public static class Extensions
    {
        public static T JavaCast<T>(this IJavaObject instance) where T : class
        {
            return instance as T;
        }
    }
}

namespace Java.Lang
{
    public class Object : IJavaObject, Java.Interop.IJavaPeerable
    {
        public Object()
        {
        }

        public Object(IntPtr handle, JniHandleOwnership transfer)
        {
        }

        /// <summary>
        /// Always zero here, whereas the real property holds the object's JNI reference.
        /// </summary>
        public IntPtr Handle => IntPtr.Zero;

        public Class Class => new Class(GetType());

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
        }

        public static implicit operator Object(string value)
        {
            return new JavaString(value);
        }

        /// <summary>A .NET value as a Java object (Java.Lang.Integer, Float...), unboxed by the explicit casts below.</summary>
        public static Object Box(object value)
        {
            return new Boxed(value);
        }

        public static explicit operator int(Object value)
        {
            return Convert.ToInt32(((Boxed)value).Value);
        }

        public static explicit operator float(Object value)
        {
            return Convert.ToSingle(((Boxed)value).Value);
        }

        public static explicit operator bool(Object value)
        {
            return Convert.ToBoolean(((Boxed)value).Value);
        }

        internal sealed class Boxed : Object
        {
            public Boxed(object value)
            {
                Value = value;
            }

            public object Value { get; }

            public override string ToString()
            {
                return Convert.ToString(Value, CultureInfo.InvariantCulture);
            }
        }
    }

    internal sealed class JavaString : Object
    {
        private readonly string _value;

        public JavaString(string value)
        {
            _value = value;
        }

        public override string ToString()
        {
            return _value;
        }
    }

    public class Class : Object
    {
        private readonly Type _type;

        public Class(Type type)
        {
            _type = type;
        }

        public static Class FromType(Type type)
        {
            return new Class(type);
        }

        /// <summary>Looks a public method up by name, as Java reflection does; a missing one throws.</summary>
        public Reflect.Method GetMethod(string name, params Class[] parameterTypes)
        {
            // Ignores parameterTypes and finds the method by name alone, so an overloaded name
            // throws AmbiguousMatchException, whereas Java matches the parameter types.
            var method = _type.GetMethod(name) ?? throw new NoSuchMethodException(name);
            return new Reflect.Method(method);
        }
    }

    public class Throwable : System.Exception
    {
        public Throwable()
        {
        }

        public Throwable(string message)
            : base(message)
        {
        }
    }

    public class Exception : Throwable
    {
        public Exception()
        {
        }

        public Exception(string message)
            : base(message)
        {
        }
    }

    public class RuntimeException : Exception
    {
        public RuntimeException()
        {
        }

        public RuntimeException(string message)
            : base(message)
        {
        }
    }

    public class IllegalArgumentException : RuntimeException
    {
        public IllegalArgumentException(string message)
            : base(message)
        {
        }
    }

    public class IllegalStateException : RuntimeException
    {
        public IllegalStateException(string message)
            : base(message)
        {
        }
    }

    public class InterruptedException : Exception
    {
        public InterruptedException(string message)
            : base(message)
        {
        }
    }

    public static class Long
    {
        public static int Signum(long i)
        {
            return Math.Sign(i);
        }
    }

    public class NoSuchMethodException : Exception
    {
        public NoSuchMethodException(string message)
            : base(message)
        {
        }
    }

    public interface IRunnable : IJavaObject
    {
        void Run();
    }

    public sealed class Runnable : Object, IRunnable
    {
        private readonly Action _action;

        public Runnable(Action action)
        {
            _action = action;
        }

        public void Run()
        {
            _action();
        }
    }

    public class Thread : Object
    {
        private readonly System.Threading.Thread _thread;

        public Thread(Action action)
        {
            _thread = new System.Threading.Thread(() => action()) { IsBackground = true };
        }

        public Thread(IRunnable runnable)
            : this(runnable.Run)
        {
        }

        public void Start()
        {
            _thread.Start();
        }

        public void Join()
        {
            if (_thread.ThreadState != System.Threading.ThreadState.Unstarted)
            {
                _thread.Join();
            }
        }

        public static void Sleep(long milliseconds)
        {
            System.Threading.Thread.Sleep((int)milliseconds);
        }
    }

    public static class JavaSystem
    {
        public static long CurrentTimeMillis()
        {
            return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        }
    }

    public class Boolean : Object
    {
        public Boolean(bool value)
        {
            Value = value;
        }

        public bool Value { get; }

        public static implicit operator Boolean(bool value)
        {
            return new Boolean(value);
        }
    }
}

namespace Java.Lang.Reflect
{
    public class Method : Object
    {
        private readonly System.Reflection.MethodInfo _method;

        public Method(System.Reflection.MethodInfo method)
        {
            _method = method;
        }

        public Object Invoke(Object target, params Object[] args)
        {
            var result = _method.Invoke(target, args);
            return result as Object ?? Box(result);
        }
    }
}

namespace Java.Util
{
    public class Locale : Java.Lang.Object
    {
        private readonly CultureInfo _culture;

        public Locale(CultureInfo culture)
        {
            _culture = culture;
        }

        /// <summary>The machine's culture, written as Java writes a locale ("pt_BR").</summary>
        public static Locale Default => new Locale(CultureInfo.CurrentCulture);

        public string Language => _culture.TwoLetterISOLanguageName;

        public override string ToString()
        {
            // An empty culture name (the invariant culture) gives "en" here, where Java's root
            // locale prints as an empty string.
            return string.IsNullOrEmpty(_culture.Name) ? "en" : _culture.Name.Replace("-", "_");
        }
    }

    /// <summary>
    /// Has no members, unlike Java's Date, which holds a point in time.
    /// </summary>
    public class Date : Java.Lang.Object
    {
    }
}

namespace Java.Net
{
    public class URI : Java.Lang.Object
    {
        private readonly Uri _uri;

        private URI(Uri uri)
        {
            _uri = uri;
        }

        public static URI Create(string uri)
        {
            // A relative reference that Java accepts throws UriFormatException here, and bad input
            // throws that rather than IllegalArgumentException.
            return new URI(new Uri(uri));
        }

        public string Host => _uri.Host;

        /// <summary>
        /// Keeps percent escapes, where Java's getPath returns the decoded path.
        /// </summary>
        public string Path => _uri.AbsolutePath;

        public string Scheme => _uri.Scheme;

        public override string ToString()
        {
            return _uri.ToString();
        }
    }

    public class URLConnection : Java.Lang.Object
    {
        private static readonly Dictionary<string, string> _types = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            { ".pdf", "application/pdf" },
            { ".jpg", "image/jpeg" },
            { ".jpeg", "image/jpeg" },
            { ".png", "image/png" },
            { ".gif", "image/gif" },
            { ".bmp", "image/bmp" },
            { ".txt", "text/plain" },
            { ".html", "text/html" },
            { ".htm", "text/html" },
            { ".xml", "application/xml" },
            { ".zip", "application/zip" },
            { ".mp4", "video/mp4" },
            { ".mp3", "audio/mpeg" },
            { ".wav", "audio/x-wav" }
        };

        /// <summary>The MIME type of a file name's extension, or null when it is not known (as Java's file-name map does).</summary>
        public static string GuessContentTypeFromName(string fileName)
        {
            // Knows only this short table, so a name that Java's file-name map recognises can
            // still give null here.
            return _types.TryGetValue(Path.GetExtension(fileName ?? string.Empty), out var type) ? type : null;
        }
    }
}
