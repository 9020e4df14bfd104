using System;

#pragma warning disable 436 //The searched-for type is defined in an assembly that is not referenced

namespace Microsoft.CodeAnalysis
{
    /// <summary>
    /// Explicitly declared version of the compiler-synthesized EmbeddedAttribute.
    /// The compiler does not synthesize the attribute
    /// if it exists on the current compilation.
    /// </summary>
    internal sealed class EmbeddedAttribute : Attribute
    {
    }
}
