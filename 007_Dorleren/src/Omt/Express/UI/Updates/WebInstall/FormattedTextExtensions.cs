namespace Dorleren.Omt.Express.UI.Updates.WebInstall
{
    /// <summary>
    /// Marks text for the bold run that FormattedTextBlock makes of &lt;b&gt; tags.
    /// </summary>
    public static class FormattedTextExtensions
    {
        public static string FormatAsBold(this string text) => $"<b>{text}</b>";
    }
}
