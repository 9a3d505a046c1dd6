/*
 * A callback that receives the DataSetId that changed and returns a bool.
 */
namespace ZennoVex.Services.App.Subscriptions
{
    using ZennoVex.Services.Data.DataSet;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Sets the stdcall calling convention used if the delegate is marshaled to a native function
    /// pointer.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public delegate bool OnDataChangedDelegate(DataSetId id);
}
