/*
 * Downscales encoded images to fit a bounding box and re-encodes them as JPEG at quality 90. The
 * box comes from the call or from defaults held in static fields shared by all instances, and a
 * box of 0 keeps the original size. The image is decoded twice: first for its bounds only, then
 * for pixels with a power-of-two subsample. A final exact scale keeps the aspect ratio.
 */
using System;
using System.IO;
using Android.Graphics;
using ZennoVex.Extensions;
using ZennoVex.Providers.ImageService;

namespace ZennoVex.Droid.Providers.ImageService
{
    public class ImageServiceProvider : IImageServiceProvider
    {
        private static int _scaleToWidth = 0;
        private static int _scaleToHeight = 0;

        /// <summary>
        /// Negative values are clamped to 0, which turns resizing off.
        /// </summary>
        public void SetDefaultScaleToSize(int width, int height)
        {
            _scaleToWidth = Math.Max(width, 0);
            _scaleToHeight = Math.Max(height, 0);
        }

        public byte[] ResizeImage(byte[] imageData, int width = -1, int height = -1)
        {
            // A value of -1 means use the stored default; any other value is used as given.
            if (width == -1)
            {
                width = _scaleToWidth;
            }
            if (height == -1)
            {
                height = _scaleToHeight;
            }

            return ScaleImage(imageData, width, height);
        }
        private byte[] ScaleImage(byte[] imageData, int toWidth, int toHeight)
        {
            try
            {
                BitmapFactory.Options options = new BitmapFactory.Options { InJustDecodeBounds = true };
                BitmapFactory.DecodeByteArray(imageData, 0, imageData.Length, options);

                var originalWidth = options.OutWidth;
                var originalHeight = options.OutHeight;

                options.InJustDecodeBounds = false;
                // If either target side is 0, the target becomes the original size and the image
                // is only re-encoded.
                if (toWidth == 0 || toHeight == 0)
                {
                    toWidth = originalWidth;
                    toHeight = originalHeight;
                }

                float toScaleHeight = 0;
                float toScaleWidth = 0;
                if (originalWidth > toWidth || originalHeight > toHeight)
                {
                    float ratio = (float)originalWidth / (float)originalHeight;
                    // The image is fitted to the box while keeping its aspect ratio. Example:
                    // fitting 4000x3000 into 1000x1000 compares a box ratio of 1 with an image
                    // ratio of 1.33, so the width is fixed at 1000 and the height becomes 750.
                    if ((float)toWidth / (float)toHeight > ratio)
                    {
                        toScaleHeight = toHeight;
                        toScaleWidth = toScaleHeight * ratio;
                    }
                    else
                    {
                        toScaleWidth = toWidth;
                        toScaleHeight = toScaleWidth / ratio;
                    }

                    options.InSampleSize = CalculateInSampleSize(options, (int)toScaleWidth, (int)toScaleHeight);
                }

                Bitmap bitmapOriginal = BitmapFactory.DecodeByteArray(imageData, 0, imageData.Length, options);
                var scaledBitmapImage = bitmapOriginal;

                if (toScaleHeight > 0 && toScaleWidth > 0)
                {
                    scaledBitmapImage = Bitmap.CreateScaledBitmap(bitmapOriginal, (int)toScaleWidth, (int)toScaleHeight, false);
                    // The full-size bitmap is recycled once the scaled copy exists. Any failure on
                    // this path, including undecodable data, returns null.
                    bitmapOriginal.Recycle();
                }

                using (MemoryStream ms = new MemoryStream())
                {
                    scaledBitmapImage.Compress(Bitmap.CompressFormat.Jpeg, 90, ms);
                    scaledBitmapImage.Recycle();
                    return ms.ToArray();
                }
            }
            catch (Exception ex)
            {
                ex.TrackError();
                return null;
            }
        }

        public static int CalculateInSampleSize(BitmapFactory.Options options, int reqWidth, int reqHeight)
        {
            // Raw height and width of image
            int height = options.OutHeight;
            int width = options.OutWidth;
            int inSampleSize = 1;

            // The loop doubles the sample size until the decoded size fits, then the result is
            // halved once, which keeps the decode at least as large as the target. For 4000x3000
            // toward 1000x750, the loop stops at 4 and 2 is returned, so the image decodes at
            // 2000x1500.
            while (height / inSampleSize > reqHeight || width / inSampleSize > reqWidth)
            {
                inSampleSize *= 2;
            }

            return inSampleSize / 2;
        }
    }
}
