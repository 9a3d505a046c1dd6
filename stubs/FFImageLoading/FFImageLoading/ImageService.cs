// Stand-in for FFImageLoading's ImageService: loads URLs through its HttpClient into a disk cache and forgets cache entries on request.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using FFImageLoading.Cache;
using FFImageLoading.Config;
using FFImageLoading.Work;

namespace FFImageLoading
{
    public class ImageService
    {
        private static readonly Lazy<ImageService> _instance = new Lazy<ImageService>(() => new ImageService());
        /// <summary>
        /// This cache maps a URL to the path of its cached file, while FFImageLoading's memory
        /// cache holds decoded images, so this one never holds pixel data.
        /// </summary>
        private readonly ConcurrentDictionary<string, string> _memoryCache = new ConcurrentDictionary<string, string>();

        public static ImageService Instance => _instance.Value;

        public Configuration Config { get; } = new Configuration();

        internal string CacheFolder => Path.Combine(Path.GetTempPath(), "ffimageloading-cache");

        public TaskParameter LoadUrl(string url) => new TaskParameter(this, url);

        public void InvalidateMemoryCache() => _memoryCache.Clear();

        public Task InvalidateCacheEntryAsync(string key, CacheType cacheType, bool removeSimilar = false)
        {
            if (key == null)
            {
                return Task.CompletedTask;
            }

            if (cacheType == CacheType.All || cacheType == CacheType.Memory)
            {
                foreach (var entry in _memoryCache.Keys)
                {
                    if (entry == key || (removeSimilar && entry.StartsWith(key, StringComparison.Ordinal)))
                    {
                        _memoryCache.TryRemove(entry, out _);
                    }
                }
            }

            if (cacheType == CacheType.All || cacheType == CacheType.Disk)
            {
                var file = GetCacheFilePath(key);
                if (File.Exists(file))
                {
                    File.Delete(file);
                }
            }

            return Task.CompletedTask;
        }

        public Task InvalidateCacheAsync(CacheType cacheType)
        {
            if (cacheType == CacheType.All || cacheType == CacheType.Memory)
            {
                InvalidateMemoryCache();
            }

            if ((cacheType == CacheType.All || cacheType == CacheType.Disk) && Directory.Exists(CacheFolder))
            {
                Directory.Delete(CacheFolder, true);
            }

            return Task.CompletedTask;
        }

        internal async Task<string> LoadToFileAsync(string url, CacheType? cacheType)
        {
            if (_memoryCache.TryGetValue(url, out var cached) && File.Exists(cached))
            {
                return cached;
            }

            var file = GetCacheFilePath(url);
            if (!File.Exists(file))
            {
                // A failed download is not retried here, and its exception goes straight to the
                // caller, while FFImageLoading retries by its configured retry count.
                var bytes = await Config.HttpClient.GetByteArrayAsync(url).ConfigureAwait(false);
                Directory.CreateDirectory(CacheFolder);
                File.WriteAllBytes(file, bytes);
            }

            if (cacheType != CacheType.Disk)
            {
                _memoryCache[url] = file;
            }

            return file;
        }

        private string GetCacheFilePath(string key)
        {
            using (var md5 = MD5.Create())
            {
                var hash = BitConverter.ToString(md5.ComputeHash(Encoding.UTF8.GetBytes(key))).Replace("-", string.Empty);
                return Path.Combine(CacheFolder, hash);
            }
        }
    }
}

namespace FFImageLoading.Config
{
    public class Configuration
    {
        public HttpClient HttpClient { get; set; } = new HttpClient();
    }
}

namespace FFImageLoading.Cache
{
    public enum CacheType
    {
        Memory,
        Disk,
        All,
        None
    }
}
