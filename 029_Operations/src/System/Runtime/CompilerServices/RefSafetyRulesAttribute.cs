#pragma warning disable 436 //The searched-for type is defined in an assembly that is not referenced

namespace System.Runtime.CompilerServices
{
    /// <summary>
    /// Explicitly declared version of the compiler-synthesized RefSafetyRulesAttribute.
    /// The compiler does not
    /// synthesize the attribute if it exists on the current compilation.
    /// </summary>
    [AttributeUsage(AttributeTargets.Module, AllowMultiple = false, Inherited = false)]
    internal sealed partial class RefSafetyRulesAttribute : Attribute
    {
        /// <summary>Initialize a new instance of the <see cref="T:System.Runtime.CompilerServices.RefSafetyRulesAttribute" /> class.</summary>
        /// <param name="version">The syntax version at the point in code that created this instance.</param>
        public RefSafetyRulesAttribute(int version) => this.Version = version;
    }
}
