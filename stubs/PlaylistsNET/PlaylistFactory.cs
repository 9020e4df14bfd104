// Stand-in for the PlaylistsNET library (playlist file readers and writers; no registry serves it here): the list of
// playlist file types it reads, which is all the program asks of it.
using System.Collections.Generic;

namespace PlaylistsNET
{
    public static class PlaylistFactory
    {
        public static IReadOnlyList<string> SupportedPlaylists { get; } = new[] { ".m3u", ".m3u8", ".pls", ".wpl", ".zpl" };
    }
}
