/*
 * Finds child elements by local name alone, ignoring namespace, for a single container or a
 * sequence of containers.
 */
namespace Dorleren.Omt.Util.Xml.Linq
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml.Linq;

    public static class XContainerExtensions
    {
        public static XElement ElementAnyNS(this XContainer source, string localName)
        {
            // Only direct children are checked, with an ordinal, case-sensitive match; returns
            // null when none matches.
            return source.Elements().FirstOrDefault(e => e.Name.LocalName.Equals(localName));
        }

        public static IEnumerable<XElement> ElementsAnyNS(this XContainer source, string localName)
        {
            return source.Elements().Where(e => e.Name.LocalName.Equals(localName));
        }

        public static IEnumerable<XElement> ElementsAnyNS(this IEnumerable<XContainer> source, string localName)
        {
            // Children of every container are gathered in source order before filtering.
            return source.Elements().Where(e => e.Name.LocalName.Equals(localName));
        }
    }

}
