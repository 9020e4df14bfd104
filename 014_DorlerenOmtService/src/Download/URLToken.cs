namespace Dorleren.Omt.Service.Download
{
    /// <summary>
    /// Stand-in for the download token of the maker's content servers: the URL is used as it is, since the server
    /// stand-in serves its files without a token.
    /// </summary>
    public static class URLToken
    {
        public static string TokenizeUrl(string url) => url;
    }
}
