/*
 * Buffers a file for an ANT-FS device in memory and uploads it once through AntManager.Upload, as
 * soon as the buffered length equals the declared size. Writing past that size throws, and so does
 * disposing a stream that is still short, so callers must write exactly the declared number of
 * bytes.
 */
using System.IO;

namespace DeviceManagement.Ant
{
    internal class AntWriteStream : MemoryStream
    {
        private readonly AntManager _antManager;
        private readonly AntFSDevice _device;
        private readonly string _path;
        private readonly ulong _size;
        private readonly FileIndex _index;
        private bool _uploaded;

        public AntWriteStream(AntManager antManager, AntFSDevice device, string path, ulong size, FileIndex index)
        {
            _antManager = antManager;
            _device = device;
            _path = path;
            _size = size;
            _index = index;
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            base.Write(buffer, offset, count);
            WriteAntBytes();
        }

        private void WriteAntBytes()
        {
            // Writing past the declared size is an error; a short file is reported when the stream is disposed.
            if (Length > (long) _size)
            {
                throw new IOException("More bytes were written than the declared file size.");
            }

            if (_uploaded || Length != (long) _size)
            {
                return;
            }

            // This is set before the upload, so a failed upload is not retried by a later write or
            // by Dispose.
            _uploaded = true;

            var response = _antManager.Upload(_device.UnitId, _index, _path, ToArray());
            if (response.Code != ANT_Managed_Library.ANTFS.ANTFS_HostChannel.Response.OK)
            {
                throw new AntResponseException("Error during write stage of file upload.", _device.UnitId,
                    null, response);
            }
        }

        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing && !_uploaded)
                {
                    if (Length < (long) _size)
                    {
                        throw new IOException("Fewer bytes were written than the declared file size.");
                    }

                    // This is reached without an upload only when size is 0 and nothing was
                    // written, which uploads an empty file, or when a write overshot, which throws
                    // again.
                    WriteAntBytes();
                }
            }
            finally
            {
                _uploaded = true;
                base.Dispose(disposing);
            }
        }
    }
}
