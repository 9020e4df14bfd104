/*
 * Wraps the Win32 PostMessage and RegisterWindowMessage calls. It also holds message ids that are
 * registered by name when the class is first used.
 */
using System;
using System.Runtime.InteropServices;

namespace Dorleren.Omt.Express.Util {
    public class ClientNativeMethods {
        [DllImport("user32", EntryPoint="PostMessage")]
        private static extern bool PostMessageNative(IntPtr hwnd, int msg, IntPtr wparam, IntPtr lparam);

        public static bool PostMessage(IntPtr hwnd, int msg, IntPtr wparam, IntPtr lparam, ref bool handled) {
            return PostMessageNative(hwnd, msg, wparam, lparam);
        }

        [DllImport("user32", EntryPoint="RegisterWindowMessage")]
        public static extern int RegisterWindowMessage(string message);

        /// <summary>
        /// RegisterWindowMessage returns the same id for the same string in every process, so
        /// another process can recognise this message when it is posted to HWND_BROADCAST.
        /// </summary>
        public static readonly int WM_RENUSHOWME = RegisterWindowMessage("WM_RENUSHOWME");

        public static readonly int WM_FMUSHOWME = RegisterWindowMessage("WM_FMUSHOWME");

        public const int HWND_BROADCAST = 0xffff;
        public const int WM_SOURCE_TRAY = 0x0001;
        public const int WM_SOURCE_CONNECT = 0x0002;
    }
}
