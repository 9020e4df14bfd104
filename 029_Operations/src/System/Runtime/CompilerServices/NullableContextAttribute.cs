#pragma warning disable 436 //The searched-for type is defined in an assembly that is not referenced

namespace System.Runtime.CompilerServices
{
    /// <summary>
    /// Explicitly declared version of the compiler-synthesized NullableContextAttribute.
    /// The compiler does not
    /// synthesize the attribute if it exists on the current compilation.
    /// </summary>
    [AttributeUsage(AttributeTargets.Delegate | AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Interface | AttributeTargets.Method, AllowMultiple = false, Inherited = false)]
    internal sealed partial class NullableContextAttribute : Attribute
    {
        /// <summary>Initializes the attribute with the specified nullability flags to use as the default for a member or type.</summary>
        /// <param name="nullabilityFlag">The nullability flag to use as the default for a member or type.</param>
        public NullableContextAttribute(byte nullabilityFlag) => Flag = nullabilityFlag;
    }
}
