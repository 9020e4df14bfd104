using System;

namespace Dorleren.Omt.Service.Utility
{
    /// <summary>
    /// Simple in-app hyperlink meant to usually navigate to a web page
    /// in a web browser but sometimes to other places within the application.
    /// </summary>
    /// <remarks>
    /// The link description determines what it purpose/function will be.
    /// This should transition to some type of URI scheme that Windows can
    /// use for all OMT links so that when websites are saved the
    /// information will still be valid on the same computer and across
    /// computers.  For instance, the "add product" link is invalid when
    /// the url is saved to bookmarks on a different computer.  There are
    /// have been previous attempts to for link description magic that should
    /// be avoided where possible or made explicit when absolutely necessary.
    /// </remarks>
    public interface IHyperlink
    {
        /// <summary>
        /// Descprition of what product, functionality the link provides.
        /// </summary>
        string Description { get; }

        /// <summary>
        /// Target URL.
        /// </summary>
        Uri Url { get; }
    }
}
