/*
 * Wraps CoreFoundation strings and exposes their text through Value. An OwnedCFString built from a
 * managed string keeps that string and returns it unchanged. Every other instance converts the
 * native string on its first read and caches the result, so later reads make no native calls.
 */
using System;
using System.Runtime.InteropServices;
using Microsoft.Win32.SafeHandles;

namespace DeviceManagement.Mac
{
    class OwnedCFString : CFString
    {
        private readonly string _value;

        public OwnedCFString() : base(true)
        {
        }

        public OwnedCFString(string value) : this()
        {
            this._value = value;
            this.SetHandle(__CFStringMakeConstantString(value));
        }

        /// <summary>
        /// The fallback covers instances built by the parameterless constructor, such as those
        /// returned from native calls, which have no managed copy. Those go through the lazy
        /// conversion.
        /// </summary>
        public override string Value => this._value ?? base.Value;

        [DllImport(Constants.CoreFoundationLibrary)]
        private static extern IntPtr __CFStringMakeConstantString(string str);
    }

    class UnownedCFString : CFString
    {
        public UnownedCFString() : base(false)
        {
        }
    }

    internal abstract partial class CFString : CFObject
    {
        private readonly Lazy<string> _value;

        protected CFString(bool ownsHandle) : base(ownsHandle)
        {
            // Lazy defers the native conversion until Value is first read. A wrapper that is never
            // read, or that holds an invalid handle for a missing key and is not read, costs no
            // native call.
            this._value = new Lazy<string>(this.GetString);
        }

        public virtual string Value => this._value.Value;

        [DllImport(Constants.CoreFoundationLibrary)]
        private static extern IntPtr CFStringGetLength(CFString theString);

        [DllImport(Constants.CoreFoundationLibrary)]
        private static unsafe extern bool CFStringGetCString(
            CFString theString,
            byte* buffer,
            IntPtr bufferSize,
            CFStringEncoding encoding);
    }
}
