/*
 * Yields every element of a sequence except the last by holding one element back and emitting it
 * only once a successor has been read.
 */
namespace Utilities;

public static class EnumerableExtensions
{
    public static IEnumerable<T> SkipLast<T>(this IEnumerable<T> source)
    {
        using var enumerator = source.GetEnumerator();
        enumerator.MoveNext();
        var value = enumerator.Current;
        while (enumerator.MoveNext())
        {
            yield return value;
            value = enumerator.Current;
        }
    }
}
