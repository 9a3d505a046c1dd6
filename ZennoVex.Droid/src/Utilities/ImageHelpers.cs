/*
 * Writes image bytes into a named subfolder of the public Pictures directory. It also turns a
 * photo file into JPEG bytes after scaling it and rotating it upright to match its EXIF
 * orientation tag. RotateImage reads that tag through GetRotation and releases the native memory
 * of each intermediate bitmap itself.
 */
using System;
using System.IO;
using Android.OS;
using Java.IO;
using Environment = Android.OS.Environment;
using File = Java.IO.File;
using Path = System.IO.Path;

namespace ZennoVex.Droid.Utilities
{
    public static class ImageHelpers
    {
        public static string SaveFile(string collectionName, byte[] imageByte, string fileName)
        {
            var picturesDir = Environment.GetExternalStoragePublicDirectory(Environment.DirectoryPictures);
            var storageDir = new File(picturesDir, collectionName);

            // Mkdirs creates any missing parent folders as well as the collection folder.
            if (!storageDir.Exists())
            {
                storageDir.Mkdirs();
            }

            var copyFile = new File(storageDir, fileName);

            // WriteAllBytes replaces any file of the same name, so reusing fileName overwrites the
            // earlier image.
            System.IO.File.WriteAllBytes(copyFile.Path, imageByte);

            return copyFile.Path;
        }

        public static byte[] RotateImage(string path, float scale)
        {
            byte[] byteArray;
            using (var originalImage = Android.Graphics.BitmapFactory.DecodeFile(path))
            {
                var rotationInDegrees = GetRotation(path);

                // resize the image
                float width = originalImage.Width * scale;
                float height = originalImage.Height * scale;
                // Scale applies to both sides, so a 4000x3000 photo with scale 0.25 becomes
                // 1000x750. Fractional sizes are truncated by the int casts.
                var resizedImage = Android.Graphics.Bitmap.CreateScaledBitmap(originalImage, (int)width, (int)height, true);

                Android.Graphics.Bitmap rotatedImage = resizedImage;

                // The resized bitmap is recycled here only when a separate rotated copy exists.
                // Otherwise rotatedImage is the same object and is recycled after compression.
                if (rotationInDegrees != 0)
                {
                    // rotate
                    var matrix = new Android.Graphics.Matrix();
                    matrix.PostRotate(rotationInDegrees);

                    rotatedImage = Android.Graphics.Bitmap.CreateBitmap(resizedImage, 0, 0, resizedImage.Width, resizedImage.Height, matrix, true);

                    // dispose the original, not needed anymore
                    resizedImage.Recycle();
                    resizedImage.Dispose();
                }

                // convert the resized, rotated image to a byte array
                using (var ms = new MemoryStream())
                {
                    // The output is JPEG at quality 90, whatever format the source file had.
                    rotatedImage.Compress(Android.Graphics.Bitmap.CompressFormat.Jpeg, 90, ms);
                    byteArray = ms.ToArray();
                }

                rotatedImage.Recycle();
                rotatedImage.Dispose();
            }
            GC.Collect();

            return byteArray;
        }

        /// <summary>
        /// Maps the EXIF orientation tag to degrees for PostRotate. A missing tag reads as Normal
        /// and yields 0. Mirrored or transposed values also yield 0, so those images are not
        /// flipped.
        /// </summary>
        private static int GetRotation(string filePath)
        {
            int rotation = 0;
            using (var ei = new Android.Media.ExifInterface(filePath))
            {
                var orientation = (Android.Media.Orientation)ei.GetAttributeInt(Android.Media.ExifInterface.TagOrientation, (int)Android.Media.Orientation.Normal);

                switch (orientation)
                {
                    case Android.Media.Orientation.Rotate90:
                        rotation = 90;
                        break;
                    case Android.Media.Orientation.Rotate180:
                        rotation = 180;
                        break;
                    case Android.Media.Orientation.Rotate270:
                        rotation = 270;
                        break;
                    default:
                        rotation = 0;
                        break;
                }
            }

            return rotation;
        }
    }
}
