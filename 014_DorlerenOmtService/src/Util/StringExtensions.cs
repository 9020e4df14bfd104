namespace Dorleren.Omt.Service.Util
{
    public static class StringExtensions
    {
        /// <summary>
        /// string.IsNullOrWhiteSpace, called on the string.
        /// </summary>
        public static bool IsNullOrWhitespace(this string value) => string.IsNullOrWhiteSpace(value);
    }
}
