/*
 * Adds up sequences as ulong starting from 0, so an empty sequence sums to 0.
 */
namespace Utilities;

public static class SumExtensions
{
    public static ulong Sum<T>(this IEnumerable<T> source, Func<T, ulong> summer) =>
        source.Aggregate(0UL, (c, i) => c + summer(i));

    public static ulong Sum(this IEnumerable<ulong> source) =>
        source.Aggregate(0UL, (c, i) => c + i);
}
