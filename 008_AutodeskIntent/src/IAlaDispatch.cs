using System;
using System.Runtime.InteropServices;

namespace Autodesk.Intent
{
    /// <summary>
    /// The COM IDispatch interface, down to the member that gives an object's type information.
    /// </summary>
    [ComImport]
    [Guid("00020400-0000-0000-C000-000000000046")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IAlaDispatch
    {
        /// <summary>First IDispatch slot; declared so that GetTypeInfo has its place in the table.</summary>
        void GetTypeInfoCount(out uint count);

        /// <summary>The ITypeInfo of the object; release the returned pointer.</summary>
        void GetTypeInfo(int typeInfoIndex, int lcid, out IntPtr typeInfo);
    }
}
