/*
 * Declares showing a share preview for a file path. The title and message default to null, and the
 * button number defaults to zero.
 */
using System.Threading.Tasks;

namespace ZennoVex.Providers.SharePreview
{
    public interface ISharePreview
    {
        Task ShowPreviewAsync(string filePath, string title = null, string message = null, int buttonNumberFromRightSide = 0);
    }
}
