/*
 * A callback that receives new data of type T and returns nothing.
 */
namespace ZennoVex.Services.App.Subscriptions
{
    using System.Runtime.InteropServices;

    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public delegate void OnNewDataDelegate<in T>(T newData);
}
