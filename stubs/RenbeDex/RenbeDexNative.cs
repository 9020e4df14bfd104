// Stand-in for the native C++ side of RenbeDex: the std strings, the thr cancel functor, the glo IOLink
// device link, the ANT device manager bridge and the module's string helpers. It is a device link with
// no device behind it: opening a link answers none, so the managed RenbeDex code reports no device.
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace std
{
    /// <summary>A native narrow string: characters held in unmanaged memory.</summary>
    public struct @string
    {
        public IntPtr Text;
        public uint Length;
    }

    /// <summary>A native wide string: UTF-16 characters held in unmanaged memory.</summary>
    public struct wstring
    {
        public IntPtr Text;
        public uint Length;

        public override string ToString()
        {
            return Text == IntPtr.Zero ? string.Empty : Marshal.PtrToStringUni(Text, (int)Length);
        }
    }
}

namespace thr
{
    /// <summary>The native functor a transfer polls to learn whether it was cancelled.</summary>
    public struct CancelRequestedFunctor_t
    {
        public bool Requested;
    }
}

namespace glo
{
    /// <summary>The native link to a device in Dorleren mode.</summary>
    public struct IOLink
    {
        /// <summary>Opens the link at a USB device path; null, since no device answers here.</summary>
        public static unsafe IOLink* Open(std.wstring* ioPath)
        {
            return null;
        }

        /// <summary>Sends one command over an open link.</summary>
        public static unsafe void Request(IOLink* link, string command, string path, Action<long, long> progress)
        {
            throw new IOException("No device answers on the RenbeDex link.");
        }
    }
}

/// <summary>The native bridge that reaches devices in Dorleren mode over an ANT stick.</summary>
public struct AntDeviceManagerBridge
{
    /// <summary>The link to the bridge's device; null, since no device answers here.</summary>
    public static unsafe glo.IOLink* GetIOLink(AntDeviceManagerBridge* bridge)
    {
        return null;
    }

    public static unsafe void Destroy(AntDeviceManagerBridge* bridge)
    {
    }
}

/// <summary>The native module's string helpers.</summary>
public static class Module1
{
    /// <summary>Appends count UTF-16 characters to a native narrow string.</summary>
    public static unsafe void std_basic_string_char_insert(std.@string* os, char* chars, uint count)
    {
        string text = (os->Text == IntPtr.Zero ? string.Empty : Marshal.PtrToStringUni(os->Text, (int)os->Length)) + new string(chars, 0, (int)count);
        Assign(&os->Text, &os->Length, text);
    }

    /// <summary>Sets a native wide string to count UTF-16 characters.</summary>
    public static unsafe void std_basic_wstring_assign(std.wstring* os, char* chars, uint count)
    {
        Assign(&os->Text, &os->Length, new string(chars, 0, (int)count));
    }

    private static unsafe void Assign(IntPtr* text, uint* length, string value)
    {
        if (*text != IntPtr.Zero)
        {
            Marshal.FreeHGlobal(*text);
        }
        *text = Marshal.StringToHGlobalUni(value);
        *length = (uint)value.Length;
    }
}
