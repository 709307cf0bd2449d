/*
 * COM interop view of a shortcut object: callers set Description, TargetPath and WorkingDirectory,
 * then call Save to write it. Each property carries its COM dispatch id, and the _VtblGap
 * placeholder methods keep every declared member at its matching vtable slot. Removing or
 * reordering the gaps would make calls land on the wrong COM methods.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;

namespace IWshRuntimeLibrary
{
    [ComImport]
    [Guid("F935DC23-1CF0-11D0-ADB9-00C04FD58A0B")]
    [DefaultMember("FullName")]
    [TypeIdentifier]
    public interface IWshShortcut
    {
        [DispId(0)]
        string FullName { [return: MarshalAs(UnmanagedType.BStr)] [DispId(0)] get; }

        /// <summary>
        /// Placeholder that holds vtable slots for unused members so that the members after it keep
        /// their positions.
        /// </summary>
        void _VtblGap1_2();

        [DispId(1001)]
        string Description { [DispId(1001)][return: MarshalAs(UnmanagedType.BStr)] get; [DispId(1001)][param: In][param: MarshalAs(UnmanagedType.BStr)] set; }

        void _VtblGap2_5();

        [DispId(1005)]
        string TargetPath { [DispId(1005)][return: MarshalAs(UnmanagedType.BStr)] get; [DispId(1005)][param: In][param: MarshalAs(UnmanagedType.BStr)] set; }

        void _VtblGap3_2();

        [DispId(1007)]
        string WorkingDirectory { [DispId(1007)][return: MarshalAs(UnmanagedType.BStr)] get; [DispId(1007)][param: In][param: MarshalAs(UnmanagedType.BStr)] set; }

        void _VtblGap4_1();

        [DispId(2001)]
        void Save();
    }
}
