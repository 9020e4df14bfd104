/*
 * Declares the public readonly fields carried by the nullable, nullable-context and
 * ref-safety-rules attributes, one field in each partial class.
 */
namespace System.Runtime.CompilerServices
{
    /// <summary>
    /// The values the compiler's attributes carry.
    /// </summary>
    internal sealed partial class NullableAttribute
    {
        public readonly byte[] NullableFlags;
    }

    internal sealed partial class NullableContextAttribute
    {
        public readonly byte Flag;
    }

    internal sealed partial class RefSafetyRulesAttribute
    {
        public readonly int Version;
    }
}
