/*
 * Thin wrappers over the Win32 user32 calls for posting window messages and registering message
 * ids, with two custom ids registered when the class first initializes.
 */
using System;
using System.Runtime.InteropServices;

namespace Dorleren.Omt.Express.Util
{
    public class NativeMethods
    {
        //win32 api wrappers
        [DllImport("user32", EntryPoint = "PostMessage")]
        private static extern bool PostMessageNative(IntPtr hwnd, int msg, IntPtr wparam, IntPtr lparam);

        /// <summary>
        /// The handled flag is neither read nor changed; the result is PostMessage's boolean saying
        /// whether the message was queued.
        /// </summary>
        public static bool PostMessage(IntPtr hwnd, int msg, IntPtr wparam, IntPtr lparam, ref bool handled) //used when message is handled
        {
            return PostMessageNative(hwnd, msg, wparam, lparam);
        }

        [DllImport("user32")]
        public static extern int RegisterWindowMessage(string message);

        /// <summary>
        /// Windows returns the same id to every process that registers this string, so separate
        /// instances can exchange it.
        /// </summary>
        public static readonly int WM_RENUSHOWME = NativeMethods.RegisterWindowMessage("WM_RENUSHOWME");
        public static readonly int WM_FMUSHOWME = NativeMethods.RegisterWindowMessage("WM_FMUSHOWME");
        public const int HWND_BROADCAST = 0xffff;
        public const int WM_SOURCE_TRAY = 1;
        public const int WM_SOURCE_CONNECT = 2;
    }
}
