/*
 * Stores profile photos as JPEG files in an app-private directory named Profile_Photos, with one
 * file per Id. Saving and lookup build the same path, Id plus .jpg, so a lookup finds what a save
 * wrote under that Id.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Graphics;
using ZennoVex.Providers.Picture;
using Console = System.Console;


namespace ZennoVex.Droid.Providers.Picture
{
    public class PictureProvider : IPicture
    {
        public async Task<string> SavePictureToDisk(string Id, byte[] imageData)
        {
            // Undecodable bytes give a null bitmap. Compress then throws inside the try, the
            // message is logged, and the method returns null.
            Bitmap bitmap = BitmapFactory.DecodeByteArray(imageData, 0, imageData.Length);

            var contextWrapper = new ContextWrapper(Application.Context);
            var directory = contextWrapper.GetDir("Profile_Photos", FileCreationMode.Private);
            var myPath = new Java.IO.File(directory, Id + ".jpg");
            try
            {
                // FileMode.Create truncates any earlier photo saved under the same Id. The JPEG is
                // written at quality 100.
                await using (var stream = new System.IO.FileStream(myPath.AbsolutePath, System.IO.FileMode.Create))
                {
                    bitmap.Compress(Bitmap.CompressFormat.Jpeg, 100, stream);
                }
                return myPath.AbsolutePath;
            }
            catch (Exception e)
            {
                Console.Write(e.Message);
            }

            return null;
        }

        /// <summary>
        /// Returns the path where a photo would be stored, without checking that the file exists.
        /// </summary>
        public string GetPictureFromDisk(string Id)
        {
            var contextWrapper = new ContextWrapper(Application.Context);
            var directory = contextWrapper.GetDir("Profile_Photos", FileCreationMode.Private);
            var myPath = new Java.IO.File(directory, Id + ".jpg");
            return myPath.Path;
        }
    }
}
