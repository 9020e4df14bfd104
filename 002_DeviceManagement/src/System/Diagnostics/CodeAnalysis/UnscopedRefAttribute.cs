/*
 * Defines UnscopedRefAttribute in the namespace where the C# compiler looks for it by name.
 */
namespace System.Diagnostics.CodeAnalysis
{
    /// <summary>
    /// Usable once per method, parameter or property.
    /// </summary>
    [global::System.AttributeUsageAttribute(global::System.AttributeTargets.Method | global::System.AttributeTargets.Parameter | global::System.AttributeTargets.Property, AllowMultiple = false, Inherited = false)]
    internal sealed class UnscopedRefAttribute : Attribute
    {
        public UnscopedRefAttribute()
        {
        }
    }
}
