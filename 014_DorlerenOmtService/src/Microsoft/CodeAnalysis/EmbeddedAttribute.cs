namespace Microsoft.CodeAnalysis
{
    /// <summary>
    /// Indicates that the attributed type is to be embedded in consumer assemblies.
    /// </summary>
    internal sealed class EmbeddedAttribute : System.Attribute
    {
    }

}
namespace System.Runtime.CompilerServices
{
    /// <summary>
    /// Indicates that compiler support for a particular feature is required to use the attributed API.
    /// </summary>
    [System.AttributeUsage(AttributeTargets.Class | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event | AttributeTargets.Parameter | AttributeTargets.ReturnValue | AttributeTargets.GenericParameter, AllowMultiple = false, Inherited = false)]
    internal sealed class NullableAttribute : System.Attribute
    {
        /// <summary>
        /// Holds one nullability flag for each type position in the signature.
        /// </summary>
        public readonly byte[] NullableFlags;
        /// <summary>
        /// In the single-byte form, that one flag applies to every type position.
        /// </summary>
        public NullableAttribute(byte c) { NullableFlags = new byte[] { c }; }
        public NullableAttribute(byte[] c) { NullableFlags = c; }
    }
}
namespace System.Runtime.CompilerServices
{
    /// <summary>
    /// Indicates that compiler support for a particular feature is required to use the
    /// attributed API.
    /// </summary>
    [System.AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Method | AttributeTargets.Interface | AttributeTargets.Delegate, AllowMultiple = false, Inherited = false)]
    internal sealed class NullableContextAttribute : System.Attribute
    {
        /// <summary>
        /// This is the default nullability for the members inside. A member's own NullableAttribute
        /// takes precedence over it.
        /// </summary>
        public readonly byte Flag;
        public NullableContextAttribute(byte c) { Flag = c; }
    }
}
