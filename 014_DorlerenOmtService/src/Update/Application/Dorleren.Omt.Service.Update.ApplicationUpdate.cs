/*
 * Describes an application update as an IUpdate with a name, new version, required and
 * silent-install flags, and a downloadable payload.
 */
using System;
using Dorleren.Omt.Service.Download;

namespace Dorleren.Omt.Service.Update.Application
{
    public interface IApplicationUpdate : IUpdate
    {
        string ApplicationName { get; }

        string NewVersionNumber { get; }

        bool IsRequiredUpdate { get; }

        bool CanInstallSilently { get; }

        [Obsolete("Use Downloadable instead")]
        string FileName { get; }

        IDownloadable Downloadable { get; }
    }
}
