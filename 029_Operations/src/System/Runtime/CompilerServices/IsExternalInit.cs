namespace System.Runtime.CompilerServices
{
    /// <summary>
    /// Lets the compiler emit init-only setters; declared here because several referenced
    /// assemblies expose one of their own.
    /// </summary>
    internal static class IsExternalInit
    {
    }
}
