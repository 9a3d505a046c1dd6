// Stand-in for the Microsoft.AppCenter packages: telemetry calls kept in memory, nothing sent.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Microsoft.AppCenter
{
    public static class AppCenter
    {
        public static bool Configured { get; private set; }

        public static string AppSecret { get; private set; }

        public static string UserId { get; private set; }

        public static IList<Type> Services { get; } = new List<Type>();

        /// <summary>
        /// This only records the secret and the services; nothing starts or sends, unlike App
        /// Center, which starts the listed services for that secret.
        /// </summary>
        public static void Start(string appSecret, params Type[] services)
        {
            AppSecret = appSecret;
            Configured = true;
            Services.Clear();
            foreach (var service in services)
            {
                Services.Add(service);
            }
        }

        public static void SetUserId(string userId)
        {
            UserId = userId;
        }
    }
}

namespace Microsoft.AppCenter.Analytics
{
    public static class Analytics
    {
        private static bool _enabled = true;

        /// <summary>The events tracked so far, name and properties.</summary>
        public static IList<KeyValuePair<string, IDictionary<string, string>>> Events { get; } = new List<KeyValuePair<string, IDictionary<string, string>>>();

        public static Task SetEnabledAsync(bool enabled)
        {
            _enabled = enabled;
            return Task.CompletedTask;
        }

        public static Task<bool> IsEnabledAsync()
        {
            return Task.FromResult(_enabled);
        }

        public static void TrackEvent(string name, IDictionary<string, string> properties = null)
        {
            if (_enabled)
            {
                lock (Events)
                {
                    Events.Add(new KeyValuePair<string, IDictionary<string, string>>(name, properties));
                }
            }
        }
    }
}

namespace Microsoft.AppCenter.Crashes
{
    public class ErrorAttachmentLog
    {
        public string FileName { get; private set; }

        public string ContentType { get; private set; }

        public byte[] Data { get; private set; }

        public static ErrorAttachmentLog AttachmentWithBinary(byte[] data, string filename, string contentType)
        {
            return new ErrorAttachmentLog { Data = data, FileName = filename, ContentType = contentType };
        }
    }

    public static class Crashes
    {
        private static bool _enabled = true;

        /// <summary>The errors tracked so far.</summary>
        public static IList<Exception> Errors { get; } = new List<Exception>();

        public static Task SetEnabledAsync(bool enabled)
        {
            _enabled = enabled;
            return Task.CompletedTask;
        }

        public static Task<bool> IsEnabledAsync()
        {
            return Task.FromResult(_enabled);
        }

        /// <summary>
        /// The properties and attachments are dropped and only the exception is kept, in memory,
        /// while App Center reports all three.
        /// </summary>
        public static void TrackError(Exception exception, IDictionary<string, string> properties = null, params ErrorAttachmentLog[] attachments)
        {
            if (_enabled)
            {
                lock (Errors)
                {
                    Errors.Add(exception);
                }
            }
        }
    }
}
