/*
 * Checks that a file is a WAV in the exact format this service accepts: a RIFF/WAVE header, a fmt
 * chunk directly after it, a 32000 Hz sample rate, 16 bits per sample and, optionally, a size cap.
 * ValidateWavFileAsync reads the header fields in order on a pool thread and throws WavException
 * with a reason on the first mismatch. SwapEndianness turns the little-endian reads into the
 * big-endian form used by the chunk ID constants.
 */
using NLog;
using System;
using System.IO;
using System.Threading.Tasks;

namespace Dorleren.Omt.Service.Shared.Wav
{
    public class WavHelper
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Chunk IDs as big-endian numbers; BinaryReader reads little-endian, so each ID read from
        /// the file is swapped before comparing.
        /// </summary>
        private const uint Riff = 0x52494646;
        private const uint Wave = 0x57415645;
        private const uint Fmt = 0x666D7420;

        /// <summary>
        /// A maxFileSize of 0 means no size limit. Failures are thrown inside Task.Run and surface
        /// when the task is awaited. A missing file, or one shorter than the header, gives an
        /// IOException or EndOfStreamException rather than WavException.
        /// </summary>
        public Task ValidateWavFileAsync(string filePath, uint maxFileSize = 0)
        {
            return Task.Run(() =>
            {
                //Open the file as a binary compatible stream
                using (FileStream fs = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    using (BinaryReader br = new BinaryReader(fs))
                    {
                        uint padding = SwapEndianness(br.ReadUInt32());
                        if (padding != Riff)
                        {
                            string message = String.Format("Not a RIFF file, value = {0}", padding);
                            throw new WavException(WavException.Reason.InvalidFileType, message);
                        }

                        // Skips the RIFF chunk size (bytes 4 to 7).
                        br.ReadUInt32();
                        padding = SwapEndianness(br.ReadUInt32());
                        if (padding != Wave)
                        {
                            string message = String.Format("Not a WAV file, value = {0}", padding);
                            throw new WavException(WavException.Reason.InvalidFileType, message);
                        }

                        // The fmt chunk must start right at byte 12, so a file with another chunk
                        // first fails here.
                        padding = SwapEndianness(br.ReadUInt32());
                        if (padding != Fmt)
                        {
                            string message =
                                String.Format("Invalid fmt chunk, value = {0}", padding);
                            throw new WavException(WavException.Reason.InvalidFileFormat, message);
                        }

                        // Skips the fmt chunk size, audio format and channel count to reach the
                        // sample rate at byte 24.
                        br.ReadUInt32();
                        br.ReadUInt16();
                        br.ReadUInt16();
                        uint val32 = br.ReadUInt32();
                        if (val32 != 32000)
                        {
                            string message =
                                String.Format("Invalid sample rate, value = {0}", val32);
                            throw new WavException(WavException.Reason.InvalidFileFormat, message);
                        }

                        // Skips the byte rate and block align to reach bits per sample at byte 34.
                        br.ReadUInt32();
                        br.ReadUInt16();
                        uint val16 = br.ReadUInt16();
                        if (val16 != 16)
                        {
                            string message = String.Format("Invalid bits per sample, value = {0}", val16);
                            throw new WavException(WavException.Reason.InvalidFileFormat, message);
                        }

                        // Size is checked last, so an oversize file with a bad header reports the
                        // header error.
                        if (maxFileSize > 0 && fs.Length > maxFileSize)
                        {
                            string message = String.Format("File is too large, value = {0}", fs.Length);
                            throw new WavException(WavException.Reason.FileTooLarge, message);
                        }
                        
                        Logger.Info("Valid Pro-Control WAV File");
                    }
                }
            });
        }

        /// <summary>
        /// Reverses the byte order: 0x11223344 becomes 0x44332211.
        /// </summary>
        private static uint SwapEndianness(uint value)
        {
            uint b0 = (value >> 0) & 0xFF;
            uint b1 = (value >> 8) & 0xFF;
            uint b2 = (value >> 16) & 0xFF;
            uint b3 = (value >> 24) & 0xFF;

            return ((b0 << 24) | (b1 << 16) | (b2 << 8) | (b3));
        }
    }
}
