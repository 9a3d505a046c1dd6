/*
 * Holds shared view model types: a close-callback delegate with an optional object parameter, and
 * WarningTypes, whose section comments mark 0–2 as warnings and 3–6 as errors.
 */
using System.Runtime.InteropServices;

namespace ZennoVex.ViewModels.BaseViewModels
{
    // Page's close function by callback
    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public delegate void CloseCallbackDelegate(object param = null);

    public enum WarningTypes
    {
        // Warnings
        None = 0,
        InternetConnectionNone = 1,
        InternetConnectionLow = 2,

        // Errors
        NotSpecified = 3,
        Message = 4,
        ServerError = 5,
        Forbidden = 6
    }
}
