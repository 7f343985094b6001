/*
 * Declares the add-in contract, bound through IUnknown: ConnectToSW receives the application as an
 * IDispatch object plus an int cookie, and both methods report success as bool.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace SolidWorks.Interop.swpublished
{
    [ComImport]
    [Guid("DA306A0D-EAC5-4406-8610-B1DA805D9270")]
    [TypeIdentifier]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ISwAddin
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        bool ConnectToSW([In] [MarshalAs(UnmanagedType.IDispatch)] object ThisSW, [In] int Cookie);

        [MethodImpl(MethodImplOptions.InternalCall)]
        bool DisconnectFromSW();
    }
}
