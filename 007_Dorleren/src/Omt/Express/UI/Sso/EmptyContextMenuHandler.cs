using CefSharp;
using CefSharp.Handler;

namespace Dorleren.Omt.Express.UI.Sso
{
    /// <summary>
    /// Keeps the embedded browser's context menu from showing: every request for it is handled
    /// with no menu.
    /// </summary>
    public class EmptyContextMenuHandler : ContextMenuHandler
    {
        public override bool RunContextMenu(IWebBrowser browser) => true;
    }
}
