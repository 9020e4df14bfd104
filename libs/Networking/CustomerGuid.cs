using System;

namespace Networking
{
    /// <summary>
    /// The id of a signed-in customer account; the services that act for an account are resolved
    /// with it (Func&lt;CustomerGuid, T&gt;).
    /// </summary>
    public sealed class CustomerGuid : IEquatable<CustomerGuid>
    {
        public CustomerGuid(Guid guid)
        {
            Guid = guid;
        }

        public Guid Guid { get; }

        public bool Equals(CustomerGuid other) => other != null && other.Guid == Guid;

        public override bool Equals(object obj) => Equals(obj as CustomerGuid);

        public override int GetHashCode() => Guid.GetHashCode();

        public override string ToString() => Guid.ToString();
    }
}
