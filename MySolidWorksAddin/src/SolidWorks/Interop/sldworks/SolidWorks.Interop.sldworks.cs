/*
 * Declares the command-manager COM interface the add-in uses to remove and create its command
 * group; [TypeIdentifier] with the fixed GUID lets this local declaration stand in for the full
 * SolidWorks type.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace SolidWorks.Interop.sldworks
{
    [ComImport]
    [Guid("F61069CF-2E42-4AC4-A517-6A95B79E45EE")]
    [TypeIdentifier]
    public interface ICommandManager
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2)]
        bool RemoveCommandGroup([In] int UserID);

        /// <summary>
        /// Errors is both read and written, so SolidWorks can report a status back through it.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(14)]
        [return: MarshalAs(UnmanagedType.Interface)]
        CommandGroup CreateCommandGroup2([In] int UserID, [In] [MarshalAs(UnmanagedType.BStr)] string Title, [In] [MarshalAs(UnmanagedType.BStr)] string ToolTip, [In] [MarshalAs(UnmanagedType.BStr)] string Hint, [In] int Position, [In] bool IgnorePreviousVersion, [In] [Out] ref int Errors);
    }
}
