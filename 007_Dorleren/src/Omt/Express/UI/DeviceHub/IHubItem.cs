/*
 * A disposable hub entry exposing a display name and an item identifier.
 */
using System;

namespace Dorleren.Omt.Express.UI.DeviceHub
{
    public interface IHubItem : IDisposable
    {
        string DisplayName { get; }

        string ItemId { get; }
    }
}
