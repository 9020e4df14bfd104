/*
 * A web widget: a URL, a processing flag, an event requesting reload, and a navigation callback.
 */
using System;

namespace Dorleren.Omt.Express.UI.Sso
{
    public interface IWebWidget
    {
        bool IsProcessing { get; }
        string Url { get; }
        event EventHandler RequestReload;
        void OnNavigatedAsync(Uri url);
    }
}
