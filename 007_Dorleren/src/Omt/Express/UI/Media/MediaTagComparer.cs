/*
 * Orders strings ordinally after removing a leading "The " (matched case-insensitively in the
 * current culture), so "The Beatles" sorts as "Beatles".
 */
using System;
using System.Collections.Generic;

namespace Dorleren.Omt.Express.UI.Media
{
    public class MediaTagComparer : IComparer<string>
    {
        
        public virtual int Compare(string x, string y)
        {
            var xValue = x != null && x.StartsWith("The ", StringComparison.CurrentCultureIgnoreCase)
                ? x.Substring(4)
                : x;
            var yValue = y != null && y.StartsWith("The ", StringComparison.CurrentCultureIgnoreCase)
                ? y.Substring(4)
                : y;

            // Null inputs pass through unchanged, and CompareOrdinal ranks null before any string.
            return string.CompareOrdinal(xValue, yValue);
        }

    }
}
