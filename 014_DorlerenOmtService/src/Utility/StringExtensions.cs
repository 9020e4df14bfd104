namespace Dorleren.Omt.Service.Utility
{
    /// <summary>
    /// Provides extension methods for strings.
    /// </summary>
    public static class StringExtensions
    {
        /// <summary>
        /// Returns null when the string is empty.
        /// </summary>
        /// <param name="value">The string.</param>
        /// <returns>The null or the string</returns>
        public static string DefaultIfEmpty(this string value)
        {
            // Whitespace-only strings also become null, not just empty ones.
            return string.IsNullOrWhiteSpace(value) ? null : value;
        }
    }
}
