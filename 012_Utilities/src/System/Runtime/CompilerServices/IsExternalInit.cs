/*
 * Supplies the marker type the C# compiler requires before it will emit init-only setters and
 * records.
 */
namespace System.Runtime.CompilerServices;

public class IsExternalInit
{
}
