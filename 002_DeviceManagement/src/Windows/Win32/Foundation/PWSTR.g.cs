#pragma warning disable 1591

using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;

namespace Windows.Win32.Foundation
{
    /// <summary>
    /// Used for `PWSTR` and `LPWSTR`, a mutable, null-terminated string of 16-bit Unicode characters.
    /// Use <see cref="PCWSTR"/> for an immutable, null-terminated string of 16-bit Unicode characters.
    /// https://docs.microsoft.com/en-us/windows/win32/winprog/windows-data-types#PSTR-and-PCSTR
    /// </summary>
    [DebuggerDisplay("{Value}")]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.CsWin32", "0.3.18-beta+dc807e7787")]
    internal readonly unsafe struct PWSTR : IEquatable<PWSTR>
    {
        internal readonly char* Value;

        internal PWSTR(char* value)
        {
            this.Value = value;
        }

        public static implicit operator char*(PWSTR value) => value.Value;

        public static implicit operator PWSTR(char* value) => new PWSTR(value);

        public static bool operator ==(PWSTR left, PWSTR right) => (nint)left.Value == (nint)right.Value;

        public static bool operator !=(PWSTR left, PWSTR right) => !(left == right);

        public bool Equals(PWSTR other) => (nint)this.Value == (nint)other.Value;

        public override bool Equals(object obj) => obj is PWSTR other && this.Equals(other);

        public override int GetHashCode() => (int)this.Value;

        public static implicit operator PCWSTR(PWSTR value) => new PCWSTR(value.Value);

        internal int Length => new PCWSTR(this.Value).Length;

        public override string ToString() => new PCWSTR(this.Value).ToString();

        internal global::System.Span<char> AsSpan() => this.Value == null ? default : new global::System.Span<char>(this.Value, this.Length);

        private string DebuggerDisplay => this.ToString();
    }
}

#pragma warning restore 1591
