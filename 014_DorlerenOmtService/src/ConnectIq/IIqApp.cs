/*
 * Read-only description of an app: id, type, name, file name and status flags, where IsFavorite
 * may be unset (null).
 */
using System;
using Networking.ITServices.Dto.ConnectIq;

namespace Dorleren.Omt.Service.ConnectIq
{
    public interface IIqApp
    {
        Guid AppId { get; }
        AppType AppType { get; }
        string Name { get; }
        string FileName { get; }
        bool IsDisabled { get; }
        bool IsPreloaded { get; }
        bool? IsFavorite { get; }
    }
}
