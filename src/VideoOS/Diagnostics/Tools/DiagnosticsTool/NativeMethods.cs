/*
 * Declares the Win32 pieces that the single-instance handshake uses: the broadcast handle,
 * PostMessage and a message id registered by name.
 */
using System;
using System.Runtime.InteropServices;

namespace VideoOS.Diagnostics.Tools.DiagnosticsTool
{
    internal class NativeMethods
    {
        // Win32 
        public static readonly IntPtr HWND_BROADCAST = new IntPtr(0xffff);

        [DllImport("user32")]
        public static extern bool PostMessage(IntPtr hwnd,
                                              int msg,
                                              IntPtr wparam,
                                              IntPtr lparam);
        [DllImport("user32")]
        public static extern int RegisterWindowMessage(string message);

        // used to message MainWindow
        public static readonly int WM_BRINGDIAGNOSTICSTOOLTOFRONT =
                           NativeMethods.RegisterWindowMessage("WM_BRINGDIAGNOSTICSTOOLTOFRONT");
    }
}
