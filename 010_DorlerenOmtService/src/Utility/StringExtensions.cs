namespace Dorleren.Omt.Service.Utility
{
    public static class StringExtensions
    {
        /// <summary>
        /// Return the string if it is not empty otherwise return null.
        /// </summary>
        /// <param name="value">A string to test against empty.</param>
        /// <returns>Return the string value if it is not empty/null otherwise return null.</returns>
        public static string DefaultIfEmpty(this string value)
        {
            // Whitespace-only strings count as empty here and also return null.
            if (!string.IsNullOrWhiteSpace(value))
            {
                return value;
            }

            return null;
        }
    }
}
