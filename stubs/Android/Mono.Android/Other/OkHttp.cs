// Stand-in for Square.OkHttp3 and modernhttpclient (ModernHttpClient.Android): the native handler is .NET's
// HttpClientHandler; its cookie handler keeps OkHttp-style cookies per host, filled from the responses it sees.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using Cookie = Square.OkHttp3.Cookie;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Square.OkHttp3;

namespace Square.OkHttp3
{
    public class HttpUrl : Java.Lang.Object
    {
        private HttpUrl(Uri uri)
        {
            Uri = uri;
        }

        internal Uri Uri { get; }

        public static HttpUrl Get(Java.Net.URI uri)
        {
            return new HttpUrl(new Uri(uri.ToString()));
        }

        public static HttpUrl Parse(string url)
        {
            // Accepts any absolute URI, where OkHttp's parse returns null unless the scheme is
            // http or https.
            return Uri.TryCreate(url, UriKind.Absolute, out var uri) ? new HttpUrl(uri) : null;
        }

        public string Host() => Uri.Host;

        public override string ToString() => Uri.ToString();
    }

    public class Cookie : Java.Lang.Object
    {
        private readonly string _name;
        private readonly string _value;
        private readonly string _domain;

        public Cookie(string name, string value, string domain)
        {
            _name = name;
            _value = value;
            _domain = domain;
        }

        public string Name() => _name;

        public string Value() => _value;

        public string Domain() => _domain;

        public static Cookie Parse(HttpUrl url, string setCookie)
        {
            var pair = setCookie.Split(';')[0];
            var index = pair.IndexOf('=');
            // Drops every attribute after the first name=value pair and takes the request host as
            // the domain, whereas OkHttp keeps the Domain, Path and expiry attributes.
            return index <= 0 ? null : new Cookie(pair.Substring(0, index).Trim(), pair.Substring(index + 1).Trim(), url.Host());
        }
    }

    public interface ICookieJar
    {
        IList<Cookie> LoadForRequest(HttpUrl url);

        void SaveFromResponse(HttpUrl url, IList<Cookie> cookies);
    }
}

namespace ModernHttpClient.Android
{
    public class TLSConfig
    {
    }

    /// <summary>Keeps the cookies per host, as the package's handler does.</summary>
    public class NativeCookieHandler : Java.Lang.Object, ICookieJar
    {
        private readonly Dictionary<string, Dictionary<string, Cookie>> _cookies = new Dictionary<string, Dictionary<string, Cookie>>(StringComparer.OrdinalIgnoreCase);

        public IList<Cookie> LoadForRequest(HttpUrl url)
        {
            lock (_cookies)
            {
                return _cookies.TryGetValue(url.Host(), out var jar) ? jar.Values.ToList() : new List<Cookie>();
            }
        }

        public void SaveFromResponse(HttpUrl url, IList<Cookie> cookies)
        {
            lock (_cookies)
            {
                if (!_cookies.TryGetValue(url.Host(), out var jar))
                {
                    _cookies[url.Host()] = jar = new Dictionary<string, Cookie>();
                }
                foreach (var cookie in cookies)
                {
                    jar[cookie.Name()] = cookie;
                }
            }
        }

        public void SetCookies(IEnumerable<System.Net.Cookie> cookies)
        {
            foreach (var cookie in cookies)
            {
                SaveFromResponse(HttpUrl.Parse("https://" + cookie.Domain.TrimStart('.')), new List<Cookie> { new Cookie(cookie.Name, cookie.Value, cookie.Domain) });
            }
        }

        public List<System.Net.Cookie> Cookies
        {
            get
            {
                lock (_cookies)
                {
                    return _cookies.SelectMany(j => j.Value.Values.Select(c => new System.Net.Cookie(c.Name(), c.Value(), "/", j.Key))).ToList();
                }
            }
        }

        public void DeleteCookies()
        {
            lock (_cookies)
            {
                _cookies.Clear();
            }
        }
    }

    public class NativeMessageHandler : HttpClientHandler
    {
        private readonly NativeCookieHandler _cookieHandler;

        public NativeMessageHandler()
            : this(false, new TLSConfig(), null, null)
        {
        }

        /// <summary>
        /// throwOnCaptiveNetwork and tlsConfig are ignored here, unlike in the package's handler.
        /// </summary>
        public NativeMessageHandler(bool throwOnCaptiveNetwork, TLSConfig tlsConfig, NativeCookieHandler cookieHandler = null, IWebProxy proxy = null)
        {
            _cookieHandler = cookieHandler;
            UseCookies = false;
            if (proxy != null)
            {
                Proxy = proxy;
            }
        }

        public TimeSpan? Timeout { get; set; }

        public bool DisableCaching { get; set; }

        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            using (var timeout = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken))
            {
                if (Timeout.HasValue)
                {
                    timeout.CancelAfter(Timeout.Value);
                }
                if (DisableCaching)
                {
                    request.Headers.CacheControl = new System.Net.Http.Headers.CacheControlHeaderValue { NoCache = true };
                }
                var response = await base.SendAsync(request, timeout.Token);
                // Only saves cookies from responses; stored cookies are never added to requests,
                // which the package's handler does send.
                if (_cookieHandler != null && response.Headers.TryGetValues("Set-Cookie", out var setCookies))
                {
                    var url = HttpUrl.Parse(request.RequestUri.AbsoluteUri);
                    _cookieHandler.SaveFromResponse(url, setCookies.Select(c => Cookie.Parse(url, c)).Where(c => c != null).ToList());
                }
                return response;
            }
        }
    }
}
