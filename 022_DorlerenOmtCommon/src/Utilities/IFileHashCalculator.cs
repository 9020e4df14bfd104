/*
 * Computes a hash of the file at a path, returned as text.
 */
namespace Dorleren.Omt.Common.Utilities
{
    public interface IFileHashCalculator
    {
        string Compute(string filePath);
    }
}
