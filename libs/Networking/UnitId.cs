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
            Id = value;
        }

        public uint Id { get; }

        public bool Equals(UnitId other) => other != null && other.Id == Id;

        public override bool Equals(object obj) => Equals(obj as UnitId);

        public override int GetHashCode() => Id.GetHashCode();

        public override string ToString() => Id.ToString();
    }
}
