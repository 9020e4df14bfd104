using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace Dorleren.Omt.Device.PortableDeviceLib
{
    /// <summary>
    /// A read-only or write-only stream over a device object's COM stream. Closing commits a written
    /// object, releases the COM stream and then runs the close callback.
    /// </summary>
    public unsafe class ComStreamWrapper : Stream
    {
        private readonly bool m_write;
        private readonly Action m_onClose;
        private IStream m_stream;
        private long m_position;

        public ComStreamWrapper(IStream stream, bool write, Action onClose)
        {
            m_stream = stream ?? throw new ArgumentNullException(nameof(stream));
            m_write = write;
            m_onClose = onClose;
        }

        public override bool CanRead => !m_write;

        public override bool CanSeek => false;

        public override bool CanWrite => m_write;

        public override long Length
        {
            get
            {
                m_stream.Stat(out System.Runtime.InteropServices.ComTypes.STATSTG stat, 1);
                return stat.cbSize;
            }
        }

        public override long Position
        {
            get => m_position;
            set => throw new NotSupportedException();
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            byte[] data = offset == 0 ? buffer : new byte[count];
            int read = 0;
            m_stream.Read(data, count, (IntPtr)(&read));

            if (data != buffer)
                Array.Copy(data, 0, buffer, offset, read);

            m_position += read;
            return read;
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            byte[] data = buffer;

            if (offset != 0)
            {
                data = new byte[count];
                Array.Copy(buffer, offset, data, 0, count);
            }

            m_stream.Write(data, count, IntPtr.Zero);
            m_position += count;
        }

        public override void Flush()
        {
        }

        public override long Seek(long offset, SeekOrigin origin) => throw new NotSupportedException();

        public override void SetLength(long value) => throw new NotSupportedException();

        protected override void Dispose(bool disposing)
        {
            if (m_stream == null)
                return;

            try
            {
                if (m_write)
                    m_stream.Commit(0);
            }
            finally
            {
                Marshal.ReleaseComObject(m_stream);
                m_stream = null;
                base.Dispose(disposing);
                m_onClose?.Invoke();
            }
        }
    }
}
