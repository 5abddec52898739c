/*
 * Declares two sequential-layout structs for interop with Win32. ProcessEntry32 matches the
 * Toolhelp record for one process in a snapshot, and SYSTEMTIME holds a Win32 date and time.
 */
using System;
using System.Runtime.InteropServices;

namespace RegCoreLib
{
    //http://msdn.microsoft.com/en-us/library/windows/desktop/ms684838(v=vs.85).aspx
    [StructLayout(LayoutKind.Sequential)]
    public struct ProcessEntry32
    {
        /// <summary>
        /// Must be set to the struct's marshaled size before a Toolhelp process call fills it.
        /// </summary>
        public uint Size;
        public uint Usage;
        public uint ID;
        public IntPtr DefaultHeapID;
        public uint ModuleID;
        public uint Threads;
        public uint ParentProcessID;
        public int PriorityClassBase;
        public uint Flags;

        /// <summary>
        /// Fixed inline buffer of 256 characters, matching the native record's file name array.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string ExeFilename;
    };
    [StructLayout(LayoutKind.Sequential)]
    public struct SYSTEMTIME
    {
        /// <summary>
        /// Each field is declared short but marshaled as an unsigned 16-bit WORD, the type the
        /// native struct uses.
        /// </summary>
        [MarshalAs(UnmanagedType.U2)]
        public short Year;
        [MarshalAs(UnmanagedType.U2)]
        public short Month;
        [MarshalAs(UnmanagedType.U2)]
        public short DayOfWeek;
        [MarshalAs(UnmanagedType.U2)]
        public short Day;
        [MarshalAs(UnmanagedType.U2)]
        public short Hour;
        [MarshalAs(UnmanagedType.U2)]
        public short Minute;
        [MarshalAs(UnmanagedType.U2)]
        public short Second;
        [MarshalAs(UnmanagedType.U2)]
        public short Milliseconds;
    }
}
