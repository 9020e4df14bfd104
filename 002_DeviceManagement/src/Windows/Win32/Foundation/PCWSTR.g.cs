#pragma warning disable 1591

namespace Windows.Win32.Foundation
{
    // https://docs.microsoft.com/en-us/windows/win32/winprog/windows-data-types#PSTR-and-PCSTR
    [global::System.Diagnostics.DebuggerDisplay("{" + nameof(DebuggerDisplay) + "}")]
    internal readonly unsafe struct PCWSTR : global::System.IEquatable<PCWSTR>
    {
        internal readonly char* Value;

        internal PCWSTR(char* value)
        {
            this.Value = value;
        }

        public static explicit operator char*(PCWSTR value) => value.Value;

        public static implicit operator PCWSTR(char* value) => new PCWSTR(value);

        public bool Equals(PCWSTR other) => (nint)this.Value == (nint)other.Value;

        public override bool Equals(object obj) => obj is PCWSTR other && this.Equals(other);

        public override int GetHashCode() => (int)this.Value;

        internal int Length
        {
            get
            {
                if (Value == null)
                    return 0;
                char* ptr = Value;
                while (*ptr != 0)
                {
                    ptr++;
                }
                return checked((int)(ptr - Value));
            }
        }

        public override string ToString() => this.Value == null ? null : new string(this.Value);

        internal global::System.ReadOnlySpan<char> AsSpan() => this.Value == null ? default : new global::System.ReadOnlySpan<char>(this.Value, this.Length);

        private string DebuggerDisplay => this.ToString();
    }
}

#pragma warning restore 1591
