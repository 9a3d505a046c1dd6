/*
 * Declares asynchronous picking of several photos, returned as strings, and a Clean call.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ZennoVex.Providers.MultiMediaPickerService
{
    public interface IMultiMediaPickerService
    {
        Task<IList<string>> PickPhotosAsync();

        void Clean();
    }
}
