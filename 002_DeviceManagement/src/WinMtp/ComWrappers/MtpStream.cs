/*
 * Adapts a COM IStream to a forward-only .NET Stream. Read and Write go straight to the COM calls
 * through a pinned pointer, and their byte counts advance Position. Seek, SetLength and setting
 * Position throw; Length throws unless a length was supplied. Dispose commits a writable stream
 * and reads the created object's id when the stream is also a portable-device data stream. It then
 * releases the COM object and raises Disposed.
 */
using System;
using System.IO;
using Windows.Win32.System.Com;

namespace DeviceManagement.WinMtp.ComWrappers
{
    /// <summary>
    /// A read-only or write-only Stream over a device object's COM stream. A write is committed on
    /// dispose, after which ObjectId holds the new object's id; Disposed is raised last.
    /// </summary>
    public sealed unsafe class MtpStream : Stream
    {
        private IStream _stream;
        private readonly FileAccess _access;
        /// <summary>
        /// Null when the size is unknown, in which case Length throws NotSupportedException.
        /// </summary>
        private readonly long? _length;
        private long _position;

        internal MtpStream(IStream stream, FileAccess access, long? length)
        {
            _stream = stream;
            _access = access;
            _length = length;
        }

        /// <summary>
        /// Over the same COM stream as the type library's interop hands it out.
        /// </summary>
        public MtpStream(System.Runtime.InteropServices.ComTypes.IStream stream, FileAccess access, long? length)
            : this((IStream)stream, access, length)
        {
        }

        public event Action Disposed;

        public uint? ObjectId { get; private set; }

        public override bool CanRead => _access == FileAccess.Read;
        public override bool CanSeek => false;
        public override bool CanWrite => _access == FileAccess.Write;
        public override long Length => _length ?? throw new NotSupportedException();

        public override long Position
        {
            get => _position;
            set => throw new NotSupportedException();
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            uint read = 0;
            // The buffer is pinned so the native Read can fill it directly, starting at offset.
            fixed (byte* p = &buffer[offset])
            {
                _stream.Read(p, (uint)count, &read);
            }

            // Position advances by the bytes actually read, which can be fewer than count. A
            // return of 0 is the end-of-stream signal for Stream callers.
            _position += read;
            return (int)read;
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            uint written = 0;
            fixed (byte* p = &buffer[offset])
            {
                _stream.Write(p, (uint)count, &written);
            }

            _position += written;
        }

        /// <summary>
        /// Writes go straight to the COM stream, so there is nothing held here to flush. The commit
        /// happens in Dispose.
        /// </summary>
        public override void Flush()
        {
        }

        public override long Seek(long offset, SeekOrigin origin) => throw new NotSupportedException();

        public override void SetLength(long value) => throw new NotSupportedException();

        protected override void Dispose(bool disposing)
        {
            // The field is cleared in the finally block, so a second Dispose finds it null and
            // does nothing.
            if (_stream is not null)
            {
                try
                {
                    if (CanWrite)
                    {
                        _stream.Commit(0);
                        // The id is read only after Commit, and only when the COM object also
                        // implements IPortableDeviceDataStream. Otherwise ObjectId stays null.
                        if (_stream is IPortableDeviceDataStream dataStream)
                        {
                            dataStream.GetObjectID(out string id);
                            ObjectId = Mtp.MtpNode.GetIntegerId(id);
                        }
                    }
                }
                finally
                {
                    // Being in finally, the release, the base dispose and the Disposed event all
                    // happen even when Commit or GetObjectID throws.
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(_stream);
                    _stream = null;
                    base.Dispose(disposing);
                    Disposed?.Invoke();
                }
            }
        }
    }
}
