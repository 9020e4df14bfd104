/*
 * Two-letter country codes kept as const, so they can be used in switch cases.
 */
namespace Dorleren.Omt.Service.Util
{
    public static class CountryCode
    {
        public const string China = "CN";
        public const string Korea = "KR";
    }
}
