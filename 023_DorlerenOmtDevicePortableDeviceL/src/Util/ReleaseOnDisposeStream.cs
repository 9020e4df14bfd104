/*
 * Wraps a stream, forwards every read, write, seek and property to it, and releases one semaphore
 * count on dispose. Whoever creates it should already hold that count, so the semaphore stays held
 * while the stream is open and frees when it closes.
 */
using System;
using System.IO;
using System.Threading;

namespace Dorleren.Omt.Device.PortableDeviceLib.Util
{
    public class ReleaseOnDisposeStream : Stream
    {
        public ReleaseOnDisposeStream(Stream del, Semaphore semaphore)
        {
            if (del == null)
                throw new ArgumentNullException("del");
            if (semaphore == null)
                throw new ArgumentNullException("semaphore");
            m_delegate = del;
            m_semaphore = semaphore;
        }

        /// <summary>
        /// The inner stream is disposed only when disposing is true, but the semaphore is released
        /// in either case.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
                m_delegate.Dispose();
            // Exchange sets the flag and returns its old value in one step, so only the first of
            // repeated or concurrent calls releases; for example, Close followed by Dispose gives
            // a single Release.
            if (Interlocked.Exchange(ref m_isDisposed, 1) == 0)
                m_semaphore.Release();
        }

        public override void Flush()
        {
            m_delegate.Flush();
        }

        public override long Seek(long offset, SeekOrigin origin)
        {
            return m_delegate.Seek(offset, origin);
        }

        public override void SetLength(long value)
        {
            m_delegate.SetLength(value);
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            return m_delegate.Read(buffer, offset, count);
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            m_delegate.Write(buffer, offset, count);
        }

        public override bool CanRead
        {
            get { return m_delegate.CanRead; }
        }

        public override bool CanSeek
        {
            get { return m_delegate.CanSeek; }
        }

        public override bool CanWrite
        {
            get { return m_delegate.CanWrite; }
        }

        public override long Length
        {
            get { return m_delegate.Length; }
        }

        public override long Position
        {
            get
            {
                return m_delegate.Position;
            }
            set
            {
                m_delegate.Position = value;
            }
        }

        readonly Stream m_delegate;
        readonly Semaphore m_semaphore;
        /// <summary>
        /// 0 until the first dispose, then 1.
        /// </summary>
        int m_isDisposed;
    }
}
