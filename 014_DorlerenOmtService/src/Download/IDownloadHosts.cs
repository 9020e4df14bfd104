/*
 * Download host URIs, split into foreground and background lists, plus all hosts.
 */
using System;
using System.Collections.Generic;

namespace Dorleren.Omt.Service.Download
{
    public interface IDownloadHosts
    {
        IList<Uri> ForegroundHosts { get; }

        IList<Uri> BackgroundHosts { get; }

        IList<Uri> AllHosts { get; }
    }
}
