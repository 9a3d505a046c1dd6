/*
 * Builds file paths that do not collide with existing files. GetOutputPath places a relative
 * folder under the documents directory and creates it. It gives a timestamped IMG_ name when none
 * is passed, and GetUniquePath adds a numeric suffix.
 */
using System;
using System.IO;

namespace ZennoVex.Helpers
{
    public static class FileHelper
    {
        /// <summary>
        /// Find a unique path
        /// </summary>
        /// <param name="path">Base directory path</param>
        /// <param name="name">File name (with extension)</param>
        /// <returns>A path to a non-existing file</returns>
        public static string GetUniquePath(string path, string name)
        {
            string ext = System.IO.Path.GetExtension(name);

            // A name with no extension is treated as a JPEG, so "scan" becomes "scan.jpg".
            if (ext == String.Empty)
            {
                ext = ".jpg";
            }

            name = System.IO.Path.GetFileNameWithoutExtension(name);

            string testName = name + ext;
            int i = 1;
            // Probes suffixes from _1 upward: with photo.png and photo_1.png present, the result
            // is photo_2.png.
            while (System.IO.File.Exists(System.IO.Path.Combine(path, testName)))
            {
                testName = name + "_" + i++ + ext;
            }

            return System.IO.Path.Combine(path, testName);
        }

        public static string GetOutputPath(string path, string name)
        {
            path = System.IO.Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), path);
            Directory.CreateDirectory(path);

            if (string.IsNullOrWhiteSpace(name))
            {
                var timestamp = DateTime.Now.ToString("yyyMMdd_HHmmss");
                name = "IMG_" + timestamp + ".jpg";
            }

            return System.IO.Path.Combine(path, GetUniquePath(path, name));
        }
    }
}
