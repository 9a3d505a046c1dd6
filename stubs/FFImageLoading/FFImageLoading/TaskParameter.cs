// Stand-in for FFImageLoading's TaskParameter: the fluent load request its callers build and preload.
using System;
using System.Threading.Tasks;
using FFImageLoading.Cache;

namespace FFImageLoading.Work
{
    public class TaskParameter
    {
        private readonly ImageService _service;
        private readonly string _url;
        private CacheType? _cacheType;
        private Action<ImageInformation, LoadingResult> _success;
        private Action<Exception> _error;

        internal TaskParameter(ImageService service, string url)
        {
            _service = service;
            _url = url;
        }

        public TaskParameter WithCache(CacheType cacheType)
        {
            _cacheType = cacheType;
            return this;
        }

        /// <summary>
        /// The priority is ignored in this stub; FFImageLoading uses it to order queued work.
        /// </summary>
        public TaskParameter WithPriority(LoadingPriority priority) => this;

        public TaskParameter Success(Action<ImageInformation, LoadingResult> action)
        {
            _success = action;
            return this;
        }

        public TaskParameter Error(Action<Exception> action)
        {
            _error = action;
            return this;
        }

        /// <summary>Downloads the image into the cache in the background, then reports Success or Error.</summary>
        public void Preload()
        {
            Task.Run(async () =>
            {
                try
                {
                    var file = await _service.LoadToFileAsync(_url, _cacheType).ConfigureAwait(false);
                    // This always reports Disk, even after a download or a memory hit, while
                    // FFImageLoading reports where the image actually came from.
                    _success?.Invoke(new ImageInformation { Path = _url, FilePath = file }, LoadingResult.Disk);
                }
                catch (Exception ex)
                {
                    _error?.Invoke(ex);
                }
            });
        }
    }

    public class ImageInformation
    {
        public string Path { get; set; }

        public string FilePath { get; set; }
    }

    public enum LoadingResult
    {
        MemoryCache,
        DiskCache,
        Internet,
        Disk
    }

    public enum LoadingPriority
    {
        Lowest = -3,
        Low = -1,
        Normal = 0,
        High = 1,
        Highest = 3
    }

    /// <summary>An image transformation applied by a view.</summary>
    public interface ITransformation
    {
        string Key { get; }
    }
}
