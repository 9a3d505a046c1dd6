// Stand-in for Android.Webkit, Android.Speech, Android.Print, Android.Media and Android.Hardware (Mono.Android):
// the web view's cookie store is kept in memory; there is no speech recogniser, printer or camera on the stand-in.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Util;

namespace Android.Webkit
{
    /// <summary>The web views' cookies, per host, in memory.</summary>
    public class CookieManager : Java.Lang.Object
    {
        private readonly Dictionary<string, Dictionary<string, string>> _cookies = new Dictionary<string, Dictionary<string, string>>(StringComparer.OrdinalIgnoreCase);

        public static CookieManager Instance { get; } = new CookieManager();

        public bool AcceptCookie { get; private set; } = true;

        public void SetAcceptCookie(bool accept)
        {
            AcceptCookie = accept;
        }

        /// <summary>
        /// The setting is dropped in this stub, unlike Android, which records whether this web view
        /// accepts third-party cookies.
        /// </summary>
        public void SetAcceptThirdPartyCookies(WebView webview, bool accept)
        {
        }

        public void SetCookie(string url, string value)
        {
            var host = Host(url);
            // Only the leading name=value pair is kept, and cookies are keyed by the URL's host
            // alone. Path, Domain and the other attributes are ignored here, while Android's
            // cookie store honours them.
            var pair = (value ?? string.Empty).Split(';')[0];
            var index = pair.IndexOf('=');
            if (host == null || index <= 0)
            {
                return;
            }
            // A cookie that expires in the past (as a page's sign-out sets) is removed.
            var expires = System.Text.RegularExpressions.Regex.Match(value, @"expires=([^;]+)", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            var expired = expires.Success && DateTime.TryParse(expires.Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.AdjustToUniversal, out var at) && at < DateTime.UtcNow;
            lock (_cookies)
            {
                if (!_cookies.TryGetValue(host, out var jar))
                {
                    _cookies[host] = jar = new Dictionary<string, string>();
                }
                if (expired)
                {
                    jar.Remove(pair.Substring(0, index).Trim());
                }
                else
                {
                    jar[pair.Substring(0, index).Trim()] = pair.Substring(index + 1).Trim();
                }
            }
        }

        /// <summary>"name=value; name2=value2" for the URL's host, or null when it has none.</summary>
        public string GetCookie(string url)
        {
            var host = Host(url);
            lock (_cookies)
            {
                return host != null && _cookies.TryGetValue(host, out var jar) && jar.Count > 0
                    ? string.Join("; ", jar.Select(c => c.Key + "=" + c.Value))
                    : null;
            }
        }

        public bool HasCookies()
        {
            lock (_cookies)
            {
                return _cookies.Values.Any(j => j.Count > 0);
            }
        }

        public void RemoveAllCookie()
        {
            lock (_cookies)
            {
                _cookies.Clear();
            }
        }

        /// <summary>
        /// The callback is never called in this stub, unlike Android, which passes it whether any
        /// cookie was removed.
        /// </summary>
        public void RemoveAllCookies(IValueCallback callback)
        {
            RemoveAllCookie();
        }

        /// <summary>
        /// Nothing is written to storage in this stub, unlike Android, where Flush persists the
        /// cookie store.
        /// </summary>
        public void Flush()
        {
        }

        private static string Host(string url)
        {
            if (string.IsNullOrEmpty(url))
            {
                return null;
            }
            return Uri.TryCreate(url.Contains("://") ? url : "https://" + url, UriKind.Absolute, out var uri) ? uri.Host : null;
        }
    }

    public interface IValueCallback : IJavaObject
    {
        void OnReceiveValue(Java.Lang.Object value);
    }

    public class WebSettings : Java.Lang.Object
    {
        public bool JavaScriptEnabled { get; set; }

        public bool DomStorageEnabled { get; set; }

        public bool BuiltInZoomControls { get; set; }

        public bool DisplayZoomControls { get; set; }

        public bool LoadWithOverviewMode { get; set; }

        public bool UseWideViewPort { get; set; }

        public bool AllowFileAccess { get; set; }

        /// <summary>
        /// A fixed string in this stub, unlike Android, which reports the web view's own default
        /// user agent.
        /// </summary>
        public string UserAgentString { get; set; } = "Mozilla/5.0 (Linux; Android 11) ZennoVex";

        public CacheModes CacheMode { get; set; }

        public MixedContentHandling MixedContentMode { get; set; }
    }

    public enum CacheModes
    {
        Default = -1,
        NoCache = 2
    }

    public enum MixedContentHandling
    {
        AlwaysAllow = 0,
        NeverAllow = 1,
        CompatibilityMode = 2
    }

    public class WebView : Android.Views.ViewGroup
    {
        private WebViewClient _client;

        public WebView(Context context)
            : base(context)
        {
        }

        public WebView(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        public WebView(Context context, IAttributeSet attrs, int defStyleAttr)
            : base(context, attrs, defStyleAttr)
        {
        }

        public WebView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes)
            : base(context, attrs, defStyleAttr, defStyleRes)
        {
        }

        protected WebView(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public WebSettings Settings { get; } = new WebSettings();

        public string Url { get; private set; }

        public int ContentHeight { get; set; }

        public float Scale { get; set; } = 1;

        public void SetWebViewClient(WebViewClient client)
        {
            _client = client;
        }

        /// <summary>
        /// The chrome client is dropped in this stub, so it hears no progress or title events,
        /// unlike on Android.
        /// </summary>
        public void SetWebChromeClient(WebChromeClient client)
        {
        }

        /// <summary>The page the device shows: the last one a web view loaded.</summary>
        public static WebView Shown { get; private set; }

        public string Title { get; private set; }

        private int _load;

        /// <summary>
        /// Loads the page over HTTP(S) on a worker thread with the cookies that CookieManager keeps for it, keeps
        /// the cookies it sets and follows its redirects (each one offered to the client's ShouldOverrideUrlLoading
        /// first); the client hears the page start, finish or fail on the main looper.
        /// </summary>
        public void LoadUrl(string url)
        {
            var load = ++_load;
            Url = url;
            Shown = this;
            _client?.OnPageStarted(this, url, null);
            System.Threading.Tasks.Task.Run(async () =>
            {
                using var http = new System.Net.Http.HttpClient(new System.Net.Http.HttpClientHandler { AllowAutoRedirect = false, UseCookies = false });
                try
                {
                    while (true)
                    {
                        var request = new System.Net.Http.HttpRequestMessage(System.Net.Http.HttpMethod.Get, url);
                        request.Headers.TryAddWithoutValidation("User-Agent", Settings.UserAgentString);
                        var cookie = CookieManager.Instance.GetCookie(url);
                        if (cookie != null)
                        {
                            request.Headers.TryAddWithoutValidation("Cookie", cookie);
                        }
                        using var response = await http.SendAsync(request);
                        foreach (var set in response.Headers.TryGetValues("Set-Cookie", out var values) ? values : Enumerable.Empty<string>())
                        {
                            CookieManager.Instance.SetCookie(url, set);
                        }
                        var body = await response.Content.ReadAsStringAsync();
                        var next = (int)response.StatusCode / 100 == 3 && response.Headers.Location != null ? new Uri(new Uri(url), response.Headers.Location).ToString() : null;
                        var done = new System.Threading.Tasks.TaskCompletionSource<bool>();
                        var page = url;
                        Android.Hardware.Camera2.CameraManager.Post(null, () =>
                        {
                            if (load != _load)
                            {
                                done.SetResult(false);
                            }
                            else if (next != null)
                            {
                                var overridden = _client != null && _client.ShouldOverrideUrlLoading(this, new WebResourceRequest(next));
                                if (!overridden)
                                {
                                    Url = next;
                                    _client?.OnPageStarted(this, next, null);
                                }
                                done.SetResult(!overridden);
                            }
                            else
                            {
                                // Only the page title is read from the body in this stub. No
                                // script runs and nothing is rendered, unlike a real WebView.
                                var title = System.Text.RegularExpressions.Regex.Match(body, "<title[^>]*>(.*?)</title>", System.Text.RegularExpressions.RegexOptions.Singleline | System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                                Title = title.Success ? System.Net.WebUtility.HtmlDecode(title.Groups[1].Value.Trim()) : page;
                                if (!response.IsSuccessStatusCode)
                                {
                                    _client?.OnReceivedHttpError(this, new WebResourceRequest(page), new WebResourceResponse { StatusCode = (int)response.StatusCode });
                                }
                                _client?.OnPageFinished(this, page);
                                done.SetResult(false);
                            }
                        });
                        if (!await done.Task)
                        {
                            return;
                        }
                        url = next;
                    }
                }
                catch (Exception e) when (e is System.Net.Http.HttpRequestException || e is UriFormatException)
                {
                    var failed = url;
                    Android.Hardware.Camera2.CameraManager.Post(null, () =>
                    {
                        Title = e.Message;
                        _client?.OnReceivedError(this, new WebResourceRequest(failed), new WebResourceError { Description = e.Message, ErrorCode = -2 });
                    });
                }
            });
        }

        /// <summary>
        /// The extra headers are dropped in this stub, unlike Android, which sends them with the
        /// request.
        /// </summary>
        public void LoadUrl(string url, IDictionary<string, string> additionalHttpHeaders)
        {
            LoadUrl(url);
        }

        /// <summary>Shows the HTML given: the client hears the page start and finish once the caller's callback has returned, as on a phone.</summary>
        public void LoadDataWithBaseURL(string baseUrl, string data, string mimeType, string encoding, string historyUrl)
        {
            var load = ++_load;
            Url = baseUrl;
            Shown = this;
            var title = System.Text.RegularExpressions.Regex.Match(data ?? string.Empty, "<title[^>]*>(.*?)</title>", System.Text.RegularExpressions.RegexOptions.Singleline | System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            Title = title.Success ? System.Net.WebUtility.HtmlDecode(title.Groups[1].Value.Trim()) : baseUrl;
            Android.Hardware.Camera2.CameraManager.Post(null, () =>
            {
                if (load == _load)
                {
                    _client?.OnPageStarted(this, baseUrl, null);
                    _client?.OnPageFinished(this, baseUrl);
                }
            });
        }

        public void EvaluateJavascript(string script, IValueCallback resultCallback)
        {
            // The script is not run in this stub and the callback gets null, whereas Android runs
            // it and passes the result as a JSON string.
            resultCallback?.OnReceiveValue(null);
        }

        public void Reload()
        {
            LoadUrl(Url);
        }

        /// <summary>
        /// A load under way is not stopped in this stub, so its client still hears it finish,
        /// unlike Android.
        /// </summary>
        public void StopLoading()
        {
        }

        /// <summary>
        /// No history is kept in this stub, so there is never a page to go back to, unlike Android.
        /// </summary>
        public bool CanGoBack() => false;

        public void GoBack()
        {
        }

        public void ClearCache(bool includeDiskFiles)
        {
        }

        public static void SetWebContentsDebuggingEnabled(bool enabled)
        {
        }
    }

    public class WebViewClient : Java.Lang.Object
    {
        public virtual bool ShouldOverrideUrlLoading(WebView view, string url)
        {
            return false;
        }

        public virtual bool ShouldOverrideUrlLoading(WebView view, IWebResourceRequest request)
        {
            return ShouldOverrideUrlLoading(view, request?.Url?.ToString());
        }

        public virtual void OnPageStarted(WebView view, string url, Bitmap favicon)
        {
        }

        public virtual void OnPageFinished(WebView view, string url)
        {
        }

        public virtual void OnReceivedError(WebView view, IWebResourceRequest request, WebResourceError error)
        {
        }

        public virtual void OnReceivedHttpError(WebView view, IWebResourceRequest request, WebResourceResponse errorResponse)
        {
        }

        public virtual void OnReceivedSslError(WebView view, SslErrorHandler handler, Android.Net.Http.SslError error)
        {
            handler?.Cancel();
        }
    }

    public class WebChromeClient : Java.Lang.Object
    {
    }

    public interface IWebResourceRequest : IJavaObject
    {
        Android.Net.Uri Url { get; }

        bool IsForMainFrame { get; }
    }

    internal sealed class WebResourceRequest : Java.Lang.Object, IWebResourceRequest
    {
        public WebResourceRequest(string url)
        {
            Url = Android.Net.Uri.Parse(url);
        }

        public Android.Net.Uri Url { get; }

        public bool IsForMainFrame => true;
    }

    public class WebResourceError : Java.Lang.Object
    {
        public string Description { get; set; }

        public int ErrorCode { get; set; }
    }

    public class WebResourceResponse : Java.Lang.Object
    {
        public int StatusCode { get; set; }
    }

    public class SslErrorHandler : Java.Lang.Object
    {
        public bool Proceeded { get; private set; }

        public void Proceed()
        {
            Proceeded = true;
        }

        public void Cancel()
        {
        }
    }
}

namespace Android.Speech
{
    public enum SpeechRecognizerError
    {
        NetworkTimeout = 1,
        Network = 2,
        Audio = 3,
        Server = 4,
        Client = 5,
        SpeechTimeout = 6,
        NoMatch = 7,
        RecognizerBusy = 8,
        InsufficientPermissions = 9
    }

    public interface IRecognitionListener : IJavaObject
    {
        void OnBeginningOfSpeech();

        void OnBufferReceived(byte[] buffer);

        void OnEndOfSpeech();

        void OnError(SpeechRecognizerError error);

        void OnEvent(int eventType, Bundle @params);

        void OnPartialResults(Bundle partialResults);

        void OnReadyForSpeech(Bundle @params);

        void OnResults(Bundle results);

        void OnRmsChanged(float rmsdB);
    }

    /// <summary>The phone's recogniser: it listens once started, and what the device hears (Hear) comes back as its results.</summary>
    public class SpeechRecognizer : Java.Lang.Object
    {
        public const string ResultsRecognition = "results_recognition";
        public const string ConfidenceScores = "confidence_scores";

        private IRecognitionListener _listener;

        /// <summary>The recogniser that listens now, if any; the device stand-in shows it.</summary>
        public static SpeechRecognizer Listening { get; private set; }

        /// <summary>
        /// Always true in this stub, unlike Android, which answers whether a recognition service is
        /// installed on the device.
        /// </summary>
        public static bool IsRecognitionAvailable(Context context)
        {
            return true;
        }

        public static SpeechRecognizer CreateSpeechRecognizer(Context context)
        {
            return new SpeechRecognizer();
        }

        public void SetRecognitionListener(IRecognitionListener listener)
        {
            _listener = listener;
        }

        /// <summary>
        /// The intent's extras (language, partial results, maximum results) are ignored in this
        /// stub, unlike Android, which uses them.
        /// </summary>
        public void StartListening(Intent recognizerIntent)
        {
            Listening = this;
            _listener?.OnReadyForSpeech(new Bundle());
        }

        /// <summary>The words the phone hears: speech begins and ends, then the listener gets them as its one result.</summary>
        public static bool Hear(string words)
        {
            var recognizer = Listening;
            if (recognizer == null)
            {
                return false;
            }
            Listening = null;
            var listener = recognizer._listener;
            listener?.OnBeginningOfSpeech();
            listener?.OnEndOfSpeech();
            var results = new Bundle();
            results[ResultsRecognition] = new List<string> { words };
            results[ConfidenceScores] = new[] { 1f };
            listener?.OnResults(results);
            return true;
        }

        /// <summary>Listening ends: the device no longer offers the microphone to this recogniser.</summary>
        public void StopListening()
        {
            Cancel();
        }

        public void Cancel()
        {
            if (Listening == this)
            {
                Listening = null;
            }
        }
    }

    public static class RecognizerIntent
    {
        public const string ActionRecognizeSpeech = "android.speech.action.RECOGNIZE_SPEECH";
        public const string ExtraLanguagePreference = "android.speech.extra.LANGUAGE_PREFERENCE";
        public const string ExtraLanguage = "android.speech.extra.LANGUAGE";
        public const string ExtraLanguageModel = "android.speech.extra.LANGUAGE_MODEL";
        public const string LanguageModelFreeForm = "free_form";
        public const string ExtraCallingPackage = "calling_package";
        public const string ExtraMaxResults = "android.speech.extra.MAX_RESULTS";
        public const string ExtraPartialResults = "android.speech.extra.PARTIAL_RESULTS";
    }
}

namespace Android.Print
{
    public enum PrintContentType
    {
        Unknown = -1,
        Document = 0,
        Photo = 1
    }

    public class PrintAttributes : Java.Lang.Object
    {
    }

    public class PageRange : Java.Lang.Object
    {
        public static readonly PageRange AllPages = new PageRange(0, int.MaxValue);

        public PageRange(int start, int end)
        {
            Start = start;
            End = end;
        }

        public int Start { get; }

        public int End { get; }
    }

    public class PrintDocumentInfo : Java.Lang.Object
    {
        public string Name { get; private set; }

        public PrintContentType ContentType { get; private set; }

        public class Builder : Java.Lang.Object
        {
            private readonly PrintDocumentInfo _info = new PrintDocumentInfo();

            public Builder(string name)
            {
                _info.Name = name;
            }

            public Builder SetContentType(PrintContentType type)
            {
                _info.ContentType = type;
                return this;
            }

            /// <summary>
            /// The count is dropped in this stub, unlike Android, where the built info reports it.
            /// </summary>
            public Builder SetPageCount(int pageCount)
            {
                return this;
            }

            public PrintDocumentInfo Build() => _info;
        }
    }

    public abstract class PrintDocumentAdapter : Java.Lang.Object
    {
        public abstract class LayoutResultCallback : Java.Lang.Object
        {
            public virtual void OnLayoutFinished(PrintDocumentInfo info, bool changed)
            {
            }

            public virtual void OnLayoutCancelled()
            {
            }

            public virtual void OnLayoutFailed(string error)
            {
            }
        }

        public abstract class WriteResultCallback : Java.Lang.Object
        {
            public virtual void OnWriteFinished(PageRange[] pages)
            {
            }

            public virtual void OnWriteCancelled()
            {
            }

            public virtual void OnWriteFailed(string error)
            {
            }
        }

        public abstract void OnLayout(PrintAttributes oldAttributes, PrintAttributes newAttributes, CancellationSignal cancellationSignal, LayoutResultCallback callback, Bundle extras);

        public abstract void OnWrite(PageRange[] pages, ParcelFileDescriptor destination, CancellationSignal cancellationSignal, WriteResultCallback callback);

        public virtual void OnStart()
        {
        }

        public virtual void OnFinish()
        {
        }
    }

    /// <summary>Keeps the print jobs it was given; the stand-in has no printer.</summary>
    public class PrintManager : Java.Lang.Object
    {
        public IList<string> Jobs { get; } = new List<string>();

        public Java.Lang.Object Print(string printJobName, PrintDocumentAdapter documentAdapter, PrintAttributes attributes)
        {
            Jobs.Add(printJobName);
            // The adapter is never called and no print job is returned in this stub, unlike
            // Android, which lays out and writes the document through the adapter and returns a
            // PrintJob.
            return null;
        }
    }
}

namespace Android.Media
{
    public enum Orientation
    {
        Undefined = 0,
        Normal = 1,
        FlipHorizontal = 2,
        Rotate180 = 3,
        FlipVertical = 4,
        Transpose = 5,
        Rotate90 = 6,
        Transverse = 7,
        Rotate270 = 8
    }

    /// <summary>EXIF tags of a file: the stand-in reads none, so every tag gives its default.</summary>
    public class ExifInterface : Java.Lang.Object
    {
        public const string TagOrientation = "Orientation";

        public ExifInterface(string filename)
        {
            if (!System.IO.File.Exists(filename))
            {
                throw new Java.IO.FileNotFoundException(filename);
            }
        }

        public int GetAttributeInt(string tag, int defaultValue)
        {
            return defaultValue;
        }
    }

    public class Image : Java.Lang.Object
    {
        public class Plane : Java.Lang.Object
        {
            internal Plane(byte[] data)
            {
                Buffer = new Java.Nio.ByteBuffer(data);
            }

            public Java.Nio.ByteBuffer Buffer { get; }
        }

        private readonly byte[] _data;

        internal Image(byte[] data)
        {
            _data = data;
        }

        public Plane[] GetPlanes() => new[] { new Plane(_data) };

        public void Close()
        {
        }
    }

    /// <summary>Receives the camera's images: each capture that targets its surface hands it one, and its listener hears of it.</summary>
    public class ImageReader : Java.Lang.Object
    {
        private IOnImageAvailableListener _listener;
        private Handler _handler;
        private Image _latest;

        public interface IOnImageAvailableListener : IJavaObject
        {
            void OnImageAvailable(ImageReader reader);
        }

        private ImageReader(int width, int height)
        {
            Width = width;
            Height = height;
            Surface = new Android.Views.Surface { Reader = this };
        }

        public int Width { get; }

        public int Height { get; }

        public Android.Views.Surface Surface { get; }

        /// <summary>
        /// The format and maxImages are ignored in this stub, unlike Android, which limits how many
        /// images can be held at once to maxImages.
        /// </summary>
        public static ImageReader NewInstance(int width, int height, Android.Graphics.ImageFormatType format, int maxImages)
        {
            return new ImageReader(width, height);
        }

        public void SetOnImageAvailableListener(IOnImageAvailableListener listener, Handler handler)
        {
            _listener = listener;
            _handler = handler;
        }

        public Image AcquireLatestImage()
        {
            // Gives the last delivered image again on every call, even one already acquired or
            // closed, unlike Android, which gives null when no new image is waiting.
            return _latest;
        }

        /// <summary>A capture's image: kept as the latest, and the listener told on its handler (or the main looper).</summary>
        internal void Deliver(byte[] jpeg)
        {
            _latest = new Image(jpeg);
            Android.Hardware.Camera2.CameraManager.Post(_handler, () => _listener?.OnImageAvailable(this));
        }

        public void Close()
        {
        }
    }
}
