using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace System.Runtime.CompilerServices
{
    /// <summary>
    /// Allows a C# 9.0 compiler to work with init-only properties.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public record IsExternalInit
    {
    }
}
