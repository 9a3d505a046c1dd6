/*
 * Callback for API state changes that returns a bool; the StdCall attribute sets its calling
 * convention when it is marshaled to native code as a function pointer.
 */
using System.Runtime.InteropServices;
using ZennoVex.Services.Api.Core;

namespace ZennoVex.Services.App.Services
{
    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public delegate bool OnApiStateChangedDelegate(object sender, ApiState apiState);
}
