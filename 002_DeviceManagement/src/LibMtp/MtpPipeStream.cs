using System;
using System.IO;
using System.Threading.Tasks;

namespace DeviceManagement.LibMtp
{
    /// <summary>
    /// The caller's end of the pipe that a background libmtp transfer reads or fills. A failed
    /// transfer is thrown at the end of the data when reading, and when the stream is closed after
    /// writing.
    /// </summary>
    internal sealed class MtpPipeStream : Stream
    {
        private readonly Stream _pipe;
        private readonly Task _transfer;
        private readonly bool _writing;

        public MtpPipeStream(Stream pipe, Task transfer)
        {
            _pipe = pipe;
            _transfer = transfer;
            _writing = pipe.CanWrite;
        }

        public override bool CanRead => _pipe.CanRead;
        public override bool CanSeek => false;
        public override bool CanWrite => _pipe.CanWrite;
        public override long Length => throw new NotSupportedException();

        public override long Position
        {
            get => throw new NotSupportedException();
            set => throw new NotSupportedException();
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            var read = _pipe.Read(buffer, offset, count);
            // The pipe ends when the transfer does, so its result decides whether this is the end.
            if (read == 0 && count > 0)
                _transfer.GetAwaiter().GetResult();
            return read;
        }

        public override void Write(byte[] buffer, int offset, int count) => _pipe.Write(buffer, offset, count);

        public override void Flush() => _pipe.Flush();

        public override long Seek(long offset, SeekOrigin origin) => throw new NotSupportedException();

        public override void SetLength(long value) => throw new NotSupportedException();

        protected override void Dispose(bool disposing)
        {
            _pipe.Dispose();
            base.Dispose(disposing);
            // Closing the written end ends the send, and the send's result is the write's.
            if (disposing && _writing)
                _transfer.GetAwaiter().GetResult();
        }
    }
}
