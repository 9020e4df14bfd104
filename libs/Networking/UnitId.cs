using System;

namespace Networking
{
    /// <summary>
    /// The unit id of one device; the services that act for a device are resolved with it
    /// (Func&lt;UnitId, T&gt;).
    /// </summary>
    public sealed class UnitId : IEquatable<UnitId>
    {
        public UnitId(uint value)
        {
            Value = value;
        }

        public uint Value { get; }

        public bool Equals(UnitId other) => other != null && other.Value == Value;

        public override bool Equals(object obj) => Equals(obj as UnitId);

        public override int GetHashCode() => Value.GetHashCode();

        public override string ToString() => Value.ToString();
    }
}
