/*
 * Rebuilds a TextBlock's text, written with <b> and <i> tags, into bold and italic runs, once,
 * when the block first loads; text that changes later is not reformatted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace Dorleren.Omt.Express.UI.Controls
{
    public sealed class FormattedTextBlock : TextBlock
    {
        private static readonly Regex SupportedTagsRegex = new Regex("(<b>|</b>|<i>|</i>)");
        private static readonly Regex AllClosingTagsRegex = new Regex("</.*?>");

        public FormattedTextBlock()
        {
            Loaded += OnLoaded;
        }

        private void OnLoaded(object sender, RoutedEventArgs routedEventArgs)
        {
            Loaded -= OnLoaded;

            var stack = new Stack<string>();
            // Only Run inlines supply text; any other inline is removed by the Clear below and is
            // not rebuilt.
            var allText = string.Join(string.Empty, Inlines.OfType<Run>().Select(i => i.Text));

            Inlines.Clear();

            // The capture group keeps the tags as their own segments: "a<b>b</b>" splits into "a",
            // "<b>", "b", "</b>" and a final empty string, which becomes an empty run.
            var segments = SupportedTagsRegex.Split(allText);
            foreach (var segment in segments)
            {
                if (AllClosingTagsRegex.IsMatch(segment))
                {
                    stack.Pop();
                }
                else if (SupportedTagsRegex.IsMatch(segment))
                {
                    stack.Push(segment);
                }
                else
                {
                    var run = new Run(segment);

                    // A run is bold or italic when that opening tag is anywhere on the stack, so
                    // nested tags combine.
                    if (stack.Contains("<b>"))
                    {
                        run.FontWeight = FontWeights.Bold;
                    }

                    if (stack.Contains("<i>"))
                    {
                        run.FontStyle = FontStyles.Italic;
                    }

                    Inlines.Add(run);
                }
            }
        }
    }
}
