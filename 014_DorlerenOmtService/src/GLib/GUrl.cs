using System;

namespace Dorleren.Omt.Service.GLib
{
    public class GUrl
    {
        private static string Standardize(string path)
        {
            return path.Replace('\\', '/');
        }

        /// <summary>
        /// Combines link parts properly, trimming excess slashes in between.
        /// </summary>
        /// <param name="url1">AbsolutePath</param>
        /// <param name="url2">AbsolutePath, or Relative Path</param>
        /// <returns>Combined link string</returns>
        public static string SafeCombine(string url1, string url2)
        {
            string sAp1 = Standardize(url1);
            string sAp2 = Standardize(url2);

            // Then remove any leading and trailing '/'
            sAp1 = sAp1.Trim('/');
            sAp2 = sAp2.Trim('/');

            return $"{sAp1}/{sAp2}";
        }

        /// <summary>
        /// Combines link parts properly, trimming excess slashes in between.
        /// </summary>
        /// <param name="url1">AbsolutePath</param>
        /// <param name="url2">AbsolutePath, or Relative Path</param>
        /// <returns>Combined link string</returns>
        public static string SafeCombine(string url1, string url2, string url3)
        {
            return SafeCombine(SafeCombine(url1, url2), url3);
        }

        public static string StripQueryString(string url)
        {
            if (!string.IsNullOrEmpty(url) && url.Contains("?"))
            {
                // Everything from the first '?' on is removed, including any fragment after it.
                return url.Substring(0, url.IndexOf('?'));
            }

            return url;
        }

        public static string GetHostAddress(string url)
        {
            // For example, "http://abc.com:8080/test/1.jpg", we will get "http://abc.com:8080"
            var uri = new Uri(url);
            return uri.GetLeftPart(UriPartial.Authority);
        }

        public static string GetRelativePath(string url)
        {
            // For example, "http://abc.com:8080/test/1.jpg", we will get "/test/1.jpg"
            var hostAddress = GetHostAddress(url);
            return url.Substring(hostAddress.Length);
        }
    }
}
