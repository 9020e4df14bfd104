/*
 * Holds byte counts for a map download and for a transfer split between internal and SD storage,
 * with two computed checks that compare needed space against available space.
 */
namespace Operations.Map;

public record UniversalMapSpaceRequirements
{
    public ulong DownloadBytesNeeded { get; init; }

    public ulong DownloadBytesFree { get; init; }

    public ulong DownloadBytesFreeable { get; init; }

    public long InternalBytesNeeded { get; init; }

    public long InternalBytesFree { get; init; }

    public long SdBytesNeeded { get; init; }

    public long SdBytesFree { get; init; }

    /// <summary>
    /// Freeable bytes count as available, so 100 needed, 60 free and 50 freeable gives true.
    /// </summary>
    public bool SpaceForDownload => DownloadBytesNeeded
        <= DownloadBytesFree + DownloadBytesFreeable;

    /// <summary>
    /// Each storage must fit on its own, so spare SD space cannot make up for an internal
    /// shortfall.
    /// </summary>
    public bool SpaceForTransfer => InternalBytesNeeded <= InternalBytesFree
        && SdBytesNeeded <= SdBytesFree;
}
