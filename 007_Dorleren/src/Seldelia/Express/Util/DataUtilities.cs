/*
 * Turns HTML into plain text with HtmlAgilityPack. StripHtml puts a bullet before each list item
 * and collapses repeated whitespace. ParseHtmlDocument drops elements that are not shown, unwraps
 * inline tags, and turns block elements and line breaks into newlines. Both select nodes through
 * SafeSelectNodes, which parses the document again before each query.
 */
using HtmlAgilityPack;
using System.Linq;
using System.Text.RegularExpressions;

namespace Dorleren.Omt.Express.Util
{
    public static class DataUtilities
    {
        public static string StripHtml(this string text)
        {
            // Null gives an empty string rather than an exception; ParseHtmlDocument has no such
            // check.
            if (text == null)
            {
                return string.Empty;
            }

            var doc = new HtmlDocument();
            doc.LoadHtml(text);

            foreach (HtmlNode node in doc.SafeSelectNodes("//li"))
            {
                if (!string.IsNullOrWhiteSpace(node.InnerText))
                {
                    // Setting InnerHtml to the item's text replaces any nested markup, so "<li>
                    // <b>Fast</b> </li>" becomes "• Fast".
                    node.InnerHtml = "• " + node.InnerText.Trim();
                }
            }

            // Entities are decoded after the text is taken from the markup, so an encoded "&lt;"
            // ends up as a literal "<".
            return HtmlEntity.DeEntitize(doc.DocumentNode.InnerText).StripExtraWhitespace();
        }

        public static string ParseHtmlDocument(string text)
        {
            // html.agility doesn't handle CR and LF characters, and removes them.
            // Remove them before parsing the document.
            text = text.Replace("\r", "").Replace("\n", " ");

            var doc = new HtmlDocument();
            doc.LoadHtml(text);

            foreach (HtmlNode node in doc.SafeSelectNodes("//comment() | //script | //style | //head | //title"))
            {
                node.ParentNode.RemoveChild(node);
            }

            // The list is reversed so that nested inline tags are handled innermost first. Each
            // tag's children are moved in front of it before it is removed, which keeps their text
            // in place.
            foreach (HtmlNode node in doc.SafeSelectNodes("//span | //label | //b | //i").Reverse())
            {
                foreach (HtmlNode child in node.ChildNodes.ToList())
                {
                    node.ParentNode.InsertBefore(child, node);
                }
                node.ParentNode.RemoveChild(node);
            }

            foreach (HtmlNode node in doc.SafeSelectNodes("//p | //div | //h1 | //h2 | //h3 | //h4"))
            {
                // Only an element whose first direct text child has non-blank content gets
                // newlines on both sides. An element holding only child elements gets none.
                HtmlNode textNode = node.SelectSingleNode("text()");
                if (textNode != null && textNode.InnerHtml.Trim() != "")
                {
                    node.ParentNode.InsertBefore(doc.CreateTextNode(System.Environment.NewLine), node);
                    node.ParentNode.InsertAfter(doc.CreateTextNode(System.Environment.NewLine), node);
                }
            }

            foreach (HtmlNode node in doc.SafeSelectNodes("//br"))
            {
                node.ParentNode.ReplaceChild(doc.CreateTextNode(System.Environment.NewLine), node);
            }

            return HtmlEntity.DeEntitize(doc.DocumentNode.InnerText).Trim();
        }

        // reload the document before selecting the nodes to work around bug where nodes already removed are selected
        private static HtmlNodeCollection SafeSelectNodes(this HtmlDocument doc, string selector)
        {
            // Writing the tree out and parsing it again drops nodes that an earlier loop detached.
            doc.LoadHtml(doc.DocumentNode.WriteTo());
            // No match gives an empty collection, so the callers' foreach loops need no null
            // check.
            return doc.DocumentNode.SelectNodes(selector) ?? new HtmlNodeCollection(null);
        }

        private static string StripExtraWhitespace(this string source)
        {
            // The backreference collapses a run of one repeated whitespace character or CRLF pair
            // into a single one, so three spaces become one. Mixed runs, such as a space followed
            // by a tab, are left as they are.
            return Regex.Replace(source, @"([\s]|\r\n)\1+", "$1");
        }
    }
}
