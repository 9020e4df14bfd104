#pragma warning disable 1591

namespace Windows.Win32.Foundation
{
    // https://docs.microsoft.com/en-us/windows/win32/winprog/windows-data-types#HWND
    [global::System.Diagnostics.DebuggerDisplay("{Value}")]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.CsWin32", "0.3.18-beta+dc807e7787")]
    internal readonly struct HWND : global::System.IEquatable<HWND>
    {
        internal readonly nint Value;

        internal HWND(nint value)
        {
            this.Value = value;
        }

        internal static HWND Null => default;
        internal bool IsNull => (global::System.IntPtr)this.Value == default;

        public static implicit operator nint(HWND value) => value.Value;

        public static explicit operator HWND(nint value) => new HWND(value);

        public static bool operator ==(HWND left, HWND right) => (global::System.IntPtr)left.Value == right.Value;

        public static bool operator !=(HWND left, HWND right) => !(left == right);

        public bool Equals(HWND other) => (global::System.IntPtr)this.Value == other.Value;

        public override bool Equals(object obj) => obj is HWND other && this.Equals(other);

        public override int GetHashCode() => this.Value.GetHashCode();
    }
}

#pragma warning restore 1591
