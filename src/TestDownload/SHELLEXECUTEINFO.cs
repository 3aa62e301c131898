/*
 * Carries the arguments of one shell launch to ShellExecuteEx. The fields keep the native order,
 * and the strings marshal as text pointers whose width CharSet.Auto picks, which is wide on
 * Windows.
 */
using System;
using System.Runtime.InteropServices;

namespace TestDownload
{
    /// <summary>
    /// The Win32 SHELLEXECUTEINFO structure that shell32's ShellExecuteEx takes, in its native layout.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
    public struct SHELLEXECUTEINFO
    {
        /// <summary>
        /// Must hold the struct's byte size, as Marshal.SizeOf gives it, before the call.
        /// </summary>
        public int cbSize;
        public uint fMask;
        public IntPtr hwnd;
        [MarshalAs(UnmanagedType.LPTStr)] public string lpVerb;
        [MarshalAs(UnmanagedType.LPTStr)] public string lpFile;
        [MarshalAs(UnmanagedType.LPTStr)] public string lpParameters;
        [MarshalAs(UnmanagedType.LPTStr)] public string lpDirectory;
        public int nShow;
        public IntPtr hInstApp;
        public IntPtr lpIDList;
        [MarshalAs(UnmanagedType.LPTStr)] public string lpClass;
        public IntPtr hkeyClass;
        public uint dwHotKey;
        public IntPtr hIcon;
        public IntPtr hProcess;
    }
}
