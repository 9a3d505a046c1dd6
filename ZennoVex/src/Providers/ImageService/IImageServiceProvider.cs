/*
 * Declares setting a default scale size and resizing image bytes; width and height are -1 when
 * omitted.
 */
namespace ZennoVex.Providers.ImageService
{
    public interface IImageServiceProvider
    {
        void SetDefaultScaleToSize(int width, int height);

        byte[] ResizeImage(byte[] imageData, int width = -1, int height = -1);
    }
}
