/*
 * Describes an app update as an IUpdate that exposes its id, developer, type, size, latest
 * version, permissions and whether those permissions changed.
 */
using System;
using Networking.ITServices.Dto.ConnectIq;

namespace Dorleren.Omt.Service.Update.ConnectIq
{
    public interface IIqItem : IUpdate
    {
        Guid AppId { get; }

        string DeveloperName { get; }

        AppType Type { get; }

        long Size { get; }

        uint LatestInternalVersionNumber { get; }

        string LatestVersionName { get; }

        bool PermissionsChanged { get; }

        Permission[] Permissions { get; }

        bool HasSettings { get; }
    }
}
