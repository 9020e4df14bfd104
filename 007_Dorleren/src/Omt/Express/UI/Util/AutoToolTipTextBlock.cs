using System.Windows;
using System.Windows.Controls;

namespace Dorleren.Omt.Express.UI.Util
{
    /// <summary>
    /// A text block that shows its whole text as a tool tip when the text does not fit and is
    /// trimmed.
    /// </summary>
    public class AutoToolTipTextBlock : TextBlock
    {
        public AutoToolTipTextBlock()
        {
            TextTrimming = TextTrimming.CharacterEllipsis;
            SizeChanged += (s, e) => UpdateToolTip();
        }

        private void UpdateToolTip()
        {
            // The whole text is measured in a copy, so this block's own layout is left alone.
            var whole = new TextBlock { Text = Text, FontFamily = FontFamily, FontSize = FontSize, FontStyle = FontStyle, FontWeight = FontWeight, FontStretch = FontStretch };
            whole.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
            ToolTip = whole.DesiredSize.Width > ActualWidth ? Text : null;
        }
    }
}
