using System.Threading.Tasks;

namespace ZennoVex.Providers.Picture
{
    public interface IPicture
    {
        /// <summary>
        /// Saves the picture to disk.
        /// </summary>
        /// <returns>saved picture filepath</returns>
        /// <param name="Id">Identifier.</param>
        /// <param name="imageData">Image data.</param>
        Task<string> SavePictureToDisk(string Id, byte[] imageData);

        /// <summary>
        /// Gets the picture from disk.
        /// </summary>
        /// <returns>The picture from disk.</returns>
        /// <param name="Id">Identifier.</param>
        string GetPictureFromDisk(string Id);
    }
}
