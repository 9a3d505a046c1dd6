/*
 * Image controls and cache-key helpers for FFImageLoading. ScaledCachedImage caches in memory and
 * on disk, never retries, and keys cache entries through SelnerioCacheKeyFactory. That factory
 * reduces a URI to scheme, host and path using ImageSourceExtension, then appends the type name of
 * the first transformation. SimpleCacheKeyFactory keys a URI by its full text instead. Both
 * factories key files by path and streams by hash code, and return null on any other source or on
 * failure.
 */
using System;
using System.Linq;
using FFImageLoading.Cache;
using FFImageLoading.Forms;
using ZennoVex.Extensions;

namespace ZennoVex.Controls.ScaledCachedImage
{
    public class ScaledCachedImage : CachedImage
    {
        public ScaledCachedImage()
        {
            CacheType = CacheType.All;
            // With zero retries, a failed download is not attempted again.
            RetryCount = 0;

            DownsampleToViewSize = false;
            // The factory keeps a reference to this control so each key can read the control's
            // current Transformations.
            CacheKeyFactory = new SelnerioCacheKeyFactory(this);
        }
    }

    public class SelnerioCacheKeyFactory : ICacheKeyFactory
    {
        private ScaledCachedImage _imageView;

        public SelnerioCacheKeyFactory(ScaledCachedImage scaledCachedImage)
        {
            _imageView = scaledCachedImage;
        }

        /// <summary>
        /// Sources are tried in order: URI, then file, then stream. Any other source type falls
        /// through and returns null, and so does any exception, which is logged first.
        /// </summary>
        public String GetKey(Xamarin.Forms.ImageSource imageSource, object bindingContext)
        {
            try
            {
                var uriImageSource = imageSource as Xamarin.Forms.UriImageSource;
                if (uriImageSource != null)
                {
                    var transformationType = "";

                    // Only the first transformation's type is used. Images that differ only in
                    // later transformations, or in the settings of the first one, get the same
                    // key.
                    if (_imageView.Transformations.Any())
                        transformationType = _imageView.Transformations.First().GetType().FullName;

                    return uriImageSource.GetSelnerioCacheKey() + transformationType;
                }

                var fileImageSource = imageSource as Xamarin.Forms.FileImageSource;
                if (fileImageSource != null)
                {
                    return fileImageSource.File;
                }

                var streamImageSource = imageSource as Xamarin.Forms.StreamImageSource;
                if (streamImageSource != null)
                {
                    return streamImageSource.Stream.GetHashCode().ToString();
                }
            }
            catch (Exception e)
            {
                e.TrackError();
            }

            return null;
        }
    }

    public class SimpleCacheKeyFactory : ICacheKeyFactory
    {
        /// <summary>
        /// Unlike SelnerioCacheKeyFactory, this uses the full URI text, so query strings stay part
        /// of the key and transformations are ignored.
        /// </summary>
        public String GetKey(Xamarin.Forms.ImageSource imageSource, object bindingContext)
        {
            try
            {
                var uriImageSource = imageSource as Xamarin.Forms.UriImageSource;
                if (uriImageSource != null)
                {
                    return uriImageSource.Uri.ToString();
                }

                var fileImageSource = imageSource as Xamarin.Forms.FileImageSource;
                if (fileImageSource != null)
                {
                    return fileImageSource.File;
                }

                var streamImageSource = imageSource as Xamarin.Forms.StreamImageSource;
                if (streamImageSource != null)
                {
                    return streamImageSource.Stream.GetHashCode().ToString();
                }
            }
            catch (Exception e)
            {
                e.TrackError();
            }

            return null;
        }
    }

    public static class ImageSourceExtension
    {
        public static String GetSelnerioCacheKey(this Xamarin.Forms.UriImageSource uriImageSource)
        {
            return GetSelnerioCacheKey(uriImageSource.Uri);
        }

        /// <summary>
        /// new Uri throws on null and on relative or malformed strings, and nothing here catches
        /// that.
        /// </summary>
        public static String GetSelnerioCacheKey(this String url)
        {
            return GetSelnerioCacheKey(new Uri(url));
        }
        
        public static String GetSelnerioCacheKey(this Uri uri)
        {
            // Port, query and fragment are dropped, so two URIs that differ only in the query or
            // port share one key. A query of ?w=100 and one of ?w=200 on the same path give the
            // same result.
            return uri.Scheme + "://" + uri.Host + uri.AbsolutePath;
        }
    }  
}
