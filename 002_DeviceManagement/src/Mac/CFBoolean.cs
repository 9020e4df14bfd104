using System;
using System.Runtime.InteropServices;

namespace DeviceManagement.Mac
{
    internal class CFBoolean : OwnedCFObject
    {
        private readonly Lazy<bool> _value;

        public CFBoolean()
        {
            // The native value is read lazily on first access to Value, so a handle must be set
            // before then, as the IntPtr constructor does.
            _value = new Lazy<bool>(() => CFBooleanGetValue(this));
        }
        public CFBoolean(bool value)
        {
            // Wraps a managed bool only; no native call is made.
            _value = new Lazy<bool>(() => value);
        }
        public CFBoolean(IntPtr handle) : this()
        {
            SetHandle(handle);
        }

        [DllImport("CoreFoundation.framework/CoreFoundation", EntryPoint = "CFBooleanGetValue")]
        [return: MarshalAs(UnmanagedType.I1)]
        private static extern bool CFBooleanGetValue(CFObject cfBool);

        /// <summary>
        /// Cached after the first read.
        /// </summary>
        public bool Value => _value.Value;
    }
}
