/*
 * Declares P/Invoke entry points into Windows shell32, the HTML Help control, Shlwapi and WinINet.
 * Each enum carries only the values callers pass. The functions open a file or URL with the shell,
 * show a topic from a compiled help file, look up the program associated with a file type, and
 * check whether a URL answers. Strings marshal as UTF-16 through the W entry points.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace HwpToHwpxConverter.Controls
{
    /// <summary>
    /// 도움말에 쓰는 Windows 셸 함수
    /// </summary>
    internal static class NativeMethods
    {
        [Flags]
        public enum ASSOCF : uint
        {
            ASSOCF_NONE = 0x00000000,
        }

        public enum ASSOCSTR
        {
            ASSOCSTR_EXECUTABLE = 2,
        }

        public enum ShowCommands
        {
            SW_SHOW = 5,
        }

        public enum HTMLHelpCommand : uint
        {
            HH_DISPLAY_TOPIC = 0x0000,
        }

        [DllImport("shell32.dll", EntryPoint = "ShellExecuteW", CharSet = CharSet.Unicode)]
        public static extern IntPtr ShellExecute(IntPtr hwnd, string lpOperation, string lpFile, string lpParameters, string lpDirectory, ShowCommands nShowCmd);

        [DllImport("hhctrl.ocx", CharSet = CharSet.Unicode)]
        public static extern IntPtr HtmlHelpW(IntPtr hwndCaller, string pszFile, HTMLHelpCommand uCommand, IntPtr dwData);

        /// <summary>
        /// pcchOut is in and out: it passes the capacity of pszOut in characters and comes back
        /// with the length written, and a zero return means success.
        /// </summary>
        [DllImport("Shlwapi.dll", EntryPoint = "AssocQueryStringW", CharSet = CharSet.Unicode)]
        public static extern uint AssocQueryString(ASSOCF flags, ASSOCSTR str, string pszAssoc, string pszExtra, StringBuilder pszOut, ref uint pcchOut);

        [DllImport("wininet.dll", EntryPoint = "InternetCheckConnectionW", CharSet = CharSet.Unicode)]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool InternetCheckConnection(string lpszUrl, int dwFlags, int dwReserved);
    }
}
