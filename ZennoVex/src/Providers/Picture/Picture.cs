/*
 * Resolves a user's profile picture as an ImageSource. Saving to disk and lookup are delegated to
 * whatever IPicture Splat's locator returns. GetUserProfilePicture prefers a freshly loaded icon
 * from the user profile service, then the file cached on disk, then the bundled
 * no_account_photo.png placeholder.
 */
using System.IO;
using System.Threading.Tasks;
using Splat;
using ZennoVex.Services.App.Services.UserProfiles;
using Xamarin.Forms;

namespace ZennoVex.Providers.Picture
{
    public class Picture : IPicture
    {
        public static Picture Instance { get; } = new Picture();

        /// <summary>
        /// Save a new picture to disk
        /// </summary>
        /// <param name="imageData">Byte [] data image of the selected/created image</param>
        /// <returns>Path where the pictures is stored</returns>
        public Task<string> SavePictureToDisk(string Id, byte[] imageData)
        {
            return Splat.Locator.Current.GetService<IPicture>().SavePictureToDisk(Id, imageData);
        }

        /// <summary>
        /// Get a picture from Disk
        /// </summary>
        /// <returns>Path where the pictures is stored</returns>
        public string GetPictureFromDisk(string Id)
        {
            return Splat.Locator.Current.GetService<IPicture>().GetPictureFromDisk(Id);
        }

        public async Task<ImageSource> GetUserProfilePicture(long? id, string photo)
        {
            // Even when a file exists on disk, a non-null photo together with an id still triggers
            // a download, and an empty or null stream falls back to the cached file. A null id
            // makes ToString() return an empty string, which the disk lookup then uses as its key.
            if (System.IO.File.Exists(GetPictureFromDisk(id.ToString())))
            {
                ImageSource oldPhoto = ImageSource.FromFile(GetPictureFromDisk(id.ToString()));

                if (photo != null && id.HasValue)
                {
                    var stream = await Splat.Locator.Current.GetService<IUserProfileService>().LoadUserIcon(id.Value.ToString());
                    if (stream != null && stream.Length > 0)
                    {
                        return ImageSource.FromStream(() => stream);
                    }
                }

                return oldPhoto ?? ImageSource.FromFile("no_account_photo.png");
            }

            // When no cached file exists, the icon is downloaded only if both photo and id are
            // present; otherwise the placeholder is returned. The downloaded stream is not written
            // to disk here.
            if (photo != null && id.HasValue)
            {
                return await GetPhotoById(id.Value);
            }

            return ImageSource.FromFile("no_account_photo.png");
        }

        private async Task<ImageSource> GetPhotoById(long id)
        {
            var stream = await Splat.Locator.Current.GetService<IUserProfileService>().LoadUserIcon(id.ToString());
            if (stream != null && stream.Length > 0)
            {
                return ImageSource.FromStream(() => stream);
            }

            return ImageSource.FromFile("no_account_photo.png");
        }
    }
}
