/*
 * Declares file storage: database, bundle and cache paths, and saving to cache or to files from a
 * URL, bytes, an image source or a stream. It also declares deleting by path and opening a URL as
 * a stream.
 */
using System.IO;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace ZennoVex.Providers.File
{
    public interface IFileProvider
    {
        string AccessToken { get; set; }

        string GetDatabasePath(string fileName);

        string ReadBase64FromBundleResource(string fileName);

        string GetPathToCachedFileByName(string fileName);

        string GetPathToFileByName(string fileName);

        /// <summary>
        /// The URL overload is synchronous and returns the string directly; every other save
        /// overload returns a Task.
        /// </summary>
        string SaveFileInCache(string fileName, string fileURL);

        Task<string> SaveFileInCache(string fileName, byte[] data);

        Task<string> SaveFileInCache(string fileName, ImageSource imageSource);

        Task<string> SaveFileInCache(string fileName, Stream stream);

        Task<string> SaveFile(string fileName, byte[] data);

        Task<string> SaveFile(string fileName, ImageSource imageSource);

        bool DeleteFile(string filePath);

        Stream GetStreamByFileUrl(string fileURL);

        void OutputCache();
    }
}
