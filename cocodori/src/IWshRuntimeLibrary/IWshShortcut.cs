using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Runtime.InteropServices;

namespace IWshRuntimeLibrary {
    /// <summary>
    /// Declares the Windows Script Host shortcut interface. [TypeIdentifier] with this GUID lets it
    /// stand for the COM type. Calls go through the interface's vtable, so each member keeps its
    /// slot: the _VtblGap members stand for the slots of the members not declared here.
    /// </summary>
    [ComImport]
    [DefaultMember("FullName")]
    [TypeIdentifier]
    [Guid("F935DC23-1CF0-11D0-ADB9-00C04FD58A0B")]
    public interface IWshShortcut
    {
        void _VtblGap1_1();    // FullName (get)

        [DispId(1000)]
        string Arguments {
            [DispId(1000)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [DispId(1000)]
            [param: In]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }

        [DispId(1001)]
        string Description {
            [DispId(1001)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [DispId(1001)]
            [param: In]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }

        void _VtblGap2_5();    // Hotkey, IconLocation (get, set), RelativePath (set)

        [DispId(1005)]
        string TargetPath
        {
            [DispId(1005)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [DispId(1005)]
            [param: In]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }

        void _VtblGap3_2();    // WindowStyle (get, set)

        [DispId(1007)]
        string WorkingDirectory {
            [DispId(1007)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [DispId(1007)]
            [param: In]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }

        void _VtblGap4_1();    // Load

        /// <summary>
        /// Writes the shortcut file with the properties set above.
        /// </summary>
        [DispId(2001)]
        void Save();
    }
}
