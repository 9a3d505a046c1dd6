// Stand-in for Xamarin.Forms.Platform.Android's Forms.Init: it gives Xamarin.Forms a headless platform,
// so that the shared app's pages, bindings, commands, timers and navigation run for real without a phone.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using Android.OS;
using Newtonsoft.Json;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Platform.Android
{
    public static class Forms
    {
        public static bool IsInitialized { get; private set; }

        public static Context Context { get; private set; }

        public static void Init(Context activity, Bundle bundle)
        {
            Context = activity;
            if (IsInitialized)
            {
                return;
            }
            Device.PlatformServices = new HeadlessPlatformServices();
            Device.Info = new HeadlessDeviceInfo();
            Device.SetIdiom(TargetIdiom.Phone);
            // As on a phone: the exported renderers, and the effects that Effect.Resolve finds ([assembly: ExportEffect]).
            Registrar.RegisterAll(new[] { typeof(ExportRendererAttribute) });
            DependencyService.Register<ISystemResourcesProvider, HeadlessSystemResources>();
            DependencyService.Register<IDeserializer, FolderDeserializer>();
            Dialogs.Subscribe();
            IsInitialized = true;
        }
    }

    internal sealed class HeadlessPlatformServices : IPlatformServices
    {
        public bool IsInvokeRequired => Looper.MainLooper != null && Looper.MyLooper() == null;

        /// <summary>
        /// Always light here, unlike Android, which follows the device's dark theme setting.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public string RuntimePlatform => Device.Android;

        public void BeginInvokeOnMainThread(Action action)
        {
            // With no main looper the action runs at once on the calling thread, where Android
            // always queues it on the UI thread.
            if (Looper.MainLooper == null)
            {
                action();
                return;
            }
            Looper.MainLooper.Post(action);
        }

        public Ticker CreateTicker()
        {
            return new HeadlessTicker();
        }

        public Assembly[] GetAssemblies()
        {
            return AppDomain.CurrentDomain.GetAssemblies();
        }

        public string GetHash(string input)
        {
            return GetMD5Hash(input);
        }

        public string GetMD5Hash(string input)
        {
            var bytes = MD5.HashData(Encoding.UTF8.GetBytes(input));
            return Convert.ToHexString(bytes).ToLowerInvariant();
        }

        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            // Fixed sizes that ignore the element type and useOldSizes, unlike Android, which
            // takes them from the device's text appearances.
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: return 14;
                case NamedSize.Medium: return 17;
                case NamedSize.Large: return 22;
                case NamedSize.Body: return 16;
                case NamedSize.Caption: return 12;
                case NamedSize.Header: return 96;
                case NamedSize.Title: return 24;
                case NamedSize.Subtitle: return 16;
                default: return 14;
            }
        }

        public Color GetNamedColor(string name)
        {
            return Color.Default;
        }

        /// <summary>
        /// What a native view asks for, as the phone's would measure: text takes about half its font
        /// size a character, wrapped at the width given, a line 1.3 font sizes high, plus the padding of
        /// an entry or a button; any other view a touch target of 40 by 40.
        /// </summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
        {
            string text;
            double padding;
            switch (view)
            {
                case Label label:
                    text = label.Text ?? label.FormattedText?.ToString();
                    padding = 0;
                    break;
                case Button button:
                    text = button.Text;
                    padding = 12;
                    break;
                case InputView input:
                    text = string.IsNullOrEmpty(input.Text) ? (input as Entry)?.Placeholder ?? (input as Editor)?.Placeholder : input.Text;
                    padding = 10;
                    break;
                default:
                    return new SizeRequest(new Size(Math.Min(widthConstraint, 40), Math.Min(heightConstraint, 40)));
            }
            var fontSize = (view as IFontElement)?.FontSize > 0 ? ((IFontElement)view).FontSize : 14;
            var textWidth = (text ?? string.Empty).Length * fontSize * 0.5;
            var width = Math.Min(widthConstraint, textWidth + padding * 2);
            var lines = string.IsNullOrEmpty(text) ? 1 : Math.Max(1, Math.Ceiling(textWidth / Math.Max(1, width - padding * 2)));
            var height = Math.Min(heightConstraint, lines * fontSize * 1.3 + padding * 2);
            return new SizeRequest(new Size(width, height), new Size(Math.Min(width, fontSize), height));
        }

        public async Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
        {
            using var client = new HttpClient();
            var response = await client.GetAsync(uri, cancellationToken).ConfigureAwait(false);
            return await response.Content.ReadAsStreamAsync().ConfigureAwait(false);
        }

        public IIsolatedStorageFile GetUserStoreForApplication()
        {
            // Xamarin.Forms caches images loaded from an address here (UriImageSource).
            return new FolderStorage(Path.Combine(Context.DataFolder, "isolated"));
        }

        public void OpenUriAction(Uri uri)
        {
            // Only written to the console, unlike Android, which opens the address in another app.
            Console.WriteLine($"[device] open {uri}");
        }

        public void QuitApplication()
        {
            Looper.MainLooper?.Quit();
        }

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            // Each tick comes from a thread-pool timer and is posted to the main thread, so ticks
            // keep coming while a callback still runs; Android schedules the next tick only after
            // the callback returns.
            timer = new Timer(_ => BeginInvokeOnMainThread(() =>
            {
                if (!callback())
                {
                    timer.Dispose();
                }
            }), null, interval, interval);
        }
    }

    internal sealed class HeadlessTicker : Ticker
    {
        private Timer _timer;

        protected override void EnableTimer()
        {
            // A fixed 16 ms timer stands in for the display's frame callbacks that drive Android's
            // ticker.
            _timer = new Timer(_ => Device.BeginInvokeOnMainThread(() => SendSignals()), null, 16, 16);
        }

        protected override void DisableTimer()
        {
            _timer?.Dispose();
            _timer = null;
        }
    }

    internal sealed class HeadlessDeviceInfo : DeviceInfo
    {
        /// <summary>
        /// Fixed figures here, in place of the real display metrics.
        /// </summary>
        public override Size PixelScreenSize => new Size(1080, 1920);

        public override Size ScaledScreenSize => new Size(360, 640);

        public override double ScalingFactor => 3;
    }

    internal sealed class HeadlessSystemResources : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources()
        {
            var dictionary = new ResourceDictionary();
            foreach (var key in new[] { Device.Styles.TitleStyleKey, Device.Styles.SubtitleStyleKey, Device.Styles.BodyStyleKey, Device.Styles.ListItemTextStyleKey, Device.Styles.ListItemDetailTextStyleKey, Device.Styles.CaptionStyleKey })
            {
                // Empty Label styles, unlike Android, whose system styles set fonts and colours.
                dictionary[key] = new Style(typeof(Label));
            }
            return dictionary;
        }
    }

    /// <summary>Keeps Application.Properties in the device folder, so a second start sees what the first saved.</summary>
    internal sealed class FolderDeserializer : IDeserializer
    {
        private static string PropertiesPath => Path.Combine(Context.DataFolder, "properties.json");

        public Task<IDictionary<string, object>> DeserializePropertiesAsync()
        {
            IDictionary<string, object> properties = File.Exists(PropertiesPath)
                ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(PropertiesPath))
                : new Dictionary<string, object>();
            return Task.FromResult(properties);
        }

        public Task SerializePropertiesAsync(IDictionary<string, object> properties)
        {
            Directory.CreateDirectory(Context.DataFolder);
            File.WriteAllText(PropertiesPath, JsonConvert.SerializeObject(properties));
            return Task.CompletedTask;
        }
    }

    /// <summary>The app's isolated storage as a folder of the device's data.</summary>
    internal sealed class FolderStorage : IIsolatedStorageFile
    {
        private readonly string _root;

        public FolderStorage(string root)
        {
            _root = root;
            Directory.CreateDirectory(root);
        }

        public Task CreateDirectoryAsync(string path)
        {
            Directory.CreateDirectory(Path.Combine(_root, path));
            return Task.CompletedTask;
        }

        public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Path.Combine(_root, path)));

        public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Path.Combine(_root, path)));

        public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(Path.Combine(_root, path))));

        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => OpenFileAsync(path, mode, access, FileShare.Read);

        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share) => Task.FromResult<Stream>(new FileStream(Path.Combine(_root, path), mode, access, share));
    }
}
