/*
 * Exposes a FileStream as a forward-only, read-only stream that returns the file's bytes except in
 * given ranges, where supplied replacement bytes are returned instead. The file position still
 * advances past each replaced range, so the length is unchanged. The constructor checks the ranges
 * and turns them into an enumerator of buffers in offset order. Each Read works relative to the
 * file's current position, which means offsets are absolute file positions.
 */
namespace Utilities;

/// <summary>
/// Replace certain offsets in a file with new data.
/// </summary>
public sealed class OffsetReplaceStream : Stream
{
    private readonly FileStream _fileStream;
    private readonly IEnumerator<KeyValuePair<long, MemoryStream>> _offsetData;
    private bool _nextOffset;

    /// <summary>
    /// Create a new inner replace stream.
    /// </summary>
    /// <param name="inStream">The FileStream to read from.</param>
    /// <param name="offsetData">A dictionary describing the offsets and data to replace.</param>
    public OffsetReplaceStream(FileStream inStream, Dictionary<long, byte[]> offsetData)
    {
        // Only the highest offset is checked against the file length: once the overlap check below
        // passes, every other range ends before that one starts. An empty dictionary makes Max
        // throw.
        var end = offsetData.Keys.Max();

        if (end + offsetData[end].Length > inStream.Length) throw new ArgumentOutOfRangeException();

        long lastStart = 0;

        // Each range must start at or after the end of the previous one. For example, {0: 4 bytes,
        // 3: …} is rejected because 3 < 4, while {0: 4 bytes, 4: …} is allowed.
        foreach (var item in offsetData.OrderBy(i => i.Key))
        {
            if (lastStart > item.Key)
            {
                throw new ArgumentOutOfRangeException("Provided offset data overlaps.");
            }

            lastStart = item.Key + item.Value.Length;
        }

        _fileStream = inStream;
        _offsetData = offsetData.OrderBy(i => i.Key)
            .Select(i => new KeyValuePair<long, MemoryStream>(i.Key, new MemoryStream(i.Value))).GetEnumerator();
        // Stays true while a replacement range remains to be served.
        _nextOffset = _offsetData.MoveNext();
    }

    public override bool CanRead => true;

    public override bool CanSeek => false;

    public override bool CanWrite => false;

    public override long Length => _fileStream.Length;

    public override long Position
    {
        get => _fileStream.Position;
        set => throw new NotSupportedException();
    }

    public override void Flush() => throw new NotSupportedException();

    public override int Read(byte[] buffer, int offset, int count)
    {
        // Once every range has been served, reads pass straight through to the file.
        if (_nextOffset is false) return _fileStream.Read(buffer, offset, count);

        var bytesToOffset = _offsetData.Current.Key - Position;

        // When the file position has reached the current range's start, the bytes come from the
        // replacement buffer, and the file is skipped forward by the same amount to keep the
        // positions aligned.
        if (bytesToOffset <= 0)
        {
            var bytesRead = _offsetData.Current.Value.Read(buffer, offset, count);
            _fileStream.Seek(bytesRead, SeekOrigin.Current);

            // A short read means this buffer is exhausted, so the next range becomes current.
            if (bytesRead < count)
            {
                _nextOffset = _offsetData.MoveNext();
            }

            // When the buffer was already empty, recursion avoids returning 0, which callers would
            // take as end of stream. For example, a 4-byte range read with count 4 returns 4
            // without advancing, then the next call reads 0, moves on and recurses.
            if (bytesRead == 0 && count > 0) return Read(buffer, offset, count);

            return bytesRead;
        }

        // Before a range, the read is capped so it stops exactly at the range start. For example,
        // position 10, offset 16 and count 100 read at most 6 bytes.
        return _fileStream.Read(buffer, offset, (int)Math.Min(bytesToOffset, count));
    }

    public override long Seek(long offset, SeekOrigin origin) => throw new NotSupportedException();

    public override void SetLength(long value) => throw new NotSupportedException();

    public override void Write(byte[] buffer, int offset, int count) => throw new NotSupportedException();
}
