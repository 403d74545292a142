/*
 * Declares P/Invoke signatures for three user32 functions: one reads a window's class name into a
 * buffer, one brings a window to the foreground, and one walks a thread's windows through a
 * callback.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace MusicBuddy.Other
{
    internal class NativeMethods
    {
        [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern int GetClassName(IntPtr hWnd, StringBuilder lpClassName, int nMaxCount);

        [DllImport("user32.dll")]
        public static extern bool SetForegroundWindow(IntPtr hWnd);

        [DllImport("user32.dll")]
        public static extern bool EnumThreadWindows(
          uint dwThreadId,
          NativeMethods.EnumThreadDelegate lpfn,
          IntPtr lParam);

        /// <summary>
        /// If the callback returns false, the enumeration stops.
        /// </summary>
        public delegate bool EnumThreadDelegate(IntPtr hWnd, IntPtr lParam);
    }
}
