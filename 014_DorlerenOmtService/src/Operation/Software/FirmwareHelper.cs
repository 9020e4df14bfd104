using System;
using System.IO;
using System.Threading.Tasks;
using Utilities;

namespace Dorleren.Omt.Service.Operation.Software
{
    /// <summary>
    /// Reads wrapped firmware files laid out as: a 4-byte file id, a ushort low-level version, a
    /// uint item count, a 'D' record and its item chars, then records of a uint size plus a char
    /// type. Region records add a ushort code and two uints before their payload. Integers are
    /// little-endian, as BinaryReader reads them.
    /// </summary>
    public class FirmwareHelper : IFirmwareHelper
    {
        private const int gcFileID = 0x7247704B;
        private const ushort gcLowLevelVersion = 0x64;
        private const ushort gcDataVersion = 0x64;
        private const char gcDataVersRecordType = 'D';
        private const char gcRegionRecordType = 'R';
        private const ushort HWM_RGN_RAM_CODE = 12;

        /// <summary>
        /// Copies everything after the first kept region header into dest and returns that region's
        /// code. Unless isAnt is true, region 12 (RAM code) is skipped. Throws IOException when the
        /// file is unwrapped, invalid or has no region record.
        /// </summary>
        public Task<int> StripFirmwareHeaderAsync(string src, string dest, bool isAnt)
        {
            return Task.Run(() =>
            {
                var regionCode = -1;

                // The writer lock on src keeps other FileLocker users out while the file is read.
                using (FileLocker.WriterLock(src))
                {
                    using (Stream source = new FileStream(src, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                    {
                        using (var binaryReader = new BinaryReader(source))
                        {
                            var srcLength = binaryReader.BaseStream.Length;

                            // verify that the wrapper is in place and if not throw exception
                            if (!FirmwareFileHasWrapper(binaryReader))
                                throw new IOException("Firmware file is not wrapped.");

                            // validate the wrapped firmware file
                            if (!IsWrappedFirmwareFileValid(binaryReader))
                                throw new IOException("Firmware file is invalid.");

                            // iterate throught the firmware file and strip out the header data
                            while (binaryReader.BaseStream.Position < binaryReader.BaseStream.Length)
                            {
                                // get the size of the record
                                var dataSize = binaryReader.ReadUInt32();

                                // make sure that the record is a region record
                                if (binaryReader.ReadChar() != gcRegionRecordType)
                                {
                                    // not wanted, so skip record and move on to the next one
                                    binaryReader.BaseStream.Position += dataSize;
                                    // Skips dataSize bytes past the type char to reach the next
                                    // record.
                                    continue;
                                }

                                // get the region code
                                regionCode = binaryReader.ReadUInt16();

                                // skip to the version record
                                binaryReader.ReadUInt32();

                                // get the item count which corespons to the size of the system record
                                var systemRecordSize = binaryReader.ReadUInt32();

                                // strip out this record because its ram code data
                                if (regionCode == HWM_RGN_RAM_CODE && isAnt == false)
                                {
                                    // Skips the RAM code payload, so the loop resumes at the
                                    // following record.
                                    binaryReader.BaseStream.Position += systemRecordSize;
                                    regionCode = -1;
                                    continue;
                                }

                                using (FileLocker.WriterLock(dest))
                                {
                                    using (var target = new FileStream(dest, FileMode.Create))
                                    {
                                        // The copy is a single read of the remaining bytes.
                                        // Convert.ToInt32 throws OverflowException if more than
                                        // int.MaxValue bytes remain.
                                        var bytesToRead = Convert.ToInt32(srcLength - binaryReader.BaseStream.Position);
                                        var buffer = binaryReader.ReadBytes(bytesToRead);
                                        target.Write(buffer, 0, bytesToRead);

                                        // The first kept region ends the loop. Records after it
                                        // are copied as they are, not parsed.
                                        break;
                                    }
                                }
                            }

                            binaryReader.Close();
                        }
                    }
                }

                // -1 means the loop reached end of file without keeping any region record.
                if (regionCode == -1)
                {
                    throw new IOException("Could not find region code in firmware header.");
                }

                return regionCode;
            });
        }

        /// <summary>
        /// Checks only the 4-byte file id; the rest of the file is not validated.
        /// </summary>
        public Task<bool> FirmwareHasWrapperAsync(string src)
        {
            return Task.Run(() =>
            {
                using (FileLocker.WriterLock(src))
                {
                    using (Stream source = new FileStream(src, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                    {
                        using (var binaryReader = new BinaryReader(source))
                        {
                            return FirmwareFileHasWrapper(binaryReader);
                        }
                    }
                }
            });
        }

        /// <summary>
        /// Determines whether [is wrapped firmware file] [the specified binary reader].
        /// </summary>
        /// <param name="binaryReader">The binary reader.</param>
        /// <returns>
        ///   <c>true</c> if [is wrapped firmware file] [the specified binary reader]; otherwise, <c>false</c>.
        /// </returns>
        private static bool FirmwareFileHasWrapper(BinaryReader binaryReader)
        {
            // A file shorter than 4 bytes makes ReadUInt32 throw EndOfStreamException instead of
            // returning false.
            return binaryReader.ReadUInt32() == gcFileID ? true : false;
        }

        /// <summary>
        /// Determines whether [is valid wrapped firmware file] [the specified binary reader].
        /// </summary>
        /// <param name="binaryReader">The binary reader.</param>
        /// <returns>
        ///   <c>true</c> if [is valid wrapped firmware file] [the specified binary reader]; otherwise, <c>false</c>.
        /// </returns>
        private static bool IsWrappedFirmwareFileValid(BinaryReader binaryReader)
        {
            // Check for low level version
            if (binaryReader.ReadUInt16() != gcLowLevelVersion)
                return false;

            // get the data version count. this will be used to check if the
            // first data record in the version record is a region record
            var itemCount = binaryReader.ReadUInt32();

            // get the data version record type. this will be used to check if the
            // first data record in the version record is a region record
            if (binaryReader.ReadChar() != gcDataVersRecordType)
                return false;

            // Reads itemCount chars after the 'D'. Only the first must be 'd'; the rest are read
            // just to move past them. A count of 0 passes.
            if (itemCount > 0)
            {
                for (var itemIndex = 0; itemIndex < itemCount; itemIndex++)
                {
                    // ReadChar uses the reader's default UTF-8 encoding, so each ASCII type char
                    // is one byte.
                    var recordType = binaryReader.ReadChar();
                    if (itemIndex == 0 && recordType != 'd')
                        return false;
                }
            }
         
            return true;
        }
    }
}
