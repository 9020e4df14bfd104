#pragma warning disable 436 //The searched-for type is defined in an assembly that is not referenced

namespace System.Runtime.CompilerServices
{
    /// <summary>
    /// Explicitly declared version of the compiler-synthesized NullableAttribute.
    /// The compiler does not
    /// synthesize the attribute if it exists on the current compilation.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property | AttributeTargets.Event | AttributeTargets.Field | AttributeTargets.Parameter | AttributeTargets.ReturnValue | AttributeTargets.GenericParameter, AllowMultiple = false, Inherited = false)]
    internal sealed partial class NullableAttribute : Attribute
    {
        /// <summary>Initializes the attribute with a table of nullability flags for a type.</summary>
        /// <param name="nullabilityFlags">The table of nullability flags to associate with the type.</param>
        public NullableAttribute(byte[] nullabilityFlags) => NullableFlags = nullabilityFlags;

        /// <summary>Initializes the attribute with a simple nullability flag for a type.</summary>
        /// <param name="nullabilityFlag">The nullability flag to associate with the type.</param>
        public NullableAttribute(byte nullabilityFlag) => NullableFlags = new byte[] { nullabilityFlag };
    }
}
